/*
 * Runs a gift shop dialog with food and drink pages. It builds one selectable GiftItem for each
 * received entry by cloning a template row, and it reports purchases through delegates. Open
 * records the target seat and, until the food list has loaded, fires onLoad so the owner can fetch
 * the lists and call LoadFoodList and LoadDrinkList. The buy buttons scan the visible page for the
 * first toggled item and pass its type and id to onBuyGiftForSeat with the stored seat, or to
 * onBuyGiftForTable with seat 0. Close clears the seat.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class GiftStoreDialogView : MonoBehaviour {
    public delegate void LoadHandler();
    public LoadHandler onLoad;
    
    /// <summary>
    /// Receives the seat id, then the gift type and gift id taken from the selected item's data.
    /// </summary>
    public delegate void BuyGiftHandler(int sid, int giftType, int giftId);
    public BuyGiftHandler onBuyGiftForSeat;
    public BuyGiftHandler onBuyGiftForTable;

    ScrollRect foodScroll;
    ScrollRect drinkScroll;
    GridLayoutGroup foodGrid;
    GridLayoutGroup drinkGrid;
    GiftItem foodItem;
    GiftItem drinkItem;

    Button btnBuy;
    Button btnBuyForTable;

    public Sprite[] foods;
    public Sprite[] drinks;

    Button btnClose;

    /// <summary>
    /// True until LoadFoodList runs; while it is true, every Open raises onLoad again.
    /// </summary>
    bool firstRun;

    /// <summary>
    /// Seat passed to Open and sent with seat purchases; Close resets it to 0.
    /// </summary>
    int mSeatId;

    GameObject tblFood;
    GameObject tblDrink;

    Toggle toggleFood;
    Toggle toggleDrink;

    void Awake()
    {
        firstRun = true;


        // Every lookup goes by child path under this dialog, so if a child is renamed in the
        // hierarchy, Find returns null and the GetComponent call throws.
        btnClose = transform.Find("Close Button").GetComponent<Button>();
        btnClose.onClick.AddListener(Close);

        tblFood = transform.Find("Food Table").gameObject;
        tblDrink = transform.Find("Drink Table").gameObject;
        foodGrid = transform.Find("Food Table/grid").GetComponent<GridLayoutGroup>();
        drinkGrid = transform.Find("Drink Table/grid").GetComponent<GridLayoutGroup>();

        btnBuy = transform.Find("Buy Button").GetComponent<Button>();
        btnBuyForTable = transform.Find("BuyForTable Button").GetComponent<Button>();
         
        btnBuy.onClick.AddListener(OnBuyTheGift);
        btnBuyForTable.onClick.AddListener(OnBuyForTable);

        // The single row already in each grid is the template that LoadFoodList and LoadDrinkList
        // clone and then destroy.
        foodItem = transform.Find("Food Table/grid/item").GetComponent<GiftItem>();
        drinkItem = transform.Find("Drink Table/grid/item").GetComponent<GiftItem>();


        foodScroll = transform.Find("Food Table").GetComponent<ScrollRect>();
        drinkScroll = transform.Find("Drink Table").GetComponent<ScrollRect>();


        toggleFood = transform.Find("Food Toggle").GetComponent<Toggle>();
        // Each toggle shows or hides its own table directly, while the buy handlers read
        // toggleFood.isOn to decide which page to buy from.
        toggleFood.onValueChanged.AddListener((bool arg0) =>
        {
            tblFood.gameObject.SetActive(arg0);
        });
        toggleDrink = transform.Find("Drink Toggle").GetComponent<Toggle>();
        toggleDrink.onValueChanged.AddListener((bool arg0) =>
        {
            tblDrink.gameObject.SetActive(arg0);
        });
    }
	
	void Update () {
	
	}

    public void Open(int sid)
    {
        mSeatId = sid;
        gameObject.SetActive (true);
        // onLoad fires only while firstRun is set, so reopening the dialog after the food list has
        // loaded does not request the lists again.
        if (onLoad != null && firstRun)
        {
            onLoad();
        }
    }

    public void Close()
    {
        mSeatId = 0;
        gameObject.SetActive (false);
    }

    /// <summary>
    /// Entry i gets sprite foods[i], so data must not hold more entries than foods has sprites. The
    /// template is destroyed afterwards, so this must be called at most once per dialog.
    /// </summary>
    public void LoadFoodList(NetProto.Proto.gift_item_info[] data)
    {
        Debug.LogWarning("LoadFoodList");
        this.firstRun = false;
        int index = 0;
        foreach (var item in data)
        {
            Debug.LogWarningFormat("gfit id {0:d} price {1:d}, i:={2:d}", item.id, item.price, index);
            GameObject newObj = Instantiate(foodItem).gameObject;
            // The scale is copied back from the template after reparenting so that each clone
            // matches it under the grid.
            newObj.transform.SetParent(foodGrid.transform);
            newObj.transform.localScale = foodItem.transform.localScale;
            newObj.GetComponent<GiftItem>().Init(item, foods[index]);
            index++;
        }
        // Unity destroys the template at the end of the frame, after the loop has finished cloning
        // it.
        Destroy(foodItem.gameObject);
        StartCoroutine(moveScroll());        
    }

    /// <summary>
    /// Works like LoadFoodList but uses the drinks sprites, and it leaves firstRun unchanged.
    /// </summary>
    public void LoadDrinkList(NetProto.Proto.gift_item_info[] data)
    {
        var index = 0;
        Debug.LogWarning("LoadDrink");
        foreach (var item in data)
        {
            Debug.LogWarningFormat("gift id {0:d} price {1:d}, i={2:d}", item.id, item.price, index);
            GameObject newObj = Instantiate(drinkItem).gameObject;
            newObj.transform.SetParent(drinkGrid.transform);
            newObj.transform.localScale = drinkItem.transform.localScale;
            newObj.GetComponent<GiftItem>().Init(item, drinks[index]);
            index++;
        }
        Destroy(drinkItem.gameObject);
        StartCoroutine(moveScroll());
        // Once both lists exist, the food table is shown and the drink table hidden, without
        // changing either toggle's state.
        tblFood.gameObject.SetActive(true);
        tblDrink.gameObject.SetActive(false);
    }

    void buyGiftForSeat(int giftType, int giftId)
    {
        if (onBuyGiftForSeat != null)
        {
            onBuyGiftForSeat(mSeatId, giftType, giftId);
        }
        else
        {
            Debug.LogWarningFormat("onBuyGiftForSeat giftId {0:d}", giftId);
        }
    }

    void buyGiftForTable(int giftType, int giftId)
    {
        if (onBuyGiftForTable != null)
        {
            // Table purchases always carry seat id 0 instead of mSeatId.
            onBuyGiftForTable(0, giftType, giftId);
        }
        else
        {
            Debug.LogWarningFormat("onBuyGiftForTable giftId {0:d}", giftId);
        }
    }
    /// <summary>
    /// Waits about 0.1 s of game time, then scrolls both tables to their left edge (normalized 0),
    /// so the reset happens after the grids have had a few frames to lay out the new rows.
    /// </summary>
    IEnumerator moveScroll()
    {
        float currentTime = Time.time;
        while (Time.time < currentTime + 0.1f)
        {
            yield return 0;
        }
        foodScroll.horizontalNormalizedPosition = 0;
        drinkScroll.horizontalNormalizedPosition = 0;
    }

    /// <summary>
    /// Only the first selected item on the page chosen by toggleFood is bought, and if no item
    /// toggle is on, nothing is sent. Every child of the grid must carry both a Toggle and a
    /// GiftItem component.
    /// </summary>
    void OnBuyTheGift()
    {
        if (toggleFood.isOn)
        {
            for (int i = 0; i < foodGrid.transform.childCount; i++)
            {
                Toggle childToggle = foodGrid.transform.GetChild(i).GetComponent<Toggle>();
                if (childToggle.isOn)
                {
                    buyGiftForSeat(foodGrid.transform.GetChild(i).GetComponent<GiftItem>().data.type,
                                    foodGrid.transform.GetChild(i).GetComponent<GiftItem>().data.id);
                    return;
                }
            }
        }
        else
        {
            for (int i = 0; i < drinkGrid.transform.childCount; i++)
            {
                Toggle childToggle = drinkGrid.transform.GetChild(i).GetComponent<Toggle>();
                if (childToggle.isOn)
                {
                    buyGiftForSeat(drinkGrid.transform.GetChild(i).GetComponent<GiftItem>().data.type,
                                    drinkGrid.transform.GetChild(i).GetComponent<GiftItem>().data.id);
                    return;
                }
            }
        }
    }

    /// <summary>
    /// Mirrors OnBuyTheGift but sends the selection to buyGiftForTable.
    /// </summary>
    void OnBuyForTable()
    {
        if (toggleFood.isOn)
        {
            for (int i = 0; i < foodGrid.transform.childCount; i++)
            {
                Toggle childToggle = foodGrid.transform.GetChild(i).GetComponent<Toggle>();
                if (childToggle.isOn)
                {
                    buyGiftForTable(foodGrid.transform.GetChild(i).GetComponent<GiftItem>().data.type,
                                    foodGrid.transform.GetChild(i).GetComponent<GiftItem>().data.id);
                    return;
                }
            }
        }
        else
        {
            for (int i = 0; i < drinkGrid.transform.childCount; i++)
            {
                Toggle childToggle = drinkGrid.transform.GetChild(i).GetComponent<Toggle>();
                if (childToggle.isOn)
                {
                    buyGiftForTable(drinkGrid.transform.GetChild(i).GetComponent<GiftItem>().data.type,
                                    drinkGrid.transform.GetChild(i).GetComponent<GiftItem>().data.id);
                    return;
                }
            }
        }
    }
}

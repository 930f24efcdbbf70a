/*
 * Store dialog that takes a purchase through two parties: the game server via the IABNetworking on
 * this object, and the platform store via PIETools. Open asks the server for the item list unless
 * the game is offline or the list is already loaded. LoadData clones the template item once per
 * sku and asks PIETools for sku details, which then fill in title, price and description. Buying
 * sends a checkout to the server, and the uuid in its reply starts the platform purchase. The
 * platform's confirm data goes back to the server, and the receipt the server confirms is consumed
 * on the platform. Event subscriptions exist only while the object is enabled.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class StoreDialogView : MonoBehaviour
{
    Button btnClose;

    GridLayoutGroup grid;
    /// <summary>
    /// Template item found in the grid. LoadData clones it once per sku and then destroys it.
    /// </summary>
    StoreItemView storeItem;
    /// <summary>
    /// First created item. Open treats it as the sign that the list is loaded, and it is the
    /// default selection when sku details arrive.
    /// </summary>
    StoreItemView firstItem;

    StoreItemView selectedItem;

    Text txtDesc;
    Text txtInfo;
    Button btnBuy;
    /// <summary>
    /// Handle of the running info coroutine, kept so that a new message can stop the old hide
    /// timer.
    /// </summary>
    IEnumerator show_info_coroutine;

    IABNetworking networking;

    public event System.Action OnClose;

    void Awake()
    {
        this.btnClose = this.transform.Find("Close Button").GetComponent<Button>();
        this.btnClose.onClick.AddListener(this.Close);

        this.grid = this.transform.Find("Table/Grid").GetComponent<GridLayoutGroup>();

        this.storeItem = this.transform.Find("Table/Grid/Store Item").GetComponent<StoreItemView>();
        this.btnBuy = this.transform.Find("Buy Button").GetComponent<Button>();
        this.btnBuy.onClick.AddListener(this.onBuy);

        this.txtDesc = this.transform.Find("Desc/Desc Text").GetComponent<Text>();
        this.txtInfo = this.transform.Find("Info Text").GetComponent<Text>();

        // Fetched in Awake because OnEnable subscribes to this component's events, and OnEnable
        // runs right after Awake.
        this.networking = this.GetComponent<IABNetworking>();
    }
    

    void OnEnable()
    {
        PIETools.OnIapConfirm += this.storeConfirm;
        PIETools.OnGotSkuDetail += this.storeGotSkuDetail;
        PIETools.OnIapConsumeSucceeded += this.storeGotConsumeSucceed;

        this.networking.OnListSucceed += this.netGotListSucceed;
        this.networking.OnListFailed += this.netGotListFailed;
        this.networking.OnCheckoutSucceed += this.netGotCheckoutSucceed;
        this.networking.OnCheckoutFailed += this.netGotCheckoutFailed;
        this.networking.OnConfirmSucceed += this.netGotConfirmSucceed;
        this.networking.OnConfirmFailed += this.netGotConfirmFailed;
    }
    void OnDisable()
    {
        PIETools.OnIapConfirm -= this.storeConfirm;
        PIETools.OnGotSkuDetail -= this.storeGotSkuDetail;
        PIETools.OnIapConsumeSucceeded -= this.storeGotConsumeSucceed;

        this.networking.OnListSucceed -= this.netGotListSucceed;
        this.networking.OnListFailed -= this.netGotListFailed;
        this.networking.OnCheckoutSucceed -= this.netGotCheckoutSucceed;
        this.networking.OnCheckoutFailed -= this.netGotCheckoutFailed;
        this.networking.OnConfirmSucceed -= this.netGotConfirmSucceed;
        this.networking.OnConfirmFailed -= this.netGotConfirmFailed;
    }
	// Use this for initialization
	void Start ()
	{
	    this.txtInfo.gameObject.SetActive(false);
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

    public void Open()
    {
        this.gameObject.SetActive(true);
        // Once firstItem is set the list has been built, and the template is gone, so the list is
        // not requested again.
        if (!Settings.OFFLINE_MODE && this.firstItem == null)
        {
            this.networking.GetList();
        }
    }

    public void Close()
    {
        this.gameObject.SetActive(false);
        if (this.OnClose != null)
        {
            OnClose();    
        }
        
    }

    public void LoadData(NetProto.Proto.iap_store_list_info info)
    {
        this.ShowInfo("Load items...");
        string skus = string.Empty;

        foreach (NetProto.Proto.iap_store_item item in info.skus)
        {
            // For skus A and B this builds "|A|B". The first separator is removed below, which
            // gives "A|B" for IapGetSkuDetails.
            skus = skus + "|" + item.sku;
            StoreItemView newItem = Instantiate(this.storeItem);
            newItem.Sku = item.sku;
            newItem.transform.SetParent(this.grid.transform);
            newItem.transform.localScale = this.storeItem.transform.localScale;
            // Only a toggle turning on selects its item; turning a toggle off is ignored.
            newItem.GetComponent<Toggle>().onValueChanged.AddListener(arg0 =>
            {
                if (arg0)
                {
                    this.onSelect(newItem);
                }
            });
            
            if (this.firstItem == null)
            {
                this.firstItem = newItem;
            }
        }

        if (skus.Length > 0)
        {
            skus = skus.Remove(skus.IndexOf("|"), 1);
            PIETools.IapGetSkuDetails(skus);
        }

        // Removes the template so that only the cloned items remain in the grid.
        DestroyImmediate(this.storeItem.gameObject);
    }

    void onSelect(StoreItemView item)
    {
        this.selectedItem = item;
        // Price stays null until sku details arrive, so the label reads just "buy " before then.
        this.btnBuy.transform.Find("Text").GetComponent<Text>().text = "buy " + item.Price;

        this.txtDesc.text = item.Desc;
        
    }

    void onBuy()
    {
        if (this.selectedItem == null)
        {
            return;
        }
        // No platform purchase happens here. It starts in didBuyWithUUID once the server answers
        // the checkout with a uuid.
        this.networking.Checkout(this.selectedItem.Sku, this.selectedItem.Price, this.selectedItem.CurrencyCode);
        this.ShowInfo("Checkout ...");
       
    }

    void didBuyWithUUID(string uuid)
    {
        if (null != this.selectedItem)
        {
            PIETools.IapBuyItem(this.selectedItem.Sku, uuid);
        }
    }
    /// <summary>
    /// Raised by PIETools after a platform purchase. The data is sent to the server for
    /// confirmation.
    /// </summary>
    void storeConfirm(string data)
    {
        this.networking.Confirm(data);
        this.ShowInfo("Send receipt to server to deliver your odrder...");
    }

    void storeGotSkuDetail(string sku, string title, string price, string currencyCode, string desc)
    {
        foreach (StoreItemView item in this.grid.transform.GetComponentsInChildren<StoreItemView>())
        {
            if (item.Sku == sku)
            {
                item.Title = title;
                item.CurrencyCode = currencyCode;
                item.Price = price;
                item.Desc = desc;
            }
        }

        // Refreshes the buy label and description after each detail arrives. It keeps the user's
        // current choice, or falls back to the first item.
        this.onSelect(this.selectedItem != null ? this.selectedItem : this.firstItem);
    }

    void storeGotConsumeSucceed(string token)
    {
        Debug.LogWarningFormat("TODO:storeGotConsumeSucceed token:{0:s}", token);
        this.ShowInfo("Your order has been delivered, thank you.");
    }
    /// <summary>
    /// The receipt from the server's confirm reply is used as the consume token, and
    /// storeGotConsumeSucceed reports the result.
    /// </summary>
    public void ConfirmSucceed(string token)
    {
        PIETools.IapConsume(token);
    }

    public void ConfirmFailed(int code, string msg)
    {
        Debug.LogWarningFormat("ConfirmFailed: code {0:d}, msg:{1:s}", code, msg);
    }

    void ShowInfo(string s)
    {
        Debug.LogWarning("showinfo");
        // Stops the previous timer so that an older message's five-second hide cannot cut a newer
        // message short.
        if (this.show_info_coroutine != null)
        {
            this.StopCoroutine(this.show_info_coroutine);
        }

        this.show_info_coroutine = this._showInfo(s);
        this.StartCoroutine(this.show_info_coroutine);
    }

    IEnumerator _showInfo(string s)
    {
        this.txtInfo.text = s;
        this.txtInfo.gameObject.SetActive(true);

        // The message stays visible for five seconds unless ShowInfo replaces it first.
        yield return new WaitForSeconds(5.0f);
        this.txtInfo.gameObject.SetActive(false);
    }


    void netGotListSucceed(NetProto.Proto.iap_store_list_info info)
    {
        this.LoadData(info);
    }
    void netGotListFailed(NetProto.Proto.error_info info)
    {
        this.ShowInfo("get item list failed");
    }
    void netGotCheckoutSucceed(NetProto.Proto.iap_store_checkout_ack_info info)
    {
        this.didBuyWithUUID(info.uuid);
    }
    void netGotCheckoutFailed(NetProto.Proto.error_info info)
    {
        this.ShowInfo("checkout failed...");
    }


    void netGotConfirmSucceed(NetProto.Proto.iap_store_confirm_ack_info info)
    {
        this.ConfirmSucceed(info.receipt);
    }

    void netGotConfirmFailed(NetProto.Proto.error_info info)
    {
        this.ConfirmFailed(info.code, info.msg);
    }
}

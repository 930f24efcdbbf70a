/*
 * One store entry. Sku, Desc and CurrencyCode are plain fields, while Title and Price are
 * displayed in child texts that Awake finds by path.
 */
using UnityEngine;
using UnityEngine.UI;

public class StoreItemView : MonoBehaviour
{
    public string Sku;
    public string Desc;
    public string CurrencyCode;

    Text txtName;
    Text txtPrice;

    string mPrice;


    void Awake()
    {
        this.txtName = this.transform.Find("Name Label/Text").GetComponent<Text>();
        this.txtPrice = this.transform.Find("Price Text").GetComponent<Text>();
    }

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public string Title
    {
        get { return this.txtName.text; }
        set { this.txtName.text = value; }
    }

    public string Price
    {
        get { return this.mPrice;}
        set { this.mPrice = value;
              // The label joins CurrencyCode and the price, so CurrencyCode has to be set first,
              // as StoreDialogView does. For example, "USD" and "0.99" give "USD 0.99".
              this.txtPrice.text = this.CurrencyCode + " " + this.Price;
        }
    }
}

/*
 * Shows one gift entry: it stores the data, sets the icon sprite and shows the price after a
 * dollar sign.
 */
using UnityEngine;
using UnityEngine.UI;


public class GiftItem : MonoBehaviour {

    public Image icon;
    public Text price;

    public NetProto.Proto.gift_item_info data;

    public void Init(NetProto.Proto.gift_item_info data, Sprite icon)
    {
        this.data = data;
        this.icon.sprite = icon;
        this.price.text = "$" + data.price;
    }
}

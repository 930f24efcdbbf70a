/*
 * Bridges the IABScene networking singleton to the in-app store UI. GetList, Checkout and Confirm
 * build requests and send them through IABScene.Instance, and the replies come back on IABScene's
 * static events. While this component is enabled it subscribes to all six of those events and
 * re-raises each one as an instance event of its own, so a view on the same object can listen to
 * them. A reply that arrives with no listener attached is dropped after a warning. Replies that
 * arrive while the component is disabled are not forwarded.
 */
using UnityEngine;

using Solvirex.Dalrarix.Networking;
using NetProto.Proto;

public class IABNetworking : MonoBehaviour
{
    public IABNetworking()
    {
    }

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// Subscribes to static events. The matching removals in OnDisable stop those events from
    /// calling this component once it is disabled or destroyed.
    /// </summary>
    void OnEnable()
    {
        IABScene.OnListSucceed += this.netListSucceed;
        IABScene.OnListFailed += this.netListFailed;

        IABScene.OnCheckoutSucceed += this.netCheckoutSucceed;
        IABScene.OnCheckoutFailed += this.netCheckoutFailed;

        IABScene.OnConfirmSucceed += this.netConfirmSucceed;
        IABScene.OnConfirmFailed += this.netConfirmFailed;
    }

    void OnDisable()
    {
        IABScene.OnListSucceed -= this.netListSucceed;
        IABScene.OnListFailed -= this.netListFailed;

        IABScene.OnCheckoutSucceed -= this.netCheckoutSucceed;
        IABScene.OnCheckoutFailed -= this.netCheckoutFailed;

        IABScene.OnConfirmSucceed -= this.netConfirmSucceed;
        IABScene.OnConfirmFailed -= this.netConfirmFailed;
    }

    public void GetList()
    {
        IABScene.Instance.GetListReq();
    }


    /// <summary>
    /// Copies the three values into the checkout request unchanged; this method does not check
    /// them.
    /// </summary>
    public void Checkout(string sku, string price, string currency_code)
    {
        NetProto.Proto.iap_store_checkout_req_info checkoutReq = new iap_store_checkout_req_info();
        checkoutReq.sku = sku;
        checkoutReq.price = price;
        checkoutReq.currency_code = currency_code;

        IABScene.Instance.CheckoutReq(checkoutReq);
    }
    /// <summary>
    /// Sends the data string back as json_data. In StoreDialogView this string is the payload from
    /// PIETools.OnIapConfirm.
    /// </summary>
    public void Confirm(string data)
    {
        NetProto.Proto.json_data confirmReq = new json_data();
        confirmReq.data = data;

        IABScene.Instance.ConfirmReq(confirmReq); 
    }
    /// <summary>
    /// Listeners such as StoreDialogView attach to these events. Each event is raised by the
    /// matching net handler below with the reply payload.
    /// </summary>
    public event System.Action<NetProto.Proto.iap_store_list_info> OnListSucceed;
    public event System.Action<NetProto.Proto.error_info> OnListFailed;

    public event System.Action<NetProto.Proto.iap_store_checkout_ack_info> OnCheckoutSucceed;
    public event System.Action<NetProto.Proto.error_info> OnCheckoutFailed;

    public event System.Action<NetProto.Proto.iap_store_confirm_ack_info> OnConfirmSucceed;
    public event System.Action<NetProto.Proto.error_info> OnConfirmFailed;

    /// <summary>
    /// Passes the store list on to the listeners. If none are attached, the reply is only logged.
    /// </summary>
    void netListSucceed(NetProto.Proto.iap_store_list_info info)
    {
        if (this.OnListSucceed != null)
        {
            OnListSucceed(info);    
        }
        else
        {
            Debug.LogWarning("TODO: netListSucceed");
        }
    }
    void netListFailed(NetProto.Proto.error_info info)
    {
        if (this.OnListFailed != null)
        {
            this.OnListFailed(info);    
        }
        else
        {
            Debug.LogWarning("TODO:OnListFailed");
        }
    }

    void netCheckoutSucceed(NetProto.Proto.iap_store_checkout_ack_info info)
    {
        if (this.OnCheckoutSucceed != null)
        {
            OnCheckoutSucceed(info);    
        }
        else
        {
            Debug.LogWarning("TODO: OnCheckoutSucceed");
        }
    }
    void netCheckoutFailed(NetProto.Proto.error_info info)
    {
        if (this.OnCheckoutFailed != null)
        {
            OnCheckoutFailed(info);    
        }
        else
        {
            Debug.LogWarning("TODO:OnCheckoutFailed");
        }
    }

    void netConfirmSucceed(NetProto.Proto.iap_store_confirm_ack_info info)
    {
        if (this.OnConfirmSucceed != null)
        {
            OnConfirmSucceed(info);    
        }
        else
        {
            Debug.LogWarning("TDOO:OnConfirmSucceed");
        }
    }

    void netConfirmFailed(NetProto.Proto.error_info info)
    {
        if (this.OnConfirmFailed != null)
        {
            OnConfirmFailed(info);    
        }
        else
        {
            Debug.LogWarning("TODO: OnConfirmFailed");
        }
    }
}

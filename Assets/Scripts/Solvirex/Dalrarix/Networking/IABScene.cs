/*
 * Lazily created singleton that sends the store list, checkout and confirm requests through
 * NetCore and passes each server reply on to a matching static event. The constructor builds six
 * handler delegates once. Each request method registers its own success and failure pair with
 * NetCore under the matching message ids, then sends the request. When a reply comes back, the
 * handler casts the object payload to the expected type and raises the event. If no subscriber is
 * attached, it logs a warning instead. Callers must subscribe to the static events before replies
 * arrive, or those replies only produce warnings.
 */
using System;
using UnityEngine;
using Solvirex.Dalrarix.Networking;
using NetProto;
using NetProto.Api;
using NetProto.Proto;

namespace Solvirex.Dalrarix.Networking
{
	public class IABScene
	{
		/// <summary>
		/// Shared instance: set by the getter below on first use, and overwritten by any later
		/// direct construction.
		/// </summary>
		static IABScene instance;
    	Action<object> gotStoreListSucceedAction;
    	Action<object> gotStoreListFailedAction;
    	Action<object> gotStoreCheckoutSucceedAction;
    	Action<object> gotStoreCheckoutFailedAction;
    	Action<object> gotStoreConfirmSucceedAction;
    	Action<object> gotStoreConfirmFailedAction;

    	public static event Action<iap_store_list_info> OnListSucceed;
    	public static event Action<error_info> OnListFailed;
    	public static event Action<iap_store_checkout_ack_info> OnCheckoutSucceed;
    	public static event Action<error_info> OnCheckoutFailed;
    	public static event Action<iap_store_confirm_ack_info> OnConfirmSucceed;
    	public static event Action<error_info> OnConfirmFailed;

		public static IABScene Instance
		{
			get
			{
				if(instance == null)
				{
					instance = new IABScene();
				}
				return instance;
			}
		}

		/// <summary>
		/// Public and always replaces the shared instance, so calling new here changes what
		/// Instance returns afterwards.
		/// </summary>
		public IABScene()
		{
			instance = this;

			registerHandlers();
		}

		void registerHandlers()
		{
			// The cast throws InvalidCastException if NetCore hands over a payload of another type
			// for this message id.
			gotStoreListSucceedAction = obj => {
				iap_store_list_info info = (iap_store_list_info)obj;

				if(OnListSucceed != null)
				{
					OnListSucceed(info);
				}
				else
				{
					Debug.LogWarning("TODO:OnListSucceed");
				}
			};

			// All three failure handlers cast to error_info, so failures of every request kind
			// share one payload shape.
			gotStoreListFailedAction = obj => {
				error_info info = (error_info)obj;

				if(OnListFailed != null)
				{
					OnListFailed(info);
				}
				else
				{
					Debug.LogWarning("TODO:OnListFailed");
				}
			};

			gotStoreCheckoutSucceedAction = obj => {
				iap_store_checkout_ack_info info = (iap_store_checkout_ack_info)obj;

				if(OnCheckoutSucceed != null)
				{
					OnCheckoutSucceed(info);
				}
				else
				{
					Debug.LogWarning("TODO:OnCheckoutSucceed");
				}
			};

			gotStoreCheckoutFailedAction = obj => {
				error_info info = (error_info)obj;

				if(OnCheckoutFailed != null)
				{
					OnCheckoutFailed(info);
				}
				else
				{
					Debug.LogWarning("TODO:OnCheckoutFailed");
				}
			};

			gotStoreConfirmSucceedAction = obj => {
				iap_store_confirm_ack_info info = (iap_store_confirm_ack_info)obj;

				if(OnConfirmSucceed != null)
				{
					OnConfirmSucceed(info);
				}
				else
				{
					Debug.LogWarning("TODO:OnConfirmSucceed");
				}
			};

			gotStoreConfirmFailedAction = obj => {
				error_info info = (error_info)obj;

				if(OnConfirmFailed != null)
				{
					OnConfirmFailed(info);
				}
				else
				{
					Debug.LogWarning("TODO:OnConfirmFailed");
				}
			};
		}

		/// <summary>
		/// Handlers are registered before the request is sent, so a reply cannot arrive before its
		/// handler is in place.
		/// </summary>
		public void GetListReq()
		{
			Singleton<NetCore>.Instance.RegisterAction(ENetMsgId.store_list_succeed_ack, gotStoreListSucceedAction);
			Singleton<NetCore>.Instance.RegisterAction(ENetMsgId.store_list_failed_ack, gotStoreListFailedAction);
			// The list request carries no body, only an empty_data placeholder.
			Singleton<NetCore>.Instance.Handle.StoreListReq(new empty_data());
		}

		public void CheckoutReq(iap_store_checkout_req_info info)
		{
			Singleton<NetCore>.Instance.RegisterAction(ENetMsgId.store_checkout_succeed_ack, gotStoreCheckoutSucceedAction);
			Singleton<NetCore>.Instance.RegisterAction(ENetMsgId.store_checkout_failed_ack, gotStoreCheckoutFailedAction);
			Singleton<NetCore>.Instance.Handle.StoreCheckoutReq(info);
		}

		/// <summary>
		/// Unlike checkout, the confirm request sends json_data rather than a typed request object.
		/// </summary>
		public void ConfirmReq(json_data info)
		{
			Singleton<NetCore>.Instance.RegisterAction(ENetMsgId.store_confirm_succeed_ack, gotStoreConfirmSucceedAction);
			Singleton<NetCore>.Instance.RegisterAction(ENetMsgId.store_confirm_failed_ack, gotStoreConfirmFailedAction);
			Singleton<NetCore>.Instance.Handle.StoreConfirmReq(info);
		}
	}
}

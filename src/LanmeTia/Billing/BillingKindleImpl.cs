/*
 * Adapts the Amazon IAP plugin to the billing interface through static plugin events. The
 * constructor creates the plugin manager singleton. onStart subscribes the handlers and requests
 * item data for every catalog id plus the user id; those responses feed the parent's available
 * items and user id. A purchase records one pending item and callback, which the success or
 * failure event reports and clears. Purchase-update events replace the cached purchased list that
 * getPurchasedItems returns. Consume does nothing and restore throws.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;

namespace LanmeTia.Billing
{
	/// <summary>
	/// Kindle実装
	/// </summary>
	class BillingKindleImpl : BillingImpl
	{
		Item purchasingItem;
		System.Action<Result> purchasingAction;

		List<Result> purchasedItems = new List<Result>();

		BillingParent parent;
		Catalog catalog;
			
		// Use this for initialization
		public BillingKindleImpl (BillingParent parent, Catalog catalog)
		{
			this.parent = parent;
			this.catalog = catalog;

			// Accessing Instance makes sure the manager singleton exists before any request is
			// sent.
			AmazonIAPManager amazonIAP = SingletonAutoNew<AmazonIAPManager>.Instance;
		}
		
		public void onStart(BillingParent parent, Catalog catalog)
		{
			// Handlers are subscribed here, before the requests whose responses they receive. Each
			// onEnabled call must be paired with onDisabled, since delegate += adds the handler
			// again on every call.
			onEnabled (parent);
			
			AmazonIAP.initiateItemDataRequest(catalog.Items.Select(x => x.Id).ToArray());
			AmazonIAP.initiateGetUserIdRequest ();
			
		}
		
		/// <summary>
		/// Songを購入する
		/// </summary>
		public void requestPurchase (BillingParent parent, Item item, System.Action<Result> act)
		{
			// Only one purchase may be pending; a second request made before the result event
			// throws.
			if (purchasingItem != null) {
				throw new System.InvalidOperationException("You cannot request purchasing two items at once: " + this.purchasingItem);
			}

			purchasingItem = item;
			purchasingAction = act;

			AmazonIAP.initiatePurchaseRequest (item.Id);
		}

		// コールバックハンドラの登録 / 解除
		public void onEnabled (BillingParent parent)
		{
			AmazonIAPManager.itemDataRequestFailedEvent += itemDataRequestFailedEvent;
			AmazonIAPManager.itemDataRequestFinishedEvent += itemDataRequestFinishedEvent;
			AmazonIAPManager.purchaseFailedEvent += purchaseFailedEvent;
			AmazonIAPManager.purchaseSuccessfulEvent += purchaseSuccessfulEvent;
			AmazonIAPManager.purchaseUpdatesRequestFailedEvent += purchaseUpdatesRequestFailedEvent;
			AmazonIAPManager.purchaseUpdatesRequestSuccessfulEvent += purchaseUpdatesRequestSuccessfulEvent;
			AmazonIAPManager.onSdkAvailableEvent += onSdkAvailableEvent;
			AmazonIAPManager.onGetUserIdResponseEvent += onGetUserIdResponseEvent;
		}
		
		public void onDisabled (BillingParent parent)
		{
			AmazonIAPManager.itemDataRequestFailedEvent -= itemDataRequestFailedEvent;
			AmazonIAPManager.itemDataRequestFinishedEvent -= itemDataRequestFinishedEvent;
			AmazonIAPManager.purchaseFailedEvent -= purchaseFailedEvent;
			AmazonIAPManager.purchaseSuccessfulEvent -= purchaseSuccessfulEvent;
			AmazonIAPManager.purchaseUpdatesRequestFailedEvent -= purchaseUpdatesRequestFailedEvent;
			AmazonIAPManager.purchaseUpdatesRequestSuccessfulEvent -= purchaseUpdatesRequestSuccessfulEvent;
			AmazonIAPManager.onSdkAvailableEvent -= onSdkAvailableEvent;
			AmazonIAPManager.onGetUserIdResponseEvent -= onGetUserIdResponseEvent;
		}
		
		
		// コールバック処理--------------------------
		
		// アイテム情報リクエスト失敗
		private void itemDataRequestFailedEvent ()
		{
			AmazonIAP.Log ("itemDataRequestFailedEvent");
		}

		private void itemDataRequestFinishedEvent(List<string> unavailableSkus, List<AmazonItem> availableItems)
		{
			// Items whose plugin type is ENTITLED become PERSISTENT, and every other type becomes
			// CONSUMABLE. Unavailable skus are only counted in the log; the parent derives
			// unavailable ids from the catalog itself.
			parent.setAvailableItems (new List<Item>(from item in availableItems select new Item(item.type == "ENTITLED" ? BillingType.PERSISTENT : BillingType.CONSUMABLE, item.sku, item.title, item.description, item.price)));
			AmazonIAP.Log ("itemDataRequestFinishedEvent. unavailable skus: " + unavailableSkus.Count + ", avaiable items: " + availableItems.Count);
		}
		

		
		
		// 購入失敗
		private void purchaseFailedEvent (string reason)
		{
			AmazonIAP.Log ("purchaseFailedEvent: " + reason);


			// The pending state is cleared even when no callback is stored, so a stray result
			// event never blocks the next purchase.
			if (this.purchasingAction != null) {
				this.purchasingAction(new Result(Result.BillingState.FAILED, purchasingItem, null, reason));					
			}
			this.purchasingAction = null;
			this.purchasingItem = null;			

		}

		private void purchaseSuccessfulEvent (AmazonReceipt receipt)
		{
			AmazonIAP.Log ("purchaseSuccessfulEvent: " + receipt);

			if (this.purchasingAction != null) {
				// The receipt token becomes the result token; no signature is set on this
				// platform.
				this.purchasingAction(new Result(Result.BillingState.SUCCESS, purchasingItem, receipt.token, null));					
			}
			this.purchasingAction = null;
			this.purchasingItem = null;			

		}

		
		// 購入情報リクエスト失敗
		private void purchaseUpdatesRequestFailedEvent ()
		{
			AmazonIAP.Log ("purchaseUpdatesRequestFailedEvent");
		}
		
		private void purchaseUpdatesRequestSuccessfulEvent(List<string> revokedSkus, List<AmazonReceipt> receipts)
		{
			AmazonIAP.Log ("purchaseUpdatesRequestSuccessfulEvent. revoked skus: " + revokedSkus.Count);
			// The cached list is replaced wholesale, so it holds only the receipts from the latest
			// update; revoked skus are only logged.
			purchasedItems.Clear ();

			foreach (AmazonReceipt receipt in receipts) {
				AmazonIAP.Log (receipt.ToString ());

				BillingType type = receipt.type == "ENTITLED" ? BillingType.PERSISTENT : BillingType.CONSUMABLE;
				purchasedItems.Add(new Result(Result.BillingState.SUCCESS, new Item(type, receipt.sku, string.Empty, string.Empty, string.Empty), receipt.token, null));
			}
		}
		
		
		private void onSdkAvailableEvent (bool isTestMode)
		{
			AmazonIAP.Log ("onSdkAvailableEvent. isTestMode: " + isTestMode);
		}

		private void onGetUserIdResponseEvent (string userId)
		{
			// The Amazon user id reaches the parent through setUserName.
			parent.setUserName (userId);
			AmazonIAP.Log ("onGetUserIdResponseEvent: " + userId);

		}

		public List<Result> getPurchasedItems ()
		{
			// Returns the cached list itself. It is empty until a purchase-updates event arrives,
			// and later events clear and refill it.
			return purchasedItems;
		}

		public void requestConsume (BillingParent parent, string sku)
		{
		}

		public void restore(System.Action<Result> act)
		{
			throw new System.NotSupportedException ();
		}
	}
}

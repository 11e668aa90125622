/*
 * Adapts the Android in-app purchase manager to the billing interface. onStart registers each
 * catalog id, subscribes the purchase, consume and setup handlers, and loads the store. A
 * successful setup then requests product details, which are merged with catalog types and passed
 * to the parent as available items. Only one purchase may be pending: requestPurchase stores the
 * callback and item, and OnProductPurchased reports the result and clears both. Owned purchases
 * are read straight from the manager's inventory.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace LanmeTia.Billing
{
	class BillingGoogleImpl : MonoBehaviour
		, BillingImpl
	{
		BillingParent parent;
		Catalog catalog;

		public BillingGoogleImpl ()
		{
		}

		public static BillingGoogleImpl Instance {
			get {
				return SingletonAutoNew<BillingGoogleImpl>.Instance;
			}
		}

		private void init(System.Collections.Generic.IEnumerable<Catalog.Item> items)
		{
			foreach (Catalog.Item it in items) {
				SA_Singleton<AndroidInAppPurchaseManager>.instance.addProduct(it.Id);
			}
			
			// This runs after every id has been added, so the store loads with the full product
			// list.
			init();
		}

		private void init()
		{
			AndroidInAppPurchaseManager.ActionProductPurchased += OnProductPurchased;
			AndroidInAppPurchaseManager.ActionProductConsumed += OnProductConsumed;
			
			AndroidInAppPurchaseManager.ActionBillingSetupFinished += OnBillingConnected;
			
			SA_Singleton<AndroidInAppPurchaseManager>.instance.loadStore();
		}

		public void onStart (BillingParent parent, Catalog catalog)
		{
			this.parent = parent;
			this.catalog = catalog;
			init (catalog.Items);
		}
		
		
		void OnBillingConnected (BillingResult result) {
			// The setup handler is one-shot; it detaches itself whether setup succeeded or not.
			AndroidInAppPurchaseManager.ActionBillingSetupFinished -= OnBillingConnected;
			
			if (result.isSuccess) {				
				AndroidInAppPurchaseManager.ActionRetrieveProducsFinished += OnRetrieveProductsFinished;
				SA_Singleton<AndroidInAppPurchaseManager>.instance.retrieveProducDetails();
			} else {				
				Debug.Log ("Error on BillingConnected");					
				AndroidMessage.Create("Connection Responce", result.response.ToString() + " " + result.message );
			}
		}

		void OnProductConsumed(BillingResult result) {
			Debug.Log ("Product Consumed: " + result.purchase.packageName);	
			if (result.isSuccess) {
			} else {
				AndroidMessage.Create("Product Cousume Failed", result.response.ToString() + " " + result.message );
			}		
		}
		
		Item purchasingItem;
		System.Action<Result> onPurchaseCompleted;
		
		void OnProductPurchased (BillingResult result) {
			Debug.Log ("Product Purchased: " + result.purchase.packageName);	
			
			// A purchase event that arrives with no pending request throws instead of reporting to
			// nobody.
			if (this.onPurchaseCompleted == null) {
				throw new System.Exception ();
			}
			
			if (result.isSuccess) {
				// Success carries the purchase's original JSON as the token, plus its signature;
				// failure carries the store message as the reason.
				Result ret = new Result(Result.BillingState.SUCCESS, this.purchasingItem, result.purchase.originalJson, null);
				ret.Signature = result.purchase.signature;
				this.onPurchaseCompleted(ret);
			} else {
				this.onPurchaseCompleted(new Result(Result.BillingState.FAILED, this.purchasingItem, null, result.message));
			}
			
			// Clearing the pending state lets requestPurchase accept the next purchase.
			this.onPurchaseCompleted = null;
			this.purchasingItem = null;
		}

		void OnRetrieveProductsFinished(BillingResult result) {
			AndroidInAppPurchaseManager.ActionRetrieveProducsFinished -= OnRetrieveProductsFinished;
			if (result.isSuccess) {
				List<Item> items = new List<Item>();
				foreach (GoogleProductTemplate product in SA_Singleton<AndroidInAppPurchaseManager>.instance.inventory.products) {					
					// Products missing from the catalog still appear, typed UNKNOWN.
					Catalog.Item item = catalog.Items.FirstOrDefault (i => i.Id == product.SKU);
					var type = item == null ? BillingType.UNKNOWN : item.Type;

					items.Add (new Item (type, product.SKU, product.title, product.description, product.price));

				}
				this.parent.setAvailableItems(items);
			} else {				
				Debug.Log ("Error on RetrieveProductsFinished");					
				AndroidMessage.Create("Connection Responce", result.response.ToString() + " " + result.message );
			}
		}

		/// <summary>
		/// Songを購入する
		/// </summary>
		public void requestPurchase (BillingParent parent, Item item, System.Action<Result> act)
		{
			// If there is no connection, or a purchase is already pending, the request is dropped
			// and act is never called.
			if (!SA_Singleton<AndroidInAppPurchaseManager>.instance.IsConnectd) {
				Debug.LogError( "Not connected");
				return;
			}
			
			if (this.onPurchaseCompleted != null) {
				Debug.LogError("A previous purchase is still in progress.");
				return;
			}

			onPurchaseCompleted = act;
			purchasingItem = item;
			SA_Singleton<AndroidInAppPurchaseManager>.instance.purchase(item.Id);
		}

		public void onEnabled (BillingParent parent)
		{

		}
		
		public void onDisabled (BillingParent parent)
		{

		}

		public List<Result> getPurchasedItems ()
		{
			List<Result> ret = new List<Result> ();
			foreach (GooglePurchaseTemplate purchase in SA_Singleton<AndroidInAppPurchaseManager>.instance.inventory.purchases) {
				// Only purchases whose state is 0 are returned. Each gets a bare Item with empty
				// name, description and price, with the original JSON as the token and the
				// purchase signature attached.
				if (purchase.state != 0) {
					continue;
				}
				Catalog.Item item = catalog.Items.FirstOrDefault (i => i.Id == purchase.SKU);

				var type = item == null ? BillingType.UNKNOWN : item.Type;
				Result r = new Result(Result.BillingState.SUCCESS, new Item(type, purchase.SKU, string.Empty, string.Empty, string.Empty), purchase.originalJson, null);
				r.Signature = purchase.signature;

				ret.Add (r);
			}
			return ret;
		}

		public void requestConsume (BillingParent parent, string sku)
		{
			// The consume result arrives later in OnProductConsumed, which only reports failures.
			SA_Singleton<AndroidInAppPurchaseManager>.instance.consume(sku);
		}

		public void restore(System.Action<Result> act)
		{
			// Restore always throws on this implementation.
			throw new System.NotSupportedException ();
		}
	}
}

/*
 * Stands in for a real store. onStart reports every catalog entry as available with empty name,
 * description and price. Each purchase request succeeds one second later, with fixed token and
 * reason strings, through a coroutine on the dispatcher. Consuming, restoring and the enable hooks
 * do nothing, and no owned purchases are ever reported.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace LanmeTia.Billing
{
	class BillingDummyImpl : BillingImpl
	{
		public BillingDummyImpl ()
		{
		}

		public void onStart(BillingParent parent, Catalog catalog)
		{
			List<Item> items = new List<Item> ();
			foreach (var it in catalog.Items) {
				items.Add (new Item (it.Type, it.Id, string.Empty, string.Empty, string.Empty));
				Debug.Log (it.Id);
			}
			parent.setAvailableItems (items);
		}

		public void requestPurchase (BillingParent parent, Item item, System.Action<Result> act)
		{
                        LanmeTiaEventDispatcher.Instance.StartCoroutine( hoge(item, act));
		}

		System.Collections.IEnumerator hoge(Item item, System.Action<Result> act)
		{
                   yield return new WaitForSeconds(1f);
	    	   act (new Result (Result.BillingState.SUCCESS, item, "hoge", "fuga"));
		}

		public void onEnabled (BillingParent parent)
		{
		}
		
		public void onDisabled (BillingParent parent)
		{
		}

		public List<Result> getPurchasedItems ()
		{
			return new List<Result> ();
		}

		public void requestConsume (BillingParent parent, string sku)
		{
		}

		public void restore (System.Action<Result> act)
		{
		}
	}
}

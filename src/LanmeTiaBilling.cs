/*
 * Front for in-app billing. In Init, this singleton component picks the Google or Kindle
 * implementation from the loaded settings and starts it with the catalog. It then forwards
 * purchase, consume, owned-item and restore calls to that implementation. The implementation
 * reports back through the parent methods, which set the available items, unavailable ids and user
 * id. Init must run before any request, since impl is null until then.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using LanmeTia;
using LanmeTia.Billing;

public class LanmeTiaBilling : MonoBehaviour
	, BillingParent
{
	BillingImpl impl;

	public static LanmeTiaBilling Instance {
		get {
			return SingletonAutoNew<LanmeTiaBilling>.Instance;
		}
	}

	public Catalog Catalog {get; private set;}
	public List<Item> AvailableItems {get; private set;}
	public List<string> UnavailableIds { get; private set;}
	public string UserId {get; private set;}
	
	public void setAvailableItems(List<Item> availableItems)
	{
		AvailableItems = availableItems;
		if (Catalog.Items != null) {				
			// Unavailable ids are the catalog ids with no matching available item; for example,
			// catalog A and B with only A available gives [B].
			UnavailableIds = new List<string>(from z in Catalog.Items where availableItems.Any(it => it.Id == z.Id) == false select z.Id);
		}
	}

	public void setUserName(string userName)
	{
		UserId = userName;
	}
	
	public void Init(Catalog catalog)
	{
		UserId = string.Empty;
		Catalog = catalog;
		LanmeTiaSetting setting = LanmeTiaSetting.Load();
		if (setting.AndroidType == AndroidType.Google) {
			impl = BillingGoogleImpl.Instance;
		} else if (setting.AndroidType == AndroidType.Kindle) {
			gameObject.AddComponent<AmazonIAPManager> ();
			impl = new BillingKindleImpl (this, Catalog);
		} else {
			throw new System.Exception ("Unknown platform: " + setting.AndroidType);
		}

		impl.onStart(this, Catalog);
	}


	void OnEnable ()
	{
		if (impl != null) {
			impl.onEnabled(this);
		}
	}

	void OnDisable ()
	{
		if (impl != null) {
			impl.onDisabled(this);
		}
	}

	public void RequestPurchase (Item item, System.Action<Result> act)
	{
		// Wrapping the callback lets callers pass null for act.
		impl.requestPurchase(this, item, result =>{				
			if (act != null)
				act(result);
			});
	}

	public void RequestConsume (string product_id)
	{
		impl.requestConsume (this, product_id);
	}

	public List<Result> GetPurchasedItems ()
	{
		return impl.getPurchasedItems();
	}

	public void Restore(System.Action<Result> act)
	{
		impl.restore(result =>{				
			if (act != null)
				act(result);
			});
	}
}

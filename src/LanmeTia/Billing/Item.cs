/*
 * Immutable product record holding the billing type, the store id, and the display name,
 * description and price strings as a store reports them. The strings are empty when unknown.
 */
using UnityEngine;

namespace LanmeTia.Billing
{
	public class Item
	{
		public readonly BillingType Type;
		public readonly string Id;
		public readonly string Name;
		public readonly string Description;
		public readonly string Price;
		
		public Item (BillingType type, string id, string name, string description, string price)
		{
			Type = type;
			Id = id;
			Name = name;
			Description = description;
			Price = price;
		}
	}
}

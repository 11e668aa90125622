/*
 * Builds the list of purchasable product ids from the catalog XML text asset in Resources. LoadXML
 * first reads items from the child element named after the running platform, then from the common
 * element. It keeps the first item seen for each id, so platform entries override common ones.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;
using System.Linq;

namespace LanmeTia.Billing
{
	public class Catalog
	{
		public class Item
		{
			public readonly string Id;
			public readonly BillingType Type;
			
			public Item (string id, BillingType type)
			{
				Id = id;
				Type = type;
			}
		}
		
		const string CONFIG_PATH = "/Resources/catalog";
		public readonly List<Item> Items = new List<Item>();
		
		public Catalog ()
		{
		}
		
		public void LoadXML ()
		{
			var catalog = new XmlDocument ();
			var text = Resources.Load<TextAsset>("catalog");
			catalog.LoadXml (text.text);
			var platform_tag = Application.platform.ToString ();
			addItems (Items, catalog.DocumentElement, platform_tag);
			addItems (Items, catalog.DocumentElement, "common");
		}
		
		void addItems (List<Item> items, XmlElement nodes, string name)
		{
			foreach (XmlNode _node in nodes.ChildNodes) {
				if (_node.NodeType == XmlNodeType.Element && _node.Name == name) {
					foreach (XmlNode inner_node in _node.ChildNodes) {
						if (inner_node.NodeType == XmlNodeType.Element && inner_node.Name == "item") {
							var item = parseItem ((XmlElement)inner_node);
							// Duplicate ids are skipped, including repeats within one section; the
							// earlier entry wins.
							if (items.All (x => x.Id != item.Id)) {
								items.Add (item);
							} 
						}
					}
				}
			}
		}
		
		Item parseItem (XmlElement elem)
		{
			var id = elem.GetAttribute ("id");
			var type = elem.GetAttribute ("type");
			if (id == null || type == null) {
				throw new System.Exception ("Invalid purchase catalog!");
			}

			// Matching is exact and case-sensitive, so for example "Consumable" falls through and
			// throws.
			if (type == "consumable") {
				return new Item (id, BillingType.CONSUMABLE);
			} else if (type == "persistent") {
				return new Item(id, BillingType.PERSISTENT);
			}
			throw new System.Exception ("Item type must be consumable/persistent.");
		}
	}
}

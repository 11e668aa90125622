using System.Linq;
using System.Xml.Linq;
using UnityEngine;

namespace NovelData
{
	/// <summary>
	/// Switches from the config fields of the "settings" resource.
	/// </summary>
	public class ConfigCenter
	{
		public const string CommentEnable = "comment_enable";

		static ConfigCenter instance;
		public static ConfigCenter Instance
		{
			get { return instance ?? (instance = new ConfigCenter()); }
		}

		/// <summary>
		/// False for a field that is not there.
		/// </summary>
		public bool GetBoolField(string name)
		{
			var field = XDocument.Parse(Resources.Load<TextAsset>("settings").text).Root.Element("config").Elements("field")
				.FirstOrDefault(e => (string)e.Attribute("name") == name);
			return field != null && (bool)field;
		}
	}
}

using System;
using System.Xml.Linq;

namespace Bravonex.Helper
{
	public static class XElementHelper
	{
		/// <summary>
		/// The attribute's value; throws when the attribute is missing.
		/// </summary>
		public static string AttributeNNString(this XElement element, string name)
		{
			var attribute = element.Attribute(name);
			if (attribute == null)
				throw new Exception("Attribute:" + name + " of <" + element.Name + "> is missing.");
			return attribute.Value;
		}

		/// <summary>
		/// Like AttributeNNString, and also throws when the value is empty.
		/// </summary>
		public static string AttributeNNStrictString(this XElement element, string name)
		{
			var value = element.AttributeNNString(name);
			if (value.Length == 0)
				throw new Exception("Attribute:" + name + " of <" + element.Name + "> is empty.");
			return value;
		}
	}
}

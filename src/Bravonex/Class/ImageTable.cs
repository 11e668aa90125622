/*
 * Stores image definition elements by key, read from one XML root. Children of each object element
 * are filed under "objectName:key", and every other direct child under its own key attribute.
 */
using System.Xml.Linq;
using System.Collections.Generic;
using System.Linq;
using System;
using Bravonex.Helper;

namespace Bravonex.Class
{
	public class ImageTable
	{
		Dictionary<string, XElement> images;
		
		public ImageTable()
		{
			images = new Dictionary<string, XElement>();
		}
		
		public void Parse(XElement root)
		{
			var def_enum =
				from obj in root.Elements("object")
					select new {
						Name = obj.AttributeNNStrictString("name"),
						Images = obj.Elements() };
			foreach (var def in def_enum) {
				foreach (var img in def.Images) {
					// For example, an object named "hero" holding an image keyed "smile" is stored
					// as "hero:smile", which ConstantValueTable.FindImage(key, objectName)
					// rebuilds for lookup.
					AddImage(img, def.Name, img.AttributeNNString("key"));
				}
			}
			
			var id_enum = 
				from e in root.Elements()
					where e.Name != "object"
					select e;
			foreach (var id in id_enum) {
				AddImage(id, id.AttributeNNString("key"));
			}
		}
		
		public XElement FindImage(string key)
		{
			if (key == null) throw new Exception("Key must not be null on fetching image.");
			XElement ret;
			images.TryGetValue(key, out ret);
			return ret;
		}
		
		void _AddImage(XElement image, string key)
		{
			// Duplicate keys throw instead of overwriting, across both object-scoped and plain
			// images.
			if (images.ContainsKey(key))
				throw new Exception("Key:" + key + " of the image is already defined.");
			
			images.Add(key, image);
		}
		
		void AddImage(XElement image, string name)
		{
			if (image != null) _AddImage(image, name);
		}
		
		void AddImage(XElement image, string objectName, string name)
		{
			if (image != null) _AddImage(image, objectName + ":" + name);
		}
	}
}

/*
 * Maps expression keys to XML elements parsed from the expression children of a root element. It
 * has no inheritance of its own.
 */
using Bravonex.Helper;
using System.Xml.Linq;
using System.Collections.Generic;
using System.Linq;
using System;

namespace Bravonex.Class
{
	public class ExpressionTable
	{
		/**
		 * Data Container
		 */
		Dictionary<string, XElement> expressions;
		
		public ExpressionTable()
		{
			expressions = new Dictionary<string, XElement>();
		}
		
		public void Parse(XElement root)
		{
			// Single() throws unless each expression element has exactly one child element. A
			// repeated key also throws, after the earlier entries have already been added.
			var ex_enum = from ex in root.Elements("expression")
					select new { Key = ex.AttributeNNString("key"), Element = ex.Elements().Single() };
			foreach (var ex in ex_enum) {
				if (expressions.ContainsKey(ex.Key))
					throw new Exception("Key:" + ex.Key + " of the expression is already defined.");
				
				expressions.Add(ex.Key, ex.Element);
			}
		}
		
		public XElement FindExpression(string key)
		{
			if (key == null) throw new Exception("Key must not be null on fetching expression.");
			XElement ret;
			expressions.TryGetValue(key, out ret);
			return ret;
		}
	}
}

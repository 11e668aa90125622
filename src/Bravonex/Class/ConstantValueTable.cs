/*
 * Holds the constants read from scenario XML (images, styles, expressions) in a tree of tables.
 * The root, built with a null parent, also owns the script definitions, one child table per script
 * key, and a cache of constructed Script objects. Children delegate every script lookup to the
 * root. Image, style and expression lookups search the current table first and then walk up the
 * parent chain, so a child's definition shadows the root's.
 */
using Bravonex.Helper;
using Bravonex.XML.Scenario;
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using UnityEngine;

namespace Bravonex.Class
{
	public class ConstantValueTable
	{
		ConstantValueTable parent;
		ScriptTable scripts;
		Dictionary<string, ConstantValueTable> children;
		
		Dictionary<string, Script> scenarioScripts;
		
		ImageTable images;
		StyleTable styles;
		ExpressionTable expressions;
		
		public Vector2 Resolution { get; set; }
		
		public ConstantValueTable(ConstantValueTable parent)
		{
			this.parent = parent;
			// Only the root allocates script storage. In a child these fields stay null, which is
			// why every script method forwards to the parent first.
			if (parent == null) {
				scripts = new ScriptTable();
				children = new Dictionary<string, ConstantValueTable>();
				scenarioScripts = new Dictionary<string, Script>();
			}
			images = new ImageTable();
			styles = new StyleTable();
			expressions = new ExpressionTable();
		}
		
		public void ParseScript(XElement e)
		{
			if (parent != null) throw new Exception("Definition of scenario is forbidden in except index file.");

			// Each key returned by the script parse gets a child table, and Dictionary.Add throws
			// if a key repeats. Resolution is copied at this moment, so set it before calling
			// ParseScript.
			var keys = scripts.Parse(e);
			foreach (string key in keys) {
				var child = new ConstantValueTable(this);
				child.Resolution = Resolution;
				children.Add(key, child);
			}
		}
		
		public void ParseImage(XElement e)
		{
			images.Parse(e);
		}
		
		public void ParseStyle(XElement e)
		{
			// Style parsing depends on Resolution, so it must be assigned before this call.
			styles.Parse(e, Resolution);
		}
		
		public void ParseExpression(XElement e)
		{
			expressions.Parse(e);
		}
		
		/**
		 * Retrive children value tables
		 */
		ConstantValueTable FindTable(string key)
		{
			if (parent != null) return parent.FindTable(key);
			
			ConstantValueTable ret;
			children.TryGetValue(key, out ret);
			return ret;
		}
		
		/**
		 * Retrive RAW scenario contents
		 */
		ScriptTable.Script FindScript(string key)
		{
			if (parent != null) return parent.FindScript(key);
			
			return scripts.FindScript(key);
		}
		
		public Script FindScenarioScript(string key, NovelManager manager)
		{
			if (parent != null) return parent.FindScenarioScript(key, manager);
			
			// Use cached
			Script script;
			// The manager argument is used only on the first request for a key. Later calls return
			// the cached Script.
			if (scenarioScripts.TryGetValue(key, out script)) return script;
			
			// Create new scenario
			var sdef = FindScript(key);
			var table = FindTable(key);
			// Both a raw definition and a child table must exist; otherwise the key is reported as
			// unknown.
			if (sdef != null && table != null) {
				script = new Script(sdef, table, manager);
				scenarioScripts.Add(key, script);
				return script;
			}
			
			throw new Exception("No such scenario:" + key);
		}
		
		/**
		 * Retrive image
		 */
		public XElement FindImage(string key)
		{
			var ret = images.FindImage(key);
			if (ret == null && parent != null)
				ret = parent.FindImage(key);
			
			return ret;
		}
		
		public XElement FindImage(string key, string objectName)
		{
			if (objectName == null) return FindImage(key);
			// Object-scoped images are stored as "object:key", matching the composite key
			// ImageTable builds for images inside an object element.
			return FindImage(objectName + ":" + key);
		}

		/**
		 *  Retrieve style
		 */
		public StyleTable.TextStyle FindTextStyle(string key)
		{
			var ret = styles.FindTextStyle(key);
			if (ret == null && parent != null)
				ret = parent.FindTextStyle(key);
			
			return ret;
		}
					
		public StyleTable.CharacterStyle FindCharStyle(string key)
		{
			var ret = styles.FindCharStyle(key);
			if (ret == null && parent != null)
				ret = parent.FindCharStyle(key);
			
			return ret;
		}
		
		public StyleTable.TextPosition FindTextPosition(string key)
		{
			var ret = styles.FindTextPosition(key);
			if (ret == null && parent != null)
				ret = parent.FindTextPosition(key);
			
			return ret;
		}
		
		public StyleTable.WindowStyle FindWindowStyle(string key)
		{
			var ret = styles.FindWindowStyle(key);
			if (ret == null && parent != null)
				ret = parent.FindWindowStyle(key);
			
			return ret;
		}

		public StyleTable.Template FindTemplate(string key)
		{
			var ret = styles.FindTemplate(key);
			if (ret == null && parent != null)
				ret = parent.FindTemplate(key);
			
			return ret;
		}
	
		/**
		 * Retrive Expression
		 */
		public XElement FindExpression(string key)
		{
			var ret = expressions.FindExpression(key);
			if (ret == null && parent != null)
				ret = parent.FindExpression(key);
			
			return ret;
		}
	}
}

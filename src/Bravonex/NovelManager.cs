using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Bravonex.Lib.Xkomachi;
using Bravonex.Scenario;
using NovelData;

namespace Bravonex
{
	/// <summary>
	/// Plays one scenario at a time: &lt;text&gt; waits for a press, &lt;cg&gt; shows an image and
	/// sets its key in the global variables (which unlocks it in the gallery), &lt;event&gt; calls
	/// OnEventCall and goes on unless a handler paused the novel, &lt;select&gt; calls
	/// OnSelectStart and waits for an option's Call. Tick runs it, once a frame.
	/// </summary>
	public class NovelManager
	{
		public Action<Dictionary<string, string>> OnEventCall;
		public Action<IEnumerable<Option>> OnSelectStart;
		/// <summary>
		/// A line to show: its id (scenario and position), speaker and text.
		/// </summary>
		public Action<string, string, string> OnText;
		public Action<string> OnImage;

		readonly Func<string, XElement> loadScenario;
		List<XElement> contents;
		/// <summary>
		/// The index of the content now running; -1 before the first.
		/// </summary>
		int position;
		bool paused;
		bool waiting;

		public NovelManager(Func<string, XElement> loadScenario)
		{
			this.loadScenario = loadScenario;
		}

		public string ScenarioId { get; private set; }
		public Dictionary<string, string> Meta { get; private set; }

		public bool IsPaused
		{
			get { return paused; }
		}

		public void Start(string scenarioId)
		{
			Start(scenarioId, 0);
		}

		void Start(string scenarioId, int from)
		{
			var root = loadScenario(scenarioId);
			ScenarioId = scenarioId;
			Meta = root.Attributes().ToDictionary(a => a.Name.LocalName, a => a.Value);
			contents = root.Elements().ToList();
			position = from - 1;
			waiting = false;
		}

		public void Pause()
		{
			paused = true;
		}

		public void Play()
		{
			paused = false;
		}

		/// <summary>
		/// A press: the line shown is done.
		/// </summary>
		public void Proceed()
		{
			if (paused || position < 0 || position >= contents.Count || contents[position].Name != "text") return;
			waiting = false;
		}

		public string Save()
		{
			return Save(0);
		}

		/// <summary>
		/// The scenario and the position of the content now running, plus offset. While a selection
		/// waits, that position is the first content after the last line before it, so a load runs the
		/// events that lead into the selection again.
		/// </summary>
		public string Save(int offset)
		{
			var at = waiting && contents[position].Name == "select" ? contents.FindLastIndex(position, c => c.Name == "text") + 1 : position;
			return ScenarioId + "#" + (at + offset);
		}

		public void Load(string data)
		{
			var at = data.LastIndexOf('#');
			Start(data.Substring(0, at), int.Parse(data.Substring(at + 1)));
		}

		public void Tick()
		{
			while (contents != null && !paused && !waiting && position + 1 < contents.Count)
			{
				position++;
				Run(contents[position]);
			}
		}

		void Run(XElement content)
		{
			switch (content.Name.LocalName)
			{
			case "text":
				waiting = true;
				if (OnText != null) OnText(ScenarioId + ":" + position, (string)content.Attribute("speaker") ?? "", content.Value);
				break;
			case "cg":
				var key = content.Attribute("src").Value;
				var saved = SaveManager.Instance.GlobalVarTable;
				var globals = saved == null ? new VarTable() : new VarTable(saved);
				globals[key] = true;
				SaveManager.Instance.GlobalVarTable = globals.ToBytes();
				if (OnImage != null) OnImage(key);
				break;
			case "event":
				if (OnEventCall != null) OnEventCall(content.Attributes().ToDictionary(a => a.Name.LocalName, a => a.Value));
				break;
			case "select":
				waiting = true;
				var options = content.Elements("option")
					.Select(o => new Option(o.Attribute("text").Value, o.Attribute("next").Value, Start)).ToList();
				if (OnSelectStart != null) OnSelectStart(options);
				break;
			}
		}
	}
}

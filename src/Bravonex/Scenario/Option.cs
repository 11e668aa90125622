using System;

namespace Bravonex.Scenario
{
	/// <summary>
	/// One choice of a selection; Call goes on in its next scenario.
	/// </summary>
	public class Option
	{
		readonly string next;
		readonly Action<string> start;

		public Option(string text, string next, Action<string> start)
		{
			Text = text;
			this.next = next;
			this.start = start;
		}

		public string Text { get; private set; }

		public void Call()
		{
			start(next);
		}
	}
}

using System.Collections.Generic;

namespace LanmeTia.Json
{
	/// <summary>
	/// The answer to the start request.
	/// </summary>
	public class DataStart
	{
		public List<News> news;
	}
}

namespace LanmeTia.Json
{
	public class News
	{
		public string name;
		public string message;
		/// <summary>
		/// Unix seconds, UTC.
		/// </summary>
		public long published;
		public string icon_link;
		public string link;
	}
}

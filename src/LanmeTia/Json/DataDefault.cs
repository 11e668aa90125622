namespace LanmeTia.Json
{
	/// <summary>
	/// The plain answer of the server, with its clock in Unix seconds.
	/// </summary>
	public class DataDefault
	{
		public long unixtime;
	}
}

namespace Bravonex.Lib.Asset
{
	public enum LocateType
	{
		remote,
		local,
		streaming,
		resource,
		remoteUrl,
		localUrl,
		other
	}

	/// <summary>
	/// The URL an asset is downloaded from.
	/// </summary>
	public abstract class Location
	{
		protected Location(string url)
		{
			Url = url;
		}

		public string Url { get; private set; }
	}

	/// <summary>
	/// A path below the asset root on the server.
	/// </summary>
	public class RemoteLocation : Location
	{
		public RemoteLocation(string root, string path) : base(root.TrimEnd('/') + "/" + path.TrimStart('/'))
		{
		}
	}

	/// <summary>
	/// A whole file: URL.
	/// </summary>
	public class LocalFullLocation : Location
	{
		public LocalFullLocation(string url) : base(url)
		{
		}
	}

	/// <summary>
	/// A whole http(s): URL.
	/// </summary>
	public class RemoteFullLocation : Location
	{
		public RemoteFullLocation(string url) : base(url)
		{
		}
	}
}

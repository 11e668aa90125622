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
		public abstract string Url { get; }
	}

	/// <summary>
	/// A path below the asset root on the server.
	/// </summary>
	public class RemoteLocation : Location
	{
		readonly string url;

		public RemoteLocation(string root, string path)
		{
			url = root.TrimEnd('/') + "/" + path.TrimStart('/');
		}

		public override string Url
		{
			get { return url; }
		}
	}

	/// <summary>
	/// A whole file: URL.
	/// </summary>
	public class LocalFullLocation : Location
	{
		readonly string url;

		public LocalFullLocation(string url)
		{
			this.url = url;
		}

		public override string Url
		{
			get { return url; }
		}
	}

	/// <summary>
	/// A whole http(s): URL.
	/// </summary>
	public class RemoteFullLocation : Location
	{
		readonly string url;

		public RemoteFullLocation(string url)
		{
			this.url = url;
		}

		public override string Url
		{
			get { return url; }
		}
	}
}

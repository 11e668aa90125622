using System;
using System.Collections;
using System.IO;
using UnityEngine;

namespace Bravonex.Lib.Asset
{
	/// <summary>
	/// Where an asset is loaded from; Load hands it to the callback once it is there.
	/// </summary>
	public interface IAssetStorategy<T>
	{
		void Load(Action<T> onLoaded);
	}

	/// <summary>
	/// An asset bundled in Resources.
	/// </summary>
	public class ResourceAsset<T> : IAssetStorategy<T>
	{
		readonly IResourceBuilder<T> builder;
		readonly string path;

		public ResourceAsset(IResourceBuilder<T> builder, string path)
		{
			this.builder = builder;
			this.path = path;
		}

		public void Load(Action<T> onLoaded)
		{
			onLoaded(builder.Load(path));
		}
	}

	/// <summary>
	/// An asset in a file on this device.
	/// </summary>
	public class LocalAsset<T> : IAssetStorategy<T>
	{
		readonly IAssetBuilder<T> builder;
		readonly string path;

		public LocalAsset(IAssetBuilder<T> builder, string path)
		{
			this.builder = builder;
			this.path = path;
		}

		public bool IsOnLocal
		{
			get { return File.Exists(path); }
		}

		public void Load(Action<T> onLoaded)
		{
			onLoaded(builder.Build(File.ReadAllBytes(path)));
		}
	}

	/// <summary>
	/// An asset downloaded from a location; a failed download is logged and never loads.
	/// </summary>
	public class DownloadAsset<T> : IAssetStorategy<T>
	{
		readonly IAssetBuilder<T> builder;
		readonly Location location;

		public DownloadAsset(IAssetBuilder<T> builder, Location location)
		{
			this.builder = builder;
			this.location = location;
		}

		public void Load(Action<T> onLoaded)
		{
			LanmeTiaEventDispatcher.Instance.StartCoroutine(Download(onLoaded));
		}

		IEnumerator Download(Action<T> onLoaded)
		{
			var www = new WWW(location.Url);
			yield return www;
			if (!string.IsNullOrEmpty(www.error))
			{
				Debug.LogError(location.Url + ": " + www.error);
				yield break;
			}
			onLoaded(builder.Build(www.bytes));
		}
	}
}

/*
 * Splits an asset path at its first colon into a location kind and the remaining path, then
 * dispatches to caller-supplied factories for resources, local files or remote locations. Callers
 * construct it once per path and call Create with three factories. A factory's null result is
 * acted on only for unprefixed paths, where a missing local file under Application.dataPath falls
 * back to a remote download under remoteRoot.
 */
using Bravonex.Lib.Asset;
using UnityEngine;
using System;

namespace Bravonex.Asset
{
	/// <summary>
	/// Parse path and recognize where the asset is at.
	/// </summary>
	public class ParsedPath
	{
		string path;
		LocateType type;

		public ParsedPath(string path)
		{
			if (path == null) throw new Exception("No Path");
			// Only the first colon counts. For example, "stream:a/b.png" gives kind streaming and
			// path "a/b.png", while a path with no colon becomes kind other and is kept whole.
			int headLength = path.IndexOf(":");
			
			if (headLength < 0) {
				this.path = path;
				type = LocateType.other;
			}
			else {
				string suffix = path.Substring(headLength + 1, path.Length - headLength -1);
				switch(path.Substring(0, headLength)) {
				case "remote" :
					this.path = suffix;
					type = LocateType.remote;
					break;
				case "local" :
					this.path = suffix;
					type = LocateType.local;
					break;
				case "stream" :
					this.path = suffix;
					type = LocateType.streaming;
					break;
				case "resource" :
					this.path = suffix;
					type = LocateType.resource;
					break;
				// URL schemes keep the whole text, scheme included. An unknown head such as "c" in
				// "c:x" becomes kind other, also with the full text kept.
				case "http" :
				case "https" :
					this.path = path;
					type = LocateType.remoteUrl;
					break;
				case "file" :
					this.path = path;
					type = LocateType.localUrl;
					break;
				default :
					this.path = path;
					type = LocateType.other;
					break;
				}
			}
		}
		
		public string Path {
			get {
				return path;
			}
		}
		
		public LocateType Type {
			get {
				return type;
			}
		}
		
		public IAssetStorategy<TAsset> Create<TAsset>(
			string remoteRoot,
			Func<string, IAssetStorategy<TAsset>> resourceFactory,
			Func<string, IAssetStorategy<TAsset>> localFactory,
			Func<Location, IAssetStorategy<TAsset>> remoteFactory)
		where TAsset : class
		{	
			switch (type) {
				case LocateType.resource :
					return resourceFactory(Utility.CutExtname(path));
				case LocateType.local :
					return localFactory(Application.dataPath + "/" + path);
				case LocateType.streaming :
					return localFactory(Application.streamingAssetsPath + "/" + path); 
				case LocateType.remote :
					return remoteFactory(new RemoteLocation(remoteRoot, path));
				case LocateType.localUrl :
					return remoteFactory(new LocalFullLocation(path));
				case LocateType.remoteUrl :
					return remoteFactory(new RemoteFullLocation(path));
				case LocateType.other :
					IAssetStorategy<TAsset> ret;
					if ((ret = localFactory(Application.dataPath + "/" + path)) != null) return ret;
					
					return remoteFactory(new RemoteLocation(remoteRoot, path));
			 default :
					throw new Exception("Invalid path type" + type);
			}
		}
	}
}

/*
 * Builds a string (text) asset strategy through ParsedPath, which selects a resource asset, a
 * local file or a download depending on the path prefix.
 */
using Bravonex.Lib.Asset;
using UnityEngine;

namespace Bravonex.Asset
{
	public class CreateText
	{
		public static IAssetStorategy<string> New(string remoteRoot, string path)
		{
			var factory = new TextBuilder();
			var parsed = new ParsedPath(path);
			
			return parsed.Create<string>(
				remoteRoot,
				p => Resource(p),
				p => Local(p, factory),
				loc => Remote(loc, factory));
		}
		
		static IAssetStorategy<string> Resource(string path)
		{
			var factory = new TextResourceBuilder();
			if (factory.IsOnLocal(path)) return new ResourceAsset<string>(factory, path);
			return null;
		}
		
		static IAssetStorategy<string> Local(string path, IAssetBuilder<string> factory)
		{
			// Returns null when the file is not on disk, so ParsedPath can try the remote location
			// instead for unprefixed paths.
			var local = new LocalAsset<string>(factory, path);
			if (local.IsOnLocal)
				return local;
			
			return null;
		}
		
		static IAssetStorategy<string> Remote(Location loc, IAssetBuilder<string> factory)
		{
			return new DownloadAsset<string>(factory, loc);
		}
	}
}

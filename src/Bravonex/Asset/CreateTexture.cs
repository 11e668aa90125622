/*
 * Builds a Texture2D asset strategy through ParsedPath. Resource paths use a
 * GenericResourceBuilder, while local and remote paths share one Texture2DBuilder.
 */
using Bravonex.Lib.Asset;
using UnityEngine;

namespace Bravonex.Asset
{
	public class CreateTexture
	{
		public static IAssetStorategy<Texture2D> New(string remoteRoot, string path)
		{
			var factory = new Texture2DBuilder();
			var parsed = new ParsedPath(path);
			
			return parsed.Create<Texture2D>(
				remoteRoot,
				p => Resource(p),
				p => Local(p, factory),
				loc => Remote(loc, factory)
				);
		}
		
		static IAssetStorategy<Texture2D> Resource(string path)
		{
			var factory = new GenericResourceBuilder<Texture2D>();
			
			// A missing resource yields null rather than an exception, and ParsedPath passes that
			// null straight back to the caller for resource-prefixed paths.
			if (factory.IsOnLocal(path)) return new ResourceAsset<Texture2D>(factory, path);
			return null;
		}
		
		static IAssetStorategy<Texture2D> Local(string path, IAssetBuilder<Texture2D> factory)
		{
			var local = new LocalAsset<Texture2D>(factory, path);
			if (local.IsOnLocal)
				return local;
			else
				return null;
		}
		
		static IAssetStorategy<Texture2D> Remote(Location loc, IAssetBuilder<Texture2D> factory)
		{
			return new DownloadAsset<Texture2D>(factory, loc);
		}
	}
}

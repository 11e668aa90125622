/*
 * Builds a Texture2D asset strategy that decodes through WebPTextureBuilder for local files and
 * downloads.
 */
using Bravonex.Lib.Asset;
using UnityEngine;

namespace Bravonex.Asset
{
	public class CreateWebPTexture
	{
		public static IAssetStorategy<Texture2D> New(string remoteRoot, string path)
		{
			var factory = new WebPTextureBuilder();
			var parsed = new ParsedPath(path);
			
			// The resource factory is a lambda that returns null, so a resource-prefixed path
			// makes New return null. Every other path kind uses the shared WebP builder.
			return parsed.Create<Texture2D>(
				remoteRoot,
				p => null, // GenericResourceBuilder() not to be constructed. But maybe creation of WebPTextureBuilder costs some.
				p => Local(p, factory),
				loc => Remote(loc, factory)
				);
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

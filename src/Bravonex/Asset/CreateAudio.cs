/*
 * Builds an AudioClip asset strategy by letting ParsedPath pick one of three factories: a resource
 * asset, a local WWW-loaded file, or a WWW download. The resource and local factories return null
 * when the asset is not found locally.
 */
using UnityEngine;
using Bravonex.Lib.Asset;

namespace Bravonex.Asset
{
	public class CreateAudio
	{
		public static IAssetStorategy<AudioClip> New(string remoteRoot, string path)
		{
			var parsed = new ParsedPath(path);
			
			return parsed.Create<AudioClip>(
				remoteRoot,
				p => Resource(p),
				p => Local(p),
				loc => Remote(loc));
		}
		
		static IAssetStorategy<AudioClip> Resource(string path)
		{
			var builder = new GenericResourceBuilder<AudioClip>();
			if (builder.IsOnLocal(path))
				return new ResourceAsset<AudioClip>(builder, path);
			
			return null;
		}
		
		static IAssetStorategy<AudioClip> Local(string path)
		{
			var local = new WWWLocalAsset<AudioClip>(new AudioClipBuilder(), path);
			if (local.IsOnLocal)
				return local;
			
			return null;
		}
		
		static IAssetStorategy<AudioClip> Remote(Location loc)
		{
			return new WWWDownloadAsset<AudioClip>(new AudioClipBuilder(), loc);
		}
	}
}

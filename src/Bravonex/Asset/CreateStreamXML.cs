/*
 * Builds an IStreamXML asset strategy through ParsedPath, which chooses between a resource asset,
 * a local file and a download based on the path prefix.
 */
using Bravonex.Lib.Asset;
using UnityEngine;

namespace Bravonex.Asset
{
	public class CreateStreamXML
	{
		public static IAssetStorategy<IStreamXML> New(string remoteRoot, string path)
		{
			// The local and remote factories share this one builder instance. The resource case
			// builds its own StreamXMLResourceBuilder.
			var factory = new StreamXMLBuilder();
			var parsed = new ParsedPath(path);
			
			return parsed.Create<IStreamXML>(
				remoteRoot,
				p => Resource(p),
				p => Local(p, factory),
				loc => Remote(loc, factory));
		}
		
		static IAssetStorategy<IStreamXML> Resource(string path)
		{
			var factory = new StreamXMLResourceBuilder();
			if (factory.IsOnLocal(path)) return new ResourceAsset<IStreamXML>(factory, path);
			return null;
		}
		
		static IAssetStorategy<IStreamXML> Local(string path, IAssetBuilder<IStreamXML> factory)
		{
			// Null means the file is absent, which lets ParsedPath fall back to a download for
			// unprefixed paths.
			var local = new LocalAsset<IStreamXML>(factory, path);
			if (local.IsOnLocal) {
				return local;
			}
			return null;
		}
		
		static IAssetStorategy<IStreamXML> Remote(Location loc, IAssetBuilder<IStreamXML> factory)
		{
			return new DownloadAsset<IStreamXML>(factory, loc);
		}
		
	}

}

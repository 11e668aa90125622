using System.Text;
using UnityEngine;

namespace Bravonex.Lib.Asset
{
	/// <summary>
	/// Makes an asset from the bytes of a file or a download.
	/// </summary>
	public interface IAssetBuilder<T>
	{
		T Build(byte[] data);
	}

	/// <summary>
	/// Finds and loads an asset in Resources, by its path without extension.
	/// </summary>
	public interface IResourceBuilder<T>
	{
		bool IsOnLocal(string path);
		T Load(string path);
	}

	public class TextBuilder : IAssetBuilder<string>
	{
		public string Build(byte[] data)
		{
			return Encoding.UTF8.GetString(data);
		}
	}

	public class Texture2DBuilder : IAssetBuilder<Texture2D>
	{
		public Texture2D Build(byte[] data)
		{
			var texture = new Texture2D(2, 2);
			texture.LoadImage(data);
			return texture;
		}
	}

	public class TextResourceBuilder : IResourceBuilder<string>
	{
		public bool IsOnLocal(string path)
		{
			return Resources.Load<TextAsset>(path) != null;
		}

		public string Load(string path)
		{
			return Resources.Load<TextAsset>(path).text;
		}
	}

	public class GenericResourceBuilder<T> : IResourceBuilder<T> where T : Object
	{
		public bool IsOnLocal(string path)
		{
			return Resources.Load<T>(path) != null;
		}

		public T Load(string path)
		{
			return Resources.Load<T>(path);
		}
	}
}

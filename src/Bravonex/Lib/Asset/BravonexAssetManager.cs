using System;
using System.Collections.Generic;
using System.Xml.Linq;
using Bravonex.Asset;
using Bravonex.Class;
using UnityEngine;

namespace Bravonex.Lib.Asset
{
	/// <summary>
	/// Images by key, from an index that maps each key to the path of its image.
	/// </summary>
	public class BravonexAssetManager
	{
		readonly string root;
		readonly ImageTable images;

		BravonexAssetManager(string root, ImageTable images)
		{
			this.root = root;
			this.images = images;
		}

		/// <summary>
		/// Loads the index, then hands the manager to onReady.
		/// </summary>
		public static void New(string root, string indexPath, Action<BravonexAssetManager> onReady)
		{
			CreateText.New(root, indexPath).Load(text =>
			{
				var table = new ImageTable();
				table.Parse(XElement.Parse(text));
				onReady(new BravonexAssetManager(root, table));
			});
		}

		public SpriteAsset GetImage(string key)
		{
			return new SpriteAsset(root, images.FindImage(key).Attribute("src").Value);
		}
	}

	public class SpriteAsset
	{
		readonly string root;
		readonly string path;

		public SpriteAsset(string root, string path)
		{
			this.root = root;
			this.path = path;
		}

		/// <summary>
		/// Starts loading the image; the instance tells when it is there.
		/// </summary>
		public AssetInstance<Sprite> Create()
		{
			var instance = new AssetInstance<Sprite>();
			CreateTexture.New(root, path).Load(texture =>
				instance.SetLoaded(Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f))));
			return instance;
		}
	}

	public class AssetInstance<T>
	{
		T value;
		bool loaded;
		readonly List<Action<T>> callbacks = new List<Action<T>>();

		/// <summary>
		/// Called once the asset is loaded, or at once when it already is.
		/// </summary>
		public void AddLoadCallback(Action<T> callback)
		{
			if (loaded) callback(value);
			else callbacks.Add(callback);
		}

		internal void SetLoaded(T value)
		{
			this.value = value;
			loaded = true;
			foreach (var callback in callbacks) callback(value);
			callbacks.Clear();
		}
	}
}

/*
 * Pairs a texture with a sprite whose rectangle matches the texture's size and whose pixel data
 * comes from one shared, lazily created 1x1 Dummy texture.
 */
using UnityEngine;

namespace Bravonex
{
	public class VariableSprite
	{
		Sprite sprite;
		Texture texture;
		
		static Texture2D dummy = null;
		public static Texture2D Dummy {
			get {
				if (dummy == null) {
					dummy = new Texture2D(1, 1, TextureFormat.ARGB32, false);
				}
				return dummy;
			}
		}

		public VariableSprite(Texture texture, Vector2 pivot)
		{
			this.texture = texture;
			var rect = new Rect(0, 0, texture.width, texture.height);
			sprite = Sprite.Create(Dummy, rect, pivot, Utility.PixelsToUnits, 0, SpriteMeshType.FullRect);
		}
		
		public Texture Texture {
			get {
				return texture;
			}
		}
		
		public Sprite Sprite {
			get {
				return sprite;
			}
		}
		
		/// <summary>
		/// Destroys this instance's texture and sprite. The shared Dummy texture is left alive for
		/// other instances.
		/// </summary>
		public void Release()
		{
			GameObject.Destroy(texture);
			GameObject.Destroy(sprite);
		}
	}
}

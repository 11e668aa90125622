using UnityEngine;

public static class RectTransformExtension
{
	/// <summary>
	/// The centre of the rect in its parent's space.
	/// </summary>
	public static Vector2 Center(this RectTransform rectTransform)
	{
		return rectTransform.anchoredPosition + rectTransform.rect.center;
	}
}

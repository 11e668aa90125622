using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows a CG of another aspect at its own size in a ScrollRect's content.
/// </summary>
public class ScrollableCGView : CGViewBase
{
	public override void SetImage(Sprite sprite)
	{
		var content = GetComponent<ScrollRect>().content;
		content.GetComponent<Image>().sprite = sprite;
		content.sizeDelta = sprite.rect.size;
	}
}

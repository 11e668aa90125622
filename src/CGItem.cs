using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A thumb of the gallery; locked until Unlock gives it its image.
/// </summary>
public class CGItem : MonoBehaviour
{
	[SerializeField]
	Image thumbnail;
	[SerializeField]
	Text count;

	public void Unlock(Sprite sprite, int unlocked, int total)
	{
		thumbnail.sprite = sprite;
		count.text = unlocked + "/" + total;
	}
}

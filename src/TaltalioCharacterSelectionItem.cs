/*
 * Exposes the name text, image and the Button on this object.
 */
using UnityEngine;
using UnityEngine.UI;

public class TaltalioCharacterSelectionItem : MonoBehaviour
{
	public Text nameText;
	public Image charaImage;

	public Button button
	{
		get
		{
			return GetComponent<Button>();
		}
	}
}

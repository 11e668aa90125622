using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Tells how many jewels the daily bonus gave.
/// </summary>
public class JewelGainDialog : MonoBehaviour
{
	[SerializeField]
	Text jewelText;

	public void SetJewel(int jewel)
	{
		jewelText.text = jewel.ToString();
	}
}

/*
 * Once at start, sets the assigned Text to a jewel-gain label chosen by the current language code.
 */
using UnityEngine;
using UnityEngine.UI;

public class JewelGetText : MonoBehaviour {

	public Text jewelGetText;

	// Use this for initialization
	void Start () {

		string aStr = GetLanguageString (LULocalization.GetLanguage ());

		Debug.Log(aStr);

		jewelGetText.text = aStr;

	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Matching is exact and case-sensitive. "ja", "zh-CN" and "zh-TW" have their own text, while
	/// "en", "ko", "fr" and anything else share the English label.
	/// </summary>
	private string GetLanguageString( string language){

		string str = "";

		switch (language) {
			
		case "en":
			str = "5 Jewel Get！";
			break;
		case "ja":
			str = "5 ジュエル ゲット！";
			break;
		case "ko":
			str = "5 Jewel Get！";
			break;
		case "zh-CN":
			str = "免费获得5宝石！";
			break;
		case "zh-TW":
			str = "免費獲得5寶石！";
			break;
		case "fr":
			str = "5 Jewel Get！";
			break;
		default:
			str = "5 Jewel Get！";
			break;
		}


		return str;

	}

}

/*
 * At start, shows a localized jewel label, a space, and the current life value from SaveManager.
 */
using UnityEngine;
using UnityEngine.UI;
using NovelData;


public class JewelHave : MonoBehaviour {

	public Text jewelHaveText;
	int jewelHaveNum;
	// Use this for initialization
	void Start () {
		string aStr = GetLanguageString (LULocalization.GetLanguage ());
		Debug.Log(aStr);

		int aJewelNumNow = NovelData.SaveManager.Instance.CurrentLife;

		// Clamps only the displayed number; the saved value is left unchanged. For example, a
		// CurrentLife of -3 shows as "Your JEWEL: 0" in English.
		if (aJewelNumNow <= 0) {
			aJewelNumNow = 0;
		}

		string aTotalText = aStr + " " + aJewelNumNow.ToString ();

		jewelHaveText.text = aTotalText;
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}



	private string GetLanguageString( string language){
		
		string str = "";
		
		switch (language) {
			
		case "en":
			str = "Your JEWEL:";
			break;
		case "ja":
			str = "ジュエル所持数:";
			break;
		case "ko":
			str = "Your JEWEL:";
			break;
		case "zh-CN":
			str = "宝石:";
			break;
		case "zh-TW":
			str = "寶石:";
			break;
		case "fr":
			str = "Your JEWEL:";
			break;
		default:
			str = "Your JEWEL:";
			break;
		}
		
		
		return str;
		
	}

}

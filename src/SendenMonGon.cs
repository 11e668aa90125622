/*
 * At start, sets the assigned Text to a store-download jewel notice for "en", "zh-CN" and "zh-TW".
 * Every other language code gets an empty string, which clears the label.
 */
using UnityEngine;
using UnityEngine.UI;

public class SendenMonGon : MonoBehaviour {
	// Use this for initialization
	public Text SendenTextLabel;

	void Start () {
		string aStr = GetLanguageString (LULocalization.GetLanguage ());
		Debug.Log(aStr);
		SendenTextLabel.text = aStr;

	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Language matching is exact and case-sensitive, so a code such as "EN" falls to the default
	/// empty text.
	/// </summary>
	private string GetLanguageString( string language){
		
		string str = "";
		
		switch (language) {
			
		case "en":
			str = "*You will receive your Jewels \n after accessing the store download page.";
			break;
		case "ja":
			str = string.Empty;
			break;
		case "ko":
			str = string.Empty;
			break;
		case "zh-CN":
			str = "※结束后，点击转移到下载平台再回到游戏就可得宝石哟！";
			break;
		case "zh-TW":
			str = "※結束後，點擊轉移到下載平台再回到遊戲就可得寶石喲！";
			break;
		case "fr":
			str = string.Empty;
			break;
		default:
			str = string.Empty;
			break;
		}
		
		
		return str;
		
	}
}

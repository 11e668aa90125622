/*
 * Once at start, fills the assigned Text with a load-delay notice chosen by the language code that
 * LULocalization.GetLanguage returns.
 */
using UnityEngine;
using UnityEngine.UI;

public class CAStartErrorText : MonoBehaviour {

	public Text errorText;

	// Use this for initialization
	void Start () {

		string aStr = GetLanguageString (LULocalization.GetLanguage ());

		Debug.Log(aStr);

		// errorText must be assigned in the Inspector, because Start writes to it without a check.
		errorText.text = aStr;

	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Picks the message by exact, case-sensitive match. "ja", "zh-CN" and "zh-TW" get their own
	/// text. "en", "ko", "fr" and any other code, null included, get English text that differs only
	/// in its line-break spacing. So "EN" or "zh-cn" fall through to default.
	/// </summary>
	private string GetLanguageString( string language){

		string str = "";

		switch (language) {

		case "en":
			str = "It may take a while to load the video. \n Please try again if the video does not load after a while.  \n Depending on your physical location, \n connection to the servers maybe affected. \nPlease try again at a different location.";
			break;
		case "ja":
			str = "動画再生まで少々時間が掛かります。\n また通信環境がよくない可能性もございますので、繰り返しお試しください。";
			break;
		case "ko":
			str = "It may take a while to load the video. \nPlease try again if the video does not load after a while.  \n Depending on your physical location, \n connection to the servers maybe affected. \nPlease try again at a different location.";
			break;
		case "zh-CN":
			str = "再次播放动画可能需要等待一点时间。还请多尝试一下。\n 也可能因为通信网络环境不好，还请更换地点再次尝试。";
			break;
		case "zh-TW":
			str = "再次播放動畫可能需要等待一點時間。還請多嘗試一下。\n 也可能因爲通信網絡環境不好，還請更換地點再次嘗試。";
			break;
		case "fr":
			str = "It may take a while to load the video. \nPlease try again if the video does not load after a while.  \n Depending on your physical location, \nconnection to the servers maybe affected. \nPlease try again at a different location.";
			break;
		default:
			str = "It may take a while to load the video. \nPlease try again if the video does not load after a while.  \n Depending on your physical location, \nconnection to the servers maybe affected. \nPlease try again at a different location.";
			break;
		}


		return str;

	}
}

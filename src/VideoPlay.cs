using System.Collections;
using System.Collections.Generic;
using LitJson;
using UnityEngine;

/// <summary>
/// Plays a rewarded video using the trigger info from the title scene. A completed video grants
/// five jewels; playback or endcard failures go back to DataManager with code 2.
/// </summary>
public class VideoPlay : MonoBehaviour {

	// Foreground Resources for debugging.
	private Texture buttonTexture;
	private GUIStyle labelStyle;

	/// <summary>
	/// Static, so the value outlives this object and scene loads; only a successful video resets
	/// it.
	/// </summary>
	private static bool isDownloadDone = false;

	private string imageUrl = string.Empty;
	private string triggerKey = string.Empty;
	private string creativeId = string.Empty;
	private string resultText = string.Empty;
	private string endcardText = string.Empty;

	// Use this for initialization
	void Start () {
		// Get an object by the information acquired from Trigger.
		Dictionary<string, string> triggerInfo = (Dictionary<string, string>)TriggerInfo.getInstance().Param;
		// Assumes Param holds a Dictionary<string, string>; any other type makes this cast throw.
		imageUrl = APUnityPlugin.getTriggerUrl (triggerInfo);
		triggerKey = APUnityPlugin.getTriggerKey (triggerInfo);
		creativeId = APUnityPlugin.getCreativeId (triggerInfo);

		// Destroy the object created in the title scene.
		GameObject obj = GameObject.Find("TriggerObject");
		Destroy(obj);

		// Acquire a trigger image from the server.
		StartCoroutine ("ImageLoad");

		// Let the screen rotate freely while the video plays.
		Screen.orientation = ScreenOrientation.AutoRotation;

		// Create an object storing a setting required for movie playback.
		APUnityPluginSetting setting = new APUnityPluginSetting ();
		string registeredUserId = APUnityPlugin.CreateRegisteredUserId(15);

		setting.setParam(APUnityPluginSetting.iOSVideoAdTriggerKey, triggerKey); 
		setting.setParam(APUnityPluginSetting.iOSVideoAdCreativeId, creativeId);
		setting.setParam(APUnityPluginSetting.iOSVideoAdUserId, registeredUserId); 
		setting.setParam(APUnityPluginSetting.iOSVideoAdSecretKey, string.Empty); 
		setting.setParam(APUnityPluginSetting.AndroidVideoAdTriggerKey, triggerKey); 
		setting.setParam(APUnityPluginSetting.AndroidVideoAdCreativeId, creativeId);
		setting.setParam(APUnityPluginSetting.AndroidVideoAdUserId, registeredUserId); 
		setting.setParam(APUnityPluginSetting.AndroidVideoAdSecretKey, "YOUR_ANDROID_VIDEO_AD_SECRET_KEY"); 

		// / Set the name of the object which may be stored as an endcard response to UnityEngine.
		// / If this setting is not set, the response to UnityEngine is acquired when closing the endcard.
		setting.setParam(APUnityPluginSetting.callbackOnTriggerClickObject, this.name); 
		// / Set whether or not to receive the endcard event as a message.
		setting.setParam(APUnityPluginSetting.isReceiveEndcardEventNotification, true); 

		// / Play a movie.
		APUnityPlugin.OnTriggerClick (
			setting,
			VideoAdPlaySuccess,
			VideoAdPlayFailure,
			VideoAdEndcardClose,
			VideoAdEndcardFailure);
	}

	// Update is called once per frame
	void Update () {

	}

	// Acquire a trigger image from the server.
	IEnumerator ImageLoad() {

		WWW www = new WWW(imageUrl);
		yield return www;

		// On a download error the texture stays unset and the flag stays false.
		if(string.IsNullOrEmpty(www.error)) {
			buttonTexture = www.texture;
			isDownloadDone = true;
		}
	}

	// Closing the video successfully.
	void VideoAdPlaySuccess (string responseText) {
        // The five jewels are granted before the response text is touched, so the reward does not
        // depend on its contents.
        NovelData.SaveManager.Instance.GainLife(5);

		Debug.Log ("VideoAdPlaySuccess My" + responseText);

		Dictionary<string, string> responseInfo = APUnityPlugin.parseObjectToDictionary(responseText);

		isDownloadDone = false;

	}

	// Closing the video halfway.
	void VideoAdPlayFailure (string error) {
		Debug.Log ("Fail VideoAdPlayFailure On Unity. msg => " + error);
		GameObject DataManager = GameObject.Find("DataManager");
		// Code 2 reports an error to the ad manager, while OnMovieButton sends 1 to start.
		// GameObject.Find returns null if no active DataManager exists, and this line would then
		// throw.
		DataManager.SendMessage("MoveCAStartORError", 2);
	}

	// Touching an endcard end button.
	void VideoAdEndcardClose () {

		endcardText = "エンドカードを閉じました。";

		// Closing the endcard is what leaves for the result scene.
		Application.LoadLevel("CAResultScene");
	}

	// Appearing of endcard failed.
	void VideoAdEndcardFailure (string error) {

		Debug.Log ("Endcard close is failure." + error);
		GameObject DataManager = GameObject.Find("DataManager");
		DataManager.SendMessage("MoveCAStartORError", 2);
	}
}

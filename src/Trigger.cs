/*
 * Requests a video ad trigger when the scene starts. On success, it parses the response into a
 * dictionary and loads VideoScene with it. On failure, DataManager.addFalseCount decides between
 * handing off to MoveCAStartORError with 2 and retrying after three seconds.
 */
using UnityEngine;
using System.Collections.Generic;

public class Trigger : MonoBehaviour {

	/// <summary>
	/// Static and reset in Start, so each scene load begins without a previous response.
	/// </summary>
	static object loadTriggerResponse = null;


	// Use this for initialization
	void Start () {
		
		loadTriggerResponse = null;
		
		Debug.Log ("Trigger display button!!!");
		
		APUnityPluginSetting setting = new APUnityPluginSetting();
		
		setting.setParam(APUnityPluginSetting.iOSVideoAdTriggerKey, "YOUR_IOS_TRIGGER_KEY");
		setting.setParam(APUnityPluginSetting.AndroidVideoAdTriggerKey, "YOUR_ANDROID_TRIGGER_KEY");
		// Passes this GameObject's name as the callback target for LoadTrigger.
		setting.setParam(APUnityPluginSetting.callbackLoadTriggerObject, name);
		
		APUnityPlugin.LoadTrigger(setting, LoadTriggerSuccess, LoadTriggerFailure);
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}


	void LoadTriggerSuccess(string responseText){
		
		Debug.Log("LoadTriggerSuccess My"+responseText);

		// The parsed dictionary, not the raw text, is what reaches VideoScene through TriggerInfo.
		Dictionary<string, string> responseMap = APUnityPlugin.parseObjectToDictionary(responseText);
		
		loadTriggerResponse = responseMap;
		
		TriggerInfo.LoadLevelWithObject("VideoScene", loadTriggerResponse);
		
		
	}

	void LoadTriggerFailure(string error){
		
		Debug.Log("Fail LoadTriggerCallback On Unity. msg => "+error);
		
		GameObject aDataManager = GameObject.Find ("DataManager");

		// A true result from addFalseCount stops retrying. A false result schedules tryLoadTrigger
		// through Invoke by its string name, so renaming that method silently breaks the retry.
		if (aDataManager.GetComponent <DataManager> ().addFalseCount ()) {
			aDataManager.SendMessage("MoveCAStartORError", 2);
		} else {
			Invoke ("tryLoadTrigger", 3.0f);
		}
	}

	/// <summary>
	/// The retry uses a different Android key from Start. A failure comes back to LoadTriggerFailure, so
	/// retries repeat until addFalseCount returns true.
	/// </summary>
	void tryLoadTrigger(){
		APUnityPluginSetting setting = new APUnityPluginSetting();
		
		setting.setParam(APUnityPluginSetting.iOSVideoAdTriggerKey, "YOUR_IOS_TRIGGER_KEY");
		setting.setParam(APUnityPluginSetting.AndroidVideoAdTriggerKey, "YOUR_ANDROID_RETRY_TRIGGER_KEY");
		setting.setParam(APUnityPluginSetting.callbackLoadTriggerObject, name);
		
		APUnityPlugin.LoadTrigger(setting, LoadTriggerSuccess, LoadTriggerFailure);
	}
}

/*
 * Initializes the video ad plugin when the scene starts, and after a successful init asks it to
 * prepare an ad. If both steps succeed, it loads TriggerDownLoadScene. A failure at either step
 * stores the message and has DataManager run MoveCAStartORError with 2.
 */
using UnityEngine;

public class CAStartScene : MonoBehaviour {
	GUIStyle labelStyle;

	/// <summary>
	/// Static, so every instance shares the name set in Start, and InitVideoAdSuccess reads it
	/// again for the prepare call.
	/// </summary>
	static string objectName = null;
	string errorMsg = string.Empty;


	// Use this for initialization
	void Start () {
		objectName = this.name;

		Debug.Log("<color=red>1." + name + "</color>");

		APUnityPluginSetting setting = new APUnityPluginSetting ();
		setting.setParam (APUnityPluginSetting.iOSVideoAdAppkey, "");
		setting.setParam (APUnityPluginSetting.AndroidVideoAdAppKey, "YOUR_ANDROID_VIDEO_AD_APP_KEY");
		
		
		// Passes this object's name as the callback target for the init request.
		setting.setParam (APUnityPluginSetting.callbackInitVideoAdObject, objectName);

		APUnityPlugin.InitVideoAdd (setting, InitVideoAdSuccess, InitVideoAdFailure);


		labelStyle = new GUIStyle();
		labelStyle.fontSize = 30;
	
	}



	// Update is called once per frame
	void Update () {
	
	}


	void InitVideoAdSuccess(){
		
		Debug.Log("Success InitvideoAdCallback On Unity");
		
		APUnityPluginSetting setting = new APUnityPluginSetting();
		setting.setParam(APUnityPluginSetting.callbackPrepareAdDelegateObject, objectName);
		// Preparation starts only after init succeeds, because this call is chained from the init
		// success callback.
		APUnityPlugin.PrepareAdDelegate(setting, PrepareAdSuccess, PrepareAdFailure);
	}
	
	void InitVideoAdFailure(string error){

		errorMsg = error;
		Debug.Log("Fail InitVideoAdCallback On Unity. msg => "+error);
		
		GameObject aDataManager = GameObject.Find ("DataManager");

		aDataManager.SendMessage ("MoveCAStartORError", 2);		
	}

	private void PrepareAdSuccess(){
		Debug.Log("Success PrepareAdCallback On Unity");
		Application.LoadLevel( "TriggerDownLoadScene");
	}
	
	private void PrepareAdFailure(string error){

		errorMsg = error;

		Debug.Log("Fail prepareAdFailure On Unity. msg => "+error);


		GameObject aDataManager = GameObject.Find ("DataManager");

		aDataManager.SendMessage ("MoveCAStartORError", 2);

	}
}

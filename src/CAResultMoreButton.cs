/*
 * Asks the ad plugin to prepare an ad, naming this object as the callback receiver. Success loads
 * CAFastScene; failure logs the message and has the DataManager object run MoveCAStartORError with
 * 2.
 */
using UnityEngine;

public class CAResultMoreButton : MonoBehaviour {
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	static string objectName = null;

	public void MoveMore(){
		objectName = this.name;
		APUnityPluginSetting setting = new APUnityPluginSetting();
		setting.setParam(APUnityPluginSetting.callbackPrepareAdDelegateObject, objectName);
		APUnityPlugin.PrepareAdDelegate(setting, PrepareAdSuccess, PrepareAdFailure);
	}


	private void PrepareAdSuccess(){
		Debug.Log("Success PrepareAdCallback On Unity");
		Application.LoadLevel("CAFastScene");
	}

	private void PrepareAdFailure(string error){
		Debug.Log("Fail prepareAdFailure On Unity. msg => "+error);

		GameObject aDataManager = GameObject.Find ("DataManager");

		aDataManager.SendMessage ("MoveCAStartORError", 2);
	}
}

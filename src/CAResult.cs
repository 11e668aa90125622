using UnityEngine;

public class CAResult : MonoBehaviour {

	GUIStyle labelStyle;
	string resultText = string.Empty;

	// Use this for initialization
	void Start () {


	}
	
	// Update is called once per frame
	void Update () {

	}


	/// <summary>
	/// A fresh 30pt style is built on every GUI pass, and resultText is drawn at a fixed 400x120
	/// rect.
	/// </summary>
	void OnGUI(){

		labelStyle = new GUIStyle();
		labelStyle.fontSize = 30;

		GUI.Label( new Rect(100, 350, 400, 120), resultText, labelStyle);
	}

}

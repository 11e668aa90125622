using UnityEngine;

public class CAStartMoreButton : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	/// <summary>
	/// Loads the scene by name; it must be listed in the build settings.
	/// </summary>
	public void MoveMore(){
		Application.LoadLevel ("CAFastScene");
	}
}

/*
 * On start, reads the comment-enable flag from ConfigCenter, logs it, and shows or hides the scene
 * object named CommentButton to match. That object is looked up by name each time
 * CommentBtnSetActive runs.
 */
using UnityEngine;

public class CommentBtnController : MonoBehaviour {

	// Use this for initialization
	void Start () {

		Debug.Log("ComEnabe?:"+NovelData.ConfigCenter.Instance.GetBoolField (NovelData.ConfigCenter.CommentEnable));
		if(NovelData.ConfigCenter.Instance.GetBoolField (NovelData.ConfigCenter.CommentEnable)){
			CommentBtnSetActive(true);
		}else{
			CommentBtnSetActive(false);
		}
	
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void CommentBtnSetActive(bool isActive){
		if(isActive){
			GameObject.Find("CommentButton").SetActive (true);
		}else{
			GameObject.Find("CommentButton").SetActive (false);
		}
	}
}

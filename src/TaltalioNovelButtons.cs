/*
 * Controls the in-novel menu button and side menu: opening autosaves, disables the menu button,
 * plays the tag 0 tweens and sets a one-time press override so the next novel press closes the
 * menu; CloseMenu undoes this with the tag 1 tweens. The buttons also hide whenever the message
 * window hides.
 */
using UnityEngine;
using UnityEngine.UI;
using ralviRen;

using NovelUI;
public class TaltalioNovelButtons : MonoBehaviour
{
	[SerializeField]
	private GameObject menuButton;

	[SerializeField]
	private GameObject sideMenu;

	[SerializeField]
	private AudioClip onMenuClose;

	[SerializeField]
	private NovelUI.BaseNovelController novelController;

	void Start()
	{
		NovelProceedingGatekeeper.Instance.OnMessageWindowHide += ( hiding ) =>
		{
			Debug.Log( hiding );

			GetComponent<CanvasGroup>().alpha = hiding ? 0 : 1;
		};
	}

	public void OnMenuButton()
	{
		if( novelController.Novel != null )
		{
			NovelData.SaveManager.Instance.AutoSave( novelController.Novel.Save() );
		}

		menuButton.GetComponent<Button>().interactable = false;
		sideMenu.GetTweenWithTag(0).enabled = true;
		gameObject.GetTweenWithTag(0).enabled = true;

		NovelProceedingGatekeeper.Instance.OnceOnPressOverride = () =>
		{
			CloseMenu( true );
		};
	}

	public void CloseMenu( bool fadeInButtons )
	{
		NovelProceedingGatekeeper.Instance.RemoveOncePress();

		NovelSoundEffect.Instance.Play( onMenuClose );
		menuButton.GetComponent<Button>().interactable = true;
		sideMenu.GetTweenWithTag(1).enabled = true;
		
		// Passing false leaves this object's own buttons without their tag 1 tween.
		if( fadeInButtons )
		{
			gameObject.GetTweenWithTag(1).enabled = true;
		}
	}
}

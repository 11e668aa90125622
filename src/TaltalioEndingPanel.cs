/*
 * Handles the ending screen buttons; each fades the screen to black, skippable by click, then
 * loads a scene: Novel to restart, Title, or Novel again with slot -2 marked for loading through
 * BaseNovelController's static Load and SaveSlot.
 */
using UnityEngine;
using ralviRen;

using NovelUI;

public class TaltalioEndingPanel : MonoBehaviour
{
	public void OnBeginningButton()
	{
		ralviRenScreenFading.Create( ralviRenRoot.Root ).SkipOnClick().ScreenColor( Color.black ).OnFadingFinish( () =>
		{
			Application.LoadLevel( "Novel" );
		} ).FadeOut( 5f );
	}

	public void OnCharaSeleButton()
	{
		BaseNovelController.Load = true;
		BaseNovelController.SaveSlot = -2;

		ralviRenScreenFading.Create( ralviRenRoot.Root ).SkipOnClick().ScreenColor( Color.black ).OnFadingFinish( () =>
		{
			Application.LoadLevel( "Novel" );
		} ).FadeOut( 5f );
	}

	public void OnTitleButton()
	{
		ralviRenScreenFading.Create( ralviRenRoot.Root ).SkipOnClick().ScreenColor( Color.black ).OnFadingFinish( () =>
		{
			Application.LoadLevel( "Title" );
		} ).FadeOut( 5f );
	}
}

/*
 * Leaves the Album scene for Title, or, if the album was opened from the novel, reloads Novel from
 * the auto-save slot.
 */
using UnityEngine;

public static class ExitFromAlbum
{
	private static bool toTitle= true;
		
	public static void MoveFromNovelToAlbum()
	{
		toTitle = false;
		Application.LoadLevel("Album");
	}

	public static void LeaveAlbum()
	{
		if(toTitle)
		{
			Application.LoadLevel("Title");
		} else{
		    NovelUI.BaseNovelController.Load = true;
		    NovelUI.BaseNovelController.SaveSlot = NovelData.SaveManager.AutoSaveLoadNumber;
		    Application.LoadLevel("Novel");
			// Reset so the next album exit defaults to Title.
			toTitle = true;
		}
	}
}

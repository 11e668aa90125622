/*
 * Routes scenario events and choices to the Taltalio panels and keeps the chosen character route
 * in each save. Start waits until the novel exists, then maps event kinds to panels and sends each
 * choice either to the ordinary selection panel or, once after a select_character event, to the
 * character selection. The route index is written and read alongside SaveManager's individual
 * saves, with handlers added in Awake and removed in OnDestroy.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;

using UnityEngine;
using UnityEngine.UI;
using ralviRen;

using NovelData;

using Bravonex;
using Bravonex.Scenario;


public class TaltalioSelectionExtension : MonoBehaviour
{
	/// <summary>
	/// CommonRoute (-1) is the route index before any character is chosen; character selection
	/// replaces it with the option position.
	/// </summary>
	public static readonly int CommonRoute = -1;
	public int currentSelectingCharacterIndex = CommonRoute;


	[SerializeField]
	GameObject selectionPanelPrefab;

	[SerializeField]
	GameObject characterSelectionPrefab;

	[SerializeField]
	GameObject chapterStartPanelPrefab;

	[SerializeField]
	GameObject chapterEndPanelPrefab;

	[SerializeField]
	GameObject terminalPanelPrefab;


	void Awake()
	{
		SaveManager.Instance.OnIndividualLoad += OnLoad;
		SaveManager.Instance.OnIndividualSave += OnSave;
	} 

	void OnLoad( string loadFileName )
	{
		// Saves without a route entry fall back to the scenario id: one containing cain gives 0,
		// yuie 1, tomoyuki 2; anything else keeps the current value.
		if( ES2.Exists( loadFileName + "&tag=route" ) )
		{
			currentSelectingCharacterIndex = ES2.Load<int>( loadFileName + "&tag=route" );
			Debug.Log( currentSelectingCharacterIndex );
		}
		else
		{
			if( MultiLanguageNovelController.Instance.Novel.ScenarioId.Contains( "cain" ) )
			{
				currentSelectingCharacterIndex = 0;
			}
			else if( MultiLanguageNovelController.Instance.Novel.ScenarioId.Contains( "yuie" ) )
			{
				currentSelectingCharacterIndex = 1;
			}
			else if( MultiLanguageNovelController.Instance.Novel.ScenarioId.Contains( "tomoyuki" ) )
			{
				currentSelectingCharacterIndex = 2;
			}
		}

		Debug.Log( currentSelectingCharacterIndex );
	}

	void OnSave( string saveFileName )
	{
		ES2.Save( currentSelectingCharacterIndex, saveFileName + "&tag=route" );
	}

	void OnDestroy()
	{
		SaveManager.Instance.OnIndividualLoad -= OnLoad;
		SaveManager.Instance.OnIndividualSave -= OnSave;
	}

	IEnumerator Start()
	{
		// Novel is polled each frame because the handlers below need a live NovelManager to attach
		// to.
		while( MultiLanguageNovelController.Instance.Novel == null )
		{
			yield return null;
		}

		NovelManager novel = MultiLanguageNovelController.Instance.Novel;
		
		novel.OnEventCall += ( dict ) =>
		{
			if( dict.ContainsKey( "kind" ) )
			{
				switch( dict[ "kind" ] )
				{
				case "select_character":
					showCharacterSelectionAtNextSelectionEvent = true;
					break;
				// The novel stays paused while the chapter start panel shows; its callback resumes
				// play and autosaves.
				case "start":{
					MultiLanguageNovelController.Instance.Novel.Pause();
					GameObject go = ralviRenTools.AddChild( ralviRenRoot.Root, chapterStartPanelPrefab );
					go.GetComponent<TaltalioChapterStartPanel>().Set( dict["chapter"], dict["number"], () =>
					{
						MultiLanguageNovelController.Instance.Novel.Play();
						SaveManager.Instance.AutoSave( MultiLanguageNovelController.Instance.Novel.Save( 1 ) );
					} );
				}
					break;
				// dict["chapter"] becomes the end panel's translation key and dict["number"] fills
				// its #1 placeholder.
				case "end":{
					MultiLanguageNovelController.Instance.Novel.Pause();
					GameObject go = ralviRenTools.AddChild( ralviRenRoot.Root, chapterEndPanelPrefab );
					go.GetComponent<TaltalioChapterEndPanel>().Set( dict["chapter"], dict["number"], () =>
				    {
						MultiLanguageNovelController.Instance.Novel.Play();
					} );
				}
					break;
				// Nothing here resumes the novel after the terminal panel.
				case "terminal":
					MultiLanguageNovelController.Instance.Novel.Pause();
					ralviRenTools.AddChild( ralviRenRoot.Root, terminalPanelPrefab );
					break;
				}
			}
		};

		novel.OnSelectStart += ( options ) =>
		{
			if( showCharacterSelectionAtNextSelectionEvent )
			{
				OnCharacterSelection( options );
			}
			else
			{
				OnOrdinarySelection( options );
			}
		};
	}

	void OnOrdinarySelection( IEnumerable<Option> options )
	{
		GameObject selection = ralviRenTools.AddChild( ralviRenRoot.Root, selectionPanelPrefab );

		TaltalioSelectionPanel panel = selection.GetComponent<TaltalioSelectionPanel>();
		panel.SetOptions( options );
	}

	bool showCharacterSelectionAtNextSelectionEvent = false;

	void OnCharacterSelection( IEnumerable<Option> options )
	{
		GameObject selection = ralviRenTools.AddChild( ralviRenRoot.Root, characterSelectionPrefab );

		TaltalioCharacterSelection characterSelection = selection.GetComponent<TaltalioCharacterSelection>();
		characterSelection.SetOptions( options, ( index ) =>
		{
			currentSelectingCharacterIndex = index;
		} );

		// Clearing the flag means only the first selection after a select_character event shows
		// characters.
		showCharacterSelectionAtNextSelectionEvent = false;
	}
}

/*
 * Polls the save data once per second for as long as the object lives and switches between a point
 * display and a passport display. A gold pass shows when passport100 is owned; a silver pass shows
 * on a common route when any non-consumable item is owned, or when the item for the current
 * character is owned.
 */
using System;
using System.Collections;

using UnityEngine;
using UnityEngine.UI;

using ralviRen;

using NovelData;

public class TaltalioPassportImage : MonoBehaviour
{
	[SerializeField]
	private CanvasGroup pointCanvasGroup;

	[SerializeField]
	private CanvasGroup passportCanvasGroup;

	[SerializeField]
	private Image goldPass;
	[SerializeField]
	private Image silverPass;
	
	IEnumerator Start()
	{
		while( true )
		{
			yield return new WaitForSeconds( 1 );
			
			if( SaveManager.Instance.nonConsumableItems.Contains( "passport100" ) )
			{ 
				pointCanvasGroup.alpha = 0;
				passportCanvasGroup.alpha = 1;
				
				goldPass.color = Color.white;
				silverPass.color = Color.clear;
			}
			else
			{
				string scenarioId = MultiLanguageNovelController.Instance.ScenarioID;

				if( CharacterInformation.Instance.CheckRouteIsCommon( scenarioId ) && SaveManager.Instance.nonConsumableItems.Count > 0 )
				{
					pointCanvasGroup.alpha = 0;
					passportCanvasGroup.alpha = 1;
					
					goldPass.color = Color.clear;
					silverPass.color = Color.white;
				}
				else if( SaveManager.Instance.nonConsumableItems.Contains( "passport" + CharacterInformation.Instance.IndexOfCharacterWithIdentity( scenarioId ).ToString() ) )
				{
					pointCanvasGroup.alpha = 0;
					passportCanvasGroup.alpha = 1;
					
					goldPass.color = Color.clear;
					silverPass.color = Color.white;
				}
				else
				{
					pointCanvasGroup.alpha = 1;
					passportCanvasGroup.alpha = 0;
				}
			}
		}
	}	
}

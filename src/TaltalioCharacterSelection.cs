/*
 * Builds one character button per scenario option, pairing the option at position i with the i-th
 * character element of the character XML, so the XML needs at least as many characters as there
 * are options. Clicking a button opens a detail panel, and confirming there reports the chosen
 * index to the caller.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Xml.Linq;

using UnityEngine;
using UnityEngine.UI;

using ralviRen;

using Bravonex.Scenario;

public class TaltalioCharacterSelection : MonoBehaviour
{
	[SerializeField]
	private GameObject buttonParent;
	[SerializeField]
	private GameObject detailPanelPrefab;

	[SerializeField]
	private GameObject characterSelectionItemPrefab;

	[SerializeField]
	private TextAsset characterInfoXML;

	void Start ()
	{
		// Saves the current novel state into slot -2, the same slot number
		// TaltalioEndingPanel.OnCharaSeleButton sets before reloading the Novel scene.
		NovelData.SaveManager.Instance.NoInfoSave( MultiLanguageNovelController.Instance.Novel.Save(), -2 );
	}

	public void SetOptions( IEnumerable<Option> options, Action<int> onCharacterSelect )
	{
		List<XElement> characters = XDocument.Parse( characterInfoXML.text ).Descendants( "character" ).ToList();

		foreach ( var item in options.Select( ( v, i ) => new { v, i } ) ) 
		{
			Option option = item.v;
			int index = item.i;

			XElement character = characters[ index ];
			TaltalioCharacterSelectionItem characterItem = ralviRenTools.AddChild( buttonParent, characterSelectionItemPrefab ).GetComponent<TaltalioCharacterSelectionItem>();

			characterItem.nameText.text = character.Element( "name" ).LocalizedValue();
			Texture2D texture = Resources.Load<Texture2D>( character.Element( "images" ).Element( "selectpanel" ).Value );
			characterItem.charaImage.sprite = Sprite.Create( texture, new Rect( 0, 0, texture.width, texture.height ),  new Vector2(0.5f, 0.5f) );

			characterItem.button.onClick.AddListener( () =>
			{
				GameObject dialog = ralviRenTools.AddChild( gameObject, detailPanelPrefab );
				dialog.GetComponent<TaltalioCharacterSelectionDetail>().SetDetail( character, option, () =>
				{
					// index is captured per iteration, so each button reports its own position.
					onCharacterSelect( index );
				} );
			} );
		}
	}
}

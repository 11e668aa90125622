/*
 * Fills the character detail panel from one character XML element and, on select, reports the
 * choice, closes the parent dialog, and continues the scenario through the option only after the
 * close.
 */
using System.Xml.Linq;

using UnityEngine;
using UnityEngine.UI;

using Bravonex.Scenario;

using System;

public class TaltalioCharacterSelectionDetail : MonoBehaviour
{
	[SerializeField]
	private Text nameText;

	[SerializeField]
	private Text description;

	[SerializeField]
	private Image charaImage;

	[SerializeField]
	private Button selectButton;
	
	public void SetDetail( XElement element, Option option, Action onSelect )
	{
		nameText.text = element.Element( "name" ).LocalizedValue();
		description.text = element.Element( "description" ).LocalizedValue();

		Texture2D texture = Resources.Load<Texture2D>( element.Element( "images" ).Element( "selectdesc" ).Value );
		charaImage.sprite = Sprite.Create( texture, new Rect( 0, 0, texture.width, texture.height ),  new Vector2(0.5f, 0.5f) );
		
		selectButton.onClick.AddListener( () =>
		{
			// The selection callback runs before the close, so the caller learns the choice before
			// option.Call moves the story on.
			onSelect();
			// Assumes this detail panel was added as a child of the object carrying
			// TaltalioDialogBase.
			transform.parent.GetComponent<TaltalioDialogBase>().Close( () =>
			                                                       {
				option.Call();
			} );
		} );
	}
}

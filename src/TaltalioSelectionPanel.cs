/*
 * Shows an ordinary choice list: each option becomes a button that closes the dialog and then
 * calls the option, with touches blocked for the first second the panel exists.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;
using UnityEngine.UI;
using ralviRen;

using Bravonex;
using Bravonex.Scenario;

public class TaltalioSelectionPanel : MonoBehaviour
{
	[SerializeField]
	private GameObject selectionParent;

	[SerializeField]
	private GameObject selectionItemPrefab;

	private IEnumerable<Option> options;

	IEnumerator Start()
	{
		GameObject block = ralviRenTouchBlockScreen.Block();

		yield return new WaitForSeconds(1);

		Destroy( block );
	}

	public void SetOptions( IEnumerable<Option> options )
	{
		this.options = options;

		foreach ( var option in options ) 
		{
			GameObject item = ralviRenTools.AddChild( selectionParent, selectionItemPrefab );
			item.GetComponentInChildren<Text>().text = option.Text;

			item.GetComponent<Button>().onClick.AddListener( () =>
			{
				GetComponent<TaltalioDialogBase>().Close( option.Call );
			});
		}

		// With fewer than five options the top padding centres the buttons, taking each as 99
		// units tall: a 700-high view, spacing 10 and three options gives floor((700 - 109*3 -
		// 10)/2) = 181.
		if( options.Count() < 5 )
		{
			float height = GetComponentInChildren<ScrollRect>().GetComponent<RectTransform>().rect.height;
			float buttonHeight = 99;

			VerticalLayoutGroup group = selectionParent.GetComponent<VerticalLayoutGroup>();

			RectOffset offset = group.padding;
			offset.top = Mathf.FloorToInt( ( height - ( buttonHeight + group.spacing ) * options.Count() - group.spacing ) / 2 );
			group.padding = offset;
		}
	}
}

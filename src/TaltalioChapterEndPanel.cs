/*
 * Shows the end-of-chapter dialog: Set looks up a localized heading in the chapter XML parsed on
 * Awake, puts the description into its #1 placeholder, fills the reading progress, and wires the
 * next button to close the dialog before running the caller's callback.
 */
using System;
using System.Xml.Linq;
using System.Linq;
using System.Text.RegularExpressions;

using UnityEngine;
using UnityEngine.UI;
using ralviRen;

using NovelData;

public class TaltalioChapterEndPanel : MonoBehaviour
{
	[SerializeField]
	private Text title;

	[SerializeField]
	private Text description;

	[SerializeField]
	private Text progressText;

	[SerializeField]
	private Slider progressSlider;

	[SerializeField]
	private Button nextButton;

	[SerializeField]
	private TextAsset chapterXML;

	private XDocument chapterDoc;

	void Awake()
	{
		chapterDoc = XDocument.Parse( chapterXML.text );
	}

	public void Set( string title, string description, Action onNextButton )
	{
		string value = chapterDoc.Descendants("translation")
			.First( item => item.Attribute("key").Value == title ).LocalizedValue();

		value = value.Replace("#1",description).Trim();

		this.title.text = Regex.Replace(
			value,
			@"\n\s+","\n");

		// Multiplying by 100 before the integer division keeps whole percent steps: 250 read with
		// a wordCount of 1000 gives 25, and the slider gets 0.25.
		int readingPer = 100 * SaveManager.Instance.ReadCount() / int.Parse( MultiLanguageNovelController.Instance.Novel.Meta["wordCount"] );
		progressText.text = readingPer.ToString();
		progressSlider.value = readingPer / 100f;

		nextButton.onClick.AddListener(() =>
		{
			GetComponent<TaltalioDialogBase>().Close( onNextButton );
		});
	}
}

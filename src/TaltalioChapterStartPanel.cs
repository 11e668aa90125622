/*
 * Drives a chapter-start dialog: it shows a localized chapter heading and decides whether the
 * player may go on to the next chapter, either free by owned passes or by spending jewels. When
 * jewels run short, it opens a roulette if the daily bonus is ready, or else an error dialog.
 * Other buttons confirm a return to the title, reload for a character change, autosave and open
 * the album, or ask a scene object to start a video. Awake must parse the localization XML before
 * Set is called.
 */
using System.Text.RegularExpressions;
using System.Xml.Linq;
using UnityEngine;
using System.Linq;
using UnityEngine.UI;
using LitJson;
using ralviRen;
using NovelUI;

public class TaltalioChapterStartPanel : MonoBehaviour
{
	[SerializeField] private Text title;
	[SerializeField] private Text description;
	[SerializeField] private Button button;
	[SerializeField] private Button characterChangeButton;
	[SerializeField] private Button MovieButton;
	[SerializeField] private GameObject roulettePrefab;

	[SerializeField]
	private TextAsset chapterLocalize;

	private XDocument chapterDoc;

	void Awake(){
		chapterDoc = XDocument.Parse(chapterLocalize.text);
	}

	void Start(){
		// The character-change button is removed on common routes, so it is offered only on routes
		// that CheckRouteIsCommon rejects.
		if (CharacterInformation.Instance.CheckRouteIsCommon (MultiLanguageNovelController.Instance.ScenarioID)) {
			Destroy (characterChangeButton.gameObject);
		}
	}

	public void Set(string title, string description, System.Action onNextButton)
	{
		// First throws if no translation element has a key attribute equal to the title argument.
		var translation = chapterDoc.Descendants("translation")
		              .First (item => item.Attribute ("key").Value == title);
		string txt = translation.LocalizedValue();
		txt = txt.Replace("#1",description).Trim();
		// Collapses a newline plus any following whitespace, including further newlines, into one
		// newline. For example, "A\n   \n  B" becomes "A\nB".
		this.title.text = Regex.Replace(txt, @"\n\s+", "\n");
		button.onClick.AddListener(() =>
		{
			if(IsNextScenarioFree(MultiLanguageNovelController.Instance.ScenarioID))
			{
				GetComponent<TaltalioDialogBase>().Close(onNextButton);
				// Disabling the button after Close keeps a second tap from charging or closing
				// again.
				button.enabled = false;
			}
			else if(NovelData.SaveManager.Instance.CurrentLife >= TaltalioConstants.Instance.RequiredJewelToNextChapter)
			{
				NovelData.SaveManager.Instance.ConsumptLife(TaltalioConstants.Instance.RequiredJewelToNextChapter);
				GetComponent<TaltalioDialogBase>().Close(onNextButton);
				button.enabled = false;
			}
			else
			{
				// A zero wait means the daily bonus is available, so the roulette is offered
				// instead of the shortage dialog.
				if (NovelData.SaveManager.Instance.TimeUntilNextDailyBonus == System.TimeSpan.Zero){
					ralviRenTools.AddChild(ralviRenRoot.Root, this.roulettePrefab);
				}else{
					ralviRenDialogBuilder builder = new ralviRenDialogBuilder()
						.SetTitle(LULocalization.Get("no_jewel"))
						.AddCancelButton("OK");
					if (NovelConstants.Instance.DebugMode) {
						builder.AddButton("debug (force continue)", ()=>{ GetComponent<TaltalioDialogBase>().Close(onNextButton); return true;});
					}
					builder.Build();
				}
			}
		});
	}

	private bool IsNextScenarioFree(string scenarioID)
	{
		// Owning "passport100" frees every scenario; otherwise a common route needs any
		// non-consumable item at all.
		if(NovelData.SaveManager.Instance.nonConsumableItems.Contains("passport100"))
		{
			return true;
		}
		else
		{
			if(CharacterInformation.Instance.CheckRouteIsCommon(scenarioID) && NovelData.SaveManager.Instance.nonConsumableItems.Count > 0)
			{
				return true;
			}
			// Builds the pass name from the character index, so index 3 checks "passport3".
			if(NovelData.SaveManager.Instance.nonConsumableItems.Contains("passport" + CharacterInformation.Instance.IndexOfCharacterWithIdentity(scenarioID)))
			{
				return true;
			}
			return false;
		}
	}

	public void OnTopButton()
	{
		new ralviRenDialogBuilder()
			.SetBody(LULocalization.Get("title_confirmation"))
				.AddButton(LULocalization.Get("OK"), () =>
					{
						ralviRenScreenFading.Create(ralviRenRoot.Root)
							.ScreenColor(Color.black)
							.SkipOnClick()
							.OnFadingFinish(() =>
								{
									Application.LoadLevel("Title");
								}
						)
							.FadeOut(2);
						return false;
					}
			)
				.AddCancelButton(LULocalization.Get("Cancel"))
				.SetHorizontalButtonStyle()
				.Build();
	}

	public void OnCharacterChangeButton()
	{
		new ralviRenDialogBuilder()
			.SetTitle(LULocalization.Get("character_change_title"))
				.SetBody(LULocalization.Get("character_change_body"))
				.SetHorizontalButtonStyle()
				.AddButton(LULocalization.Get("OK"), () =>
					{
						// These static flags are set before the Novel scene loads, so that scene
						// can read them.
						BaseNovelController.Load = true;
						BaseNovelController.SaveSlot = -2;
						ralviRenScreenFading.Create(ralviRenRoot.Root)
							.SkipOnClick()
							.ScreenColor(Color.black)
							.OnFadingFinish(() =>
								{
									Application.LoadLevel("Novel");
								}
						)
							.FadeOut(5);
						return true;
					}
			)
				.AddCancelButton(LULocalization.Get("Cancel"))
				.Build();
	}

	public void OnAlbumButton()
	{
		// Saves the current novel state first, so it is kept when the album scene replaces this
		// one.
		NovelData.SaveManager.Instance.AutoSave(MultiLanguageNovelController.Instance.Novel.Save());
		ralviRenScreenFading.Create(ralviRenRoot.Root)
			.ScreenColor(Color.white)
			.SkipOnClick()
			.OnFadingFinish(() =>
				{
					ExitFromAlbum.MoveFromNovelToAlbum();
				}
		)
			.FadeOut(1);
	}

	public void OnMovieButton()
	{
		//CA動画再生を離陸要請
		GameObject DataManager = GameObject.Find("DataManager");
		DataManager.SendMessage("SetScene", "Novel");
		// Argument 1 goes with the "Novel" scene; the video failure handlers send this same
		// message with 2.
		DataManager.SendMessage("MoveCAStartORError", 1);
	}
}

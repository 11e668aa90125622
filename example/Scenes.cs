// The scenes as Unity's editor would hold them, built in code: objects, components, serialized
// fields and the buttons' wired calls, for every level that the scripts load. Prefabs wait under
// an inactive "Prefabs" object.
using System;
using ralviRen;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Build is the entry point; the helpers below create objects under a parent and return the
/// component that the caller then stores in a script's field or wires to a call.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Adds the component types in the order given; a null parent leaves the object at the scene
    /// root, as with DataManager and Music.
    /// </summary>
    static GameObject Node(string name, GameObject parent, params Type[] components)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent.transform);
        foreach (var t in components) go.AddComponent(t);
        return go;
    }

    static Text Label(string name, GameObject parent, string text = "")
    {
        var label = Node(name, parent, typeof(Text)).GetComponent<Text>();
        label.text = text;
        return label;
    }

    /// <summary>
    /// Every button gets an Image, a Button and a child Text named "Label" that holds the button's
    /// name, which Program matches and prints; onClick is wired only when a target is given.
    /// </summary>
    static Button Click(string name, GameObject parent, UnityEngine.Object target = null, string method = null)
    {
        var button = Node(name, parent, typeof(Image), typeof(Button)).GetComponent<Button>();
        Label("Label", button.gameObject, name);
        if (target != null) UnityHost.Wire(button.onClick, target, method);
        return button;
    }

    /// <summary>
    /// Assigns a field by its name as the editor's serialized values would; it also reaches private
    /// serialized fields such as CGItem's thumbnail and count.
    /// </summary>
    static void Set(object target, string field, object value) => UnityHost.Set(target, field, value);

    /// <summary>A label whose script writes its text into the field named.</summary>
    static void Shows<T>(GameObject parent, string field) where T : Component
    {
        // The label is named after the script type, and the script sits on the label's own object,
        // so the field points at a Text on the same object.
        var label = Label(typeof(T).Name, parent);
        Set(label.gameObject.AddComponent<T>(), field, label);
    }

    /// <summary>A More button wired to the MoveMore of its own script.</summary>
    static void More<T>(GameObject parent) where T : Component
    {
        var more = Click("More", parent);
        // The script is added to the More button itself, so the wired call goes to the button's
        // own component.
        UnityHost.Wire(more.onClick, more.gameObject.AddComponent<T>(), "MoveMore");
    }

    /// <summary>
    /// Adds a TweenAlpha from one alpha to another with duration 0.3; the tag number tells apart
    /// the two tweens put on one object.
    /// </summary>
    static void Fade(GameObject go, int tag, float from, float to)
    {
        var tween = go.AddComponent<TweenAlpha>();
        Set(tween, "from", from);
        Set(tween, "to", to);
        Set(tween, "duration", 0.3f);
        tween.tag = tag;
        // Added disabled, so it does not play when the scene becomes active.
        tween.enabled = false;
    }

    /// <summary>Builds the scene of that level, as a level load in Unity does; false for other levels.</summary>
    public static bool Build(string level)
    {
        // The canvas stays inactive while it is built, so, as in Unity, the scripts' Awake and
        // OnEnable wait until every field below has been set; it is activated after the switch.
        var canvas = new GameObject(ralviRenRoot.RootName);
        canvas.SetActive(false);
        var prefabs = Node("Prefabs", canvas);
        // Prefabs stays inactive even after the canvas is activated, so the templates under it
        // neither run nor show; Program's GetComponentsInChildren calls skip inactive objects, so
        // templates are never printed.
        prefabs.SetActive(false);
        switch (level)
        {
            case "Title": Title(canvas, prefabs); break;
            case "Novel": Novel(canvas, prefabs); break;
            case "Album": Album(canvas, prefabs); break;
            // These levels get a single object carrying their script and nothing else.
            case "CAFastScene": Node("CAStartScene", canvas, typeof(CAStartScene)); break;
            case "TriggerDownLoadScene": Node("TriggerObject", canvas, typeof(Trigger)); break;
            case "VideoScene": Node("VideoPlay", canvas, typeof(VideoPlay)); break;
            case "CAResultScene":
                Node("CAResult", canvas, typeof(CAResult));
                Shows<JewelGetText>(canvas, "jewelGetText");
                Shows<JewelHave>(canvas, "jewelHaveText");
                Shows<SendenMonGon>(canvas, "SendenTextLabel");
                More<CAResultMoreButton>(canvas);
                break;
            case "CAStartErrorScene":
                Shows<CAStartErrorText>(canvas, "errorText");
                More<CAStartMoreButton>(canvas);
                break;
            // An unknown level destroys the canvas just made and returns false, so Program reports
            // it.
            default: UnityEngine.Object.Destroy(canvas); return false;
        }
        canvas.SetActive(true);
        return true;
    }

    static void Title(GameObject canvas, GameObject prefabs)
    {
        // Created at the scene root and only when no DataManager is found, so building Title again
        // does not add a second pair.
        if (GameObject.Find("DataManager") == null)
        {
            Node("DataManager", null, typeof(DataManager));
            Node("Music", null, typeof(AudioSource), typeof(NovelUI.NovelMultiSceneSound));
        }
        Node("DialogInit", canvas, typeof(DialogInit));
        Node("StartAPI", canvas, typeof(StartAPI));

        // The feed's ScrollRect shows a child Content; its item template under Prefabs has Title,
        // Body and Date labels, a "New" label and a RawImage.
        var news = Node("News", canvas, typeof(ScrollRect), typeof(NewsScrollViewItemFeeder));
        news.GetComponent<ScrollRect>().content = Node("Content", news).GetComponent<RectTransform>();
        var item = Node("NewsItem", prefabs, typeof(Image), typeof(Button));
        foreach (var name in new[] { "Title", "Body", "Date" }) Label(name, item);
        Label("New", item, "New");
        Node("Image", item, typeof(RawImage));
        Set(news.GetComponent<NewsScrollViewItemFeeder>(), "itemPrefab", item);
        Shows<JewelHave>(canvas, "jewelHaveText");
        Click("CommentButton", canvas);
        Node("CommentBtnController", canvas, typeof(CommentBtnController));
        // The three popup buttons are wired to methods of the popup's own script.
        var popup = Node("PopupMenu", canvas, typeof(TitlePopupMenuPanel)).GetComponent<TitlePopupMenuPanel>();
        Click("Support", popup.gameObject, popup, "OnSupportButton");
        Click("Settings", popup.gameObject, popup, "OnSettingsButton");
        Click("Help", popup.gameObject, popup, "OnHelpButton");

        var menu = Node("TitleMenu", canvas, typeof(NewGameOrContinuePanel));
        var panel = menu.GetComponent<NewGameOrContinuePanel>();
        // The menu script receives its three buttons through fields; Click wires none of them
        // here.
        Set(panel, "newGameButton", Click("NewGame", menu));
        Set(panel, "continueButton", Click("Continue", menu));
        Set(panel, "loadDataButton", Click("Load", menu));
        var saveLoad = Node("SaveLoadPanel", prefabs);
        Label("Title", saveLoad, "Save / Load");
        Set(panel, "saveLoadPanelPrefab", saveLoad);
    }

    static void Novel(GameObject canvas, GameObject prefabs)
    {
        // The badge holds two canvas groups: points, visible at start, and passport, set to alpha
        // 0 so it starts hidden.
        var badge = Node("PassBadge", canvas, typeof(TaltalioPassportImage)).GetComponent<TaltalioPassportImage>();
        var points = Node("Points", badge.gameObject, typeof(CanvasGroup));
        Shows<JewelHave>(points, "jewelHaveText");
        var passport = Node("Passport", badge.gameObject, typeof(CanvasGroup));
        passport.GetComponent<CanvasGroup>().alpha = 0;
        Set(badge, "pointCanvasGroup", points.GetComponent<CanvasGroup>());
        Set(badge, "passportCanvasGroup", passport.GetComponent<CanvasGroup>());
        Set(badge, "goldPass", Node("Gold", passport, typeof(Image)).GetComponent<Image>());
        Set(badge, "silverPass", Node("Silver", passport, typeof(Image)).GetComponent<Image>());

        // The Novel object carries both the controller and the selection extension; the controller
        // gets its CG image and its speaker and message texts.
        var novel = Node("Novel", canvas, typeof(MultiLanguageNovelController), typeof(TaltalioSelectionExtension));
        var controller = novel.GetComponent<MultiLanguageNovelController>();
        Set(controller, "cgImage", Node("CG", novel, typeof(Image)).GetComponent<Image>());
        Set(controller, "speakerText", Label("Speaker", novel));
        Set(controller, "messageText", Label("Message", novel));

        var buttons = Node("NovelButtons", canvas, typeof(CanvasGroup), typeof(TaltalioNovelButtons));
        var sideMenu = Node("SideMenu", canvas, typeof(CanvasGroup));
        // The side menu starts invisible; its tag 0 tween fades it in (0 to 1) and tag 1 fades it
        // out, while the novel buttons get the opposite pair.
        sideMenu.GetComponent<CanvasGroup>().alpha = 0;
        Fade(sideMenu, 0, 0, 1);
        Fade(sideMenu, 1, 1, 0);
        Fade(buttons, 0, 1, 0);
        Fade(buttons, 1, 0, 1);
        var novelButtons = buttons.GetComponent<TaltalioNovelButtons>();
        // The Menu button is both wired to OnMenuButton and stored, as a GameObject, in the
        // menuButton field.
        Set(novelButtons, "menuButton", Click("Menu", buttons, novelButtons, "OnMenuButton").gameObject);
        Set(novelButtons, "sideMenu", sideMenu);
        // The close sound is an AudioClip made in code with only a name set.
        Set(novelButtons, "onMenuClose", new AudioClip { name = "menu_close" });
        Set(novelButtons, "novelController", controller);

        // The same "chapters" TextAsset is given to the start panel as chapterLocalize and to the
        // end panel as chapterXML.
        var chapters = Resources.Load<TextAsset>("chapters");
        var start = Node("ChapterStartPanel", prefabs, typeof(CanvasGroup), typeof(TaltalioChapterStartPanel), typeof(TaltalioDialogBase));
        var startPanel = start.GetComponent<TaltalioChapterStartPanel>();
        Set(startPanel, "title", Label("Title", start));
        Set(startPanel, "description", Label("Description", start));
        Set(startPanel, "button", Click("Next", start));
        // CharacterChange and Movie are wired to the start panel and also stored in fields; Top
        // and Album are only wired, and Next is only stored.
        Set(startPanel, "characterChangeButton", Click("CharacterChange", start, startPanel, "OnCharacterChangeButton"));
        Set(startPanel, "MovieButton", Click("Movie", start, startPanel, "OnMovieButton"));
        Click("Top", start, startPanel, "OnTopButton");
        Click("Album", start, startPanel, "OnAlbumButton");
        Set(startPanel, "chapterLocalize", chapters);
        var jewelGain = Node("JewelGainDialog", prefabs, typeof(CanvasGroup), typeof(JewelGainDialog), typeof(TaltalioDialogBase));
        Set(jewelGain.GetComponent<JewelGainDialog>(), "jewelText", Label("Jewel", jewelGain));
        // The dialog's OK calls Close on its TaltalioDialogBase; the dialog template is held by
        // the Roulette template, which the start panel holds in turn.
        Click("OK", jewelGain, jewelGain.GetComponent<TaltalioDialogBase>(), "Close");
        var roulette = Node("Roulette", prefabs, typeof(TaltalioDailyBonusMediator));
        Set(roulette.GetComponent<TaltalioDailyBonusMediator>(), "jewelGainDialogPrefab", jewelGain);
        Set(startPanel, "roulettePrefab", roulette);

        var end = Node("ChapterEndPanel", prefabs, typeof(CanvasGroup), typeof(TaltalioChapterEndPanel), typeof(TaltalioDialogBase));
        var endPanel = end.GetComponent<TaltalioChapterEndPanel>();
        Set(endPanel, "title", Label("Title", end));
        Set(endPanel, "description", Label("Description", end));
        Set(endPanel, "progressText", Label("Progress", end));
        // The progress bar is a Slider stored in progressSlider, next to the Progress text.
        Set(endPanel, "progressSlider", Node("ProgressBar", end, typeof(Slider)).GetComponent<Slider>());
        Set(endPanel, "nextButton", Click("Next", end));
        Set(endPanel, "chapterXML", chapters);

        var terminal = Node("TerminalPanel", prefabs, typeof(TaltalioEndingPanel));
        var ending = terminal.GetComponent<TaltalioEndingPanel>();
        // All three buttons of the terminal panel are wired to methods of its ending script.
        Click("Beginning", terminal, ending, "OnBeginningButton");
        Click("CharacterSelection", terminal, ending, "OnCharaSeleButton");
        Click("Title", terminal, ending, "OnTitleButton");

        var selection = Node("SelectionPanel", prefabs, typeof(CanvasGroup), typeof(TaltalioSelectionPanel), typeof(TaltalioDialogBase));
        var scroll = Node("Scroll", selection, typeof(ScrollRect));
        // The scroll area is 600 by 600 and its content is the List, whose VerticalLayoutGroup
        // stacks entries 10 apart; the panel is told to use the List as selectionParent.
        scroll.GetComponent<RectTransform>().sizeDelta = new Vector2(600, 600);
        var list = Node("List", scroll, typeof(VerticalLayoutGroup));
        list.GetComponent<VerticalLayoutGroup>().spacing = 10;
        scroll.GetComponent<ScrollRect>().content = list.GetComponent<RectTransform>();
        Set(selection.GetComponent<TaltalioSelectionPanel>(), "selectionParent", list);
        // The Option template is an unwired button under Prefabs; Program numbers the buttons
        // found under a TaltalioSelectionPanel.
        Set(selection.GetComponent<TaltalioSelectionPanel>(), "selectionItemPrefab", Click("Option", prefabs).gameObject);

        var characters = Node("CharacterSelection", prefabs, typeof(CanvasGroup), typeof(TaltalioCharacterSelection), typeof(TaltalioDialogBase));
        var characterSelection = characters.GetComponent<TaltalioCharacterSelection>();
        Set(characterSelection, "buttonParent", Node("Characters", characters));
        Set(characterSelection, "characterInfoXML", Resources.Load<TextAsset>("characters"));
        // nameText and charaImage are set directly, not through Set, because the item exposes them
        // as public fields.
        var item = Node("Character", prefabs, typeof(Image), typeof(Button), typeof(TaltalioCharacterSelectionItem)).GetComponent<TaltalioCharacterSelectionItem>();
        item.nameText = Label("Name", item.gameObject);
        item.charaImage = Node("Picture", item.gameObject, typeof(Image)).GetComponent<Image>();
        Set(characterSelection, "characterSelectionItemPrefab", item.gameObject);
        var detail = Node("CharacterDetail", prefabs, typeof(TaltalioCharacterSelectionDetail));
        var detailPanel = detail.GetComponent<TaltalioCharacterSelectionDetail>();
        Set(detailPanel, "nameText", Label("Name", detail));
        Set(detailPanel, "description", Label("Description", detail));
        Set(detailPanel, "charaImage", Node("Picture", detail, typeof(Image)).GetComponent<Image>());
        Set(detailPanel, "selectButton", Click("Select", detail));
        // The detail panel is a template with a name, description, picture and Select button, held
        // by the character selection.
        Set(characterSelection, "detailPanelPrefab", detail);

        // The extension receives all five templates: selection, character selection, chapter
        // start, chapter end and terminal panel.
        var extension = novel.GetComponent<TaltalioSelectionExtension>();
        Set(extension, "selectionPanelPrefab", selection);
        Set(extension, "characterSelectionPrefab", characters);
        Set(extension, "chapterStartPanelPrefab", start);
        Set(extension, "chapterEndPanelPrefab", end);
        Set(extension, "terminalPanelPrefab", terminal);
    }

    static void Album(GameObject canvas, GameObject prefabs)
    {
        var gallery = Node("Gallery", canvas, typeof(ScrollRect), typeof(CGsScrollView));
        gallery.GetComponent<ScrollRect>().content = Node("Content", gallery).GetComponent<RectTransform>();
        var view = gallery.GetComponent<CGsScrollView>();
        // The gallery reads the "gallery" resource, and its CG item template carries a thumbnail
        // Image and a Count label for CGItem.
        Set(view, "galleryXML", Resources.Load<TextAsset>("gallery"));
        var item = Node("CG", prefabs, typeof(Image), typeof(Button), typeof(CGItem));
        Set(item.GetComponent<CGItem>(), "thumbnail", Node("Thumbnail", item, typeof(Image)).GetComponent<Image>());
        Set(item.GetComponent<CGItem>(), "count", Label("Count", item));
        Set(view, "cgItemPrefab", item);

        // The viewer template has an Index label and a Next button wired to ShowNextCG, and holds
        // two view templates, a fixed Image view and a ScrollRect view.
        var viewer = Node("CGViewer", prefabs, typeof(CGViewPanel)).GetComponent<CGViewPanel>();
        Set(viewer, "indexText", Label("Index", viewer.gameObject));
        Click("Next", viewer.gameObject, viewer, "ShowNextCG");
        Set(viewer, "fixedCGViewPrefab", Node("FixedView", prefabs, typeof(Image), typeof(FixedCGView)));
        var scrollable = Node("ScrollableView", prefabs, typeof(ScrollRect), typeof(ScrollableCGView));
        scrollable.GetComponent<ScrollRect>().content = Node("Content", scrollable, typeof(Image)).GetComponent<RectTransform>();
        Set(viewer, "scrollableCGViewPrefab", scrollable);
        Set(view, "cgViewPanelPrefab", viewer.gameObject);
        // Back calls the static ExitFromAlbum.LeaveAlbum through AddListener, since Wire needs a
        // target object.
        Click("Back", canvas).onClick.AddListener(ExitFromAlbum.LeaveAlbum);
    }
}

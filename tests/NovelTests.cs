/*
 * Tests for the novel scene: line-by-line progress, the language of the scenario, the chapter gate
 * that costs jewels, selections, character selection, continuing from save slots, passes, the
 * paths taken without jewels, leaving the novel, the side menu and the passport badge. StartNovel
 * can write a save slot and set BaseNovelController.Load and SaveSlot so the scene builds from
 * that slot. Press pushes the proceed gate once per frame. Panels and dialogs are looked up under
 * the ralviRenRoot object, and scene loads are recorded through UnityHost.LevelLoaded.
 */
using System.Collections.Generic;
using System.Linq;
using Bravonex.Scenario;
using NovelData;
using NovelUI;
using ralviRen;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class NovelTests : Scene
{
    string loaded;

    public NovelTests()
    {
        // Keeps the name of the last level loaded, so tests can check where leaving the novel
        // leads.
        UnityHost.LevelLoaded += level => loaded = level;
        new GameObject("init").AddComponent<DialogInit>();
    }

    static MultiLanguageNovelController Controller => MultiLanguageNovelController.Instance;
    static string Message => GameObject.Find("Message")?.GetComponent<Text>().text;
    static T Panel<T>() => GameObject.Find(ralviRenRoot.RootName).GetComponentInChildren<T>();
    static void Press(int times = 1)
    {
        // One frame after each press lets the controller act on it before the next press.
        for (var i = 0; i < times; i++) { NovelProceedingGatekeeper.Instance.Press(); UnityHost.Frame(); }
    }
    static void Click(Component parent, string button)
    {
        parent.transform.Find(button).GetComponent<Button>().onClick.Invoke();
        // Twelve frames cover the panel's close fade before the test looks again.
        UnityHost.Frames(12);
    }

    static void StartNovel(string slotData = null, int slot = 0)
    {
        if (slotData != null)
        {
            SaveManager.Instance.NoInfoSave(slotData, slot);
            // Load and SaveSlot are static, so they stay set for the scene build that follows.
            BaseNovelController.Load = true;
            BaseNovelController.SaveSlot = slot;
        }
        Scenes.Build("Novel");
        // Three frames let the scene start and show its first line.
        UnityHost.Frames(3);
    }

    [Fact]
    public void LinesComeOnePressAtATimeAndEventsPauseTheNovel()
    {
        StartNovel();
        var events = new List<Dictionary<string, string>>();
        Controller.Novel.OnEventCall += events.Add;
        Assert.Equal("The spring wind carried the smell of rain.", Message);
        var once = 0;
        // The override takes the next press in place of proceeding, as the unchanged message
        // shows. It runs only once, so the press after it advances.
        NovelProceedingGatekeeper.Instance.OnceOnPressOverride = () => once++;
        Press();
        Assert.Equal(1, once);
        Assert.Equal("The spring wind carried the smell of rain.", Message);
        Press();
        Assert.Equal("Today is my first day at the academy.", Message);
        Assert.Equal(79, SaveManager.Instance.ReadCount());
        Press();
        // The third press reaches a start event for chapter_common. The event pauses the novel and
        // hides the message.
        Assert.Equal("start", events.Single()["kind"]);
        Assert.Equal("chapter_common", events.Single()["chapter"]);
        Assert.True(Controller.Novel.IsPaused);
        Assert.Null(Message);
        // Presses while paused do not advance the text. The chapter start panel appears, and only
        // Play resumes with the next line.
        Press(3);
        Assert.NotNull(Panel<TaltalioChapterStartPanel>());
        Controller.Novel.Play();
        UnityHost.Frame();
        Assert.Equal("You are late. The gate closes at eight.", Message);
    }

    [Fact]
    public void TheScenarioComesInTheSavedLanguageElseInEnglish()
    {
        // The scenario follows the language saved in language.dat. For zh-CN the test expects
        // English text instead.
        ES2.Save("ja", "language.dat");
        StartNovel();
        Assert.Equal("春の風が雨の匂いを運んできた。", Message);
        UnityHost.Reset();
        ES2.Save("zh-CN", "language.dat");
        StartNovel();
        Assert.Equal("The spring wind carried the smell of rain.", Message);
    }

    [Fact]
    public void TheChapterGateCostsJewelsThenPlaysOnAndAutosavesAhead()
    {
        // Starting with 12 jewels, passing the gate leaves 2, so the gate costs 10.
        SaveManager.Instance.GainLife(12);
        StartNovel();
        Press(2);
        var gate = Panel<TaltalioChapterStartPanel>();
        Assert.Equal("Chapter 1\nThe first day", gate.transform.Find("Title").GetComponent<Text>().text);
        UnityHost.Frame();
        // One frame after the gate shows, it has no CharacterChange button for this scenario.
        Assert.Null(gate.transform.Find("CharacterChange"));
        Click(gate, "Next");
        Assert.Equal(2, SaveManager.Instance.CurrentLife);
        Assert.Equal("You are late. The gate closes at eight.", Message);
        // Passing the gate autosaves the position ahead, common_01#3, to slot -1, along with route
        // -1.
        Assert.Equal("common_01#3", ES2.Load<string>("slot-1.sav&tag=novel"));
        Assert.Equal(-1, ES2.Load<int>("slot-1.sav&tag=route"));

        Press(2);
        var list = Panel<TaltalioSelectionPanel>();
        var options = list.GetComponentsInChildren<Button>();
        Assert.Equal(new[] { "Thank Yuie", "Apologize to Cain" }, options.Select(o => o.GetComponentInChildren<Text>().text));
        Assert.Equal(186, list.GetComponentInChildren<VerticalLayoutGroup>().padding.top);
        // Choosing the second option closes the list and jumps to common_02.
        options[1].onClick.Invoke();
        UnityHost.Frames(12);
        Assert.True(list == null);
        Assert.Equal("common_02", Controller.ScenarioID);
        Assert.Equal("The student council meets after class.", Message);
        Press(2);
        var end = Panel<TaltalioChapterEndPanel>();
        Assert.Equal("100", end.transform.Find("Progress").GetComponent<Text>().text);
        Click(end, "Next");
        Assert.Equal("Whom will I walk home with tomorrow?", Message);
        Press(2);

        var selection = Panel<TaltalioCharacterSelection>();
        // Before character selection opens, the position common_02#5 is saved to slot -2, the slot
        // that the next test reopens from.
        Assert.Equal("common_02#5", ES2.Load<string>("slot-2.sav&tag=novel"));
        var items = selection.GetComponentsInChildren<TaltalioCharacterSelectionItem>();
        Assert.Equal(new[] { "Cain", "Yuie", "Tomoyuki" }, items.Select(i => i.nameText.text));
        // Each item carries its character's sprite, and the second one is 300 pixels high.
        Assert.Equal(300, items[1].charaImage.sprite.rect.height);
        items[1].button.onClick.Invoke();
        var detail = Panel<TaltalioCharacterSelectionDetail>();
        Assert.Equal("A cheerful librarian with a secret.", detail.transform.Find("Description").GetComponent<Text>().text);
        Click(detail, "Select");
        // Selecting the second character sets index 1 and moves to that character's first
        // scenario, which opens a new chapter gate.
        Assert.Equal(1, Controller.GetComponent<TaltalioSelectionExtension>().currentSelectingCharacterIndex);
        Assert.Equal("yuie_01", Controller.ScenarioID);
        Assert.NotNull(Panel<TaltalioChapterStartPanel>());
    }

    [Fact]
    public void TheSlotThatTheCharacterSelectionSavedOpensItAgain()
    {
        // Starts at common_02#4 in slot 0. Two presses reach the selection, which saves slot -2.
        StartNovel("common_02#4");
        Press(2);
        // Resetting with the same persistent folder keeps the saves while the scene is built anew.
        UnityHost.Reset(Application.persistentDataPath);
        new GameObject("init").AddComponent<DialogInit>();
        BaseNovelController.Load = true;
        // Loading slot -2 reopens the character selection with all three items.
        BaseNovelController.SaveSlot = -2;
        StartNovel();
        var items = Panel<TaltalioCharacterSelection>().GetComponentsInChildren<TaltalioCharacterSelectionItem>();
        Assert.Equal(3, items.Length);
        items[2].button.onClick.Invoke();
        Click(Panel<TaltalioCharacterSelectionDetail>(), "Select");
        Assert.Equal(2, Controller.GetComponent<TaltalioSelectionExtension>().currentSelectingCharacterIndex);
        Assert.Equal("tomoyuki_01", Controller.ScenarioID);
    }

    [Fact]
    public void ContinueTakesTheRouteFromTheSaveElseFromTheScenarioId()
    {
        // A saved route of 2 sets the character index. The load is used up by the start, so Load
        // is false afterwards.
        ES2.Save(2, "slot0.sav&tag=route");
        StartNovel("cain_01#1");
        Assert.Equal("Meet me at the old gate tonight.", Message);
        Assert.Equal(2, Controller.GetComponent<TaltalioSelectionExtension>().currentSelectingCharacterIndex);
        Assert.False(BaseNovelController.Load);
        UnityHost.Reset();
        // Without a saved route, the index is expected to come from the tomoyuki prefix of the
        // scenario id, giving 2.
        StartNovel("tomoyuki_01#2");
        Assert.Equal(2, Controller.GetComponent<TaltalioSelectionExtension>().currentSelectingCharacterIndex);
        // One press ends the last chapter. After its end panel, the ending panel shows and the
        // novel stays paused.
        Press();
        Assert.NotNull(Panel<TaltalioChapterEndPanel>());
        Click(Panel<TaltalioChapterEndPanel>(), "Next");
        Assert.NotNull(Panel<TaltalioEndingPanel>());
        Assert.True(Controller.Novel.IsPaused);
    }

    /// <summary>
    /// Each row pairs a save that opens at a chapter gate with one owned pass. With that pass the
    /// gate opens at no cost, leaving life at 0.
    /// </summary>
    [Theory]
    [InlineData("cain_01#0", "passport100")]
    [InlineData("common_01#2", "passport1")]
    [InlineData("cain_01#0", "passport0")]
    public void APassGoesOnFree(string save, string pass)
    {
        SaveManager.Instance.nonConsumableItems = new List<string> { pass };
        StartNovel(save);
        Click(Panel<TaltalioChapterStartPanel>(), "Next");
        Assert.Null(Panel<TaltalioChapterStartPanel>());
        Assert.Equal(0, SaveManager.Instance.CurrentLife);
    }

    [Fact]
    public void WithoutJewelsTheRouletteOrTheNoJewelDialogOpens()
    {
        // passport1 alone does not open the gate at cain_01#0. With no jewels, the daily bonus
        // mediator opens instead.
        SaveManager.Instance.nonConsumableItems = new List<string> { "passport1" };
        StartNovel("cain_01#0");
        var gate = Panel<TaltalioChapterStartPanel>();
        Click(gate, "Next");
        Assert.NotNull(Panel<TaltalioDailyBonusMediator>());
        UnityHost.Reset();
        new GameObject("init").AddComponent<DialogInit>();
        // Taking a zero bonus uses up today's bonus, so the gate falls back to the no-jewel
        // dialog.
        SaveManager.Instance.GainDailyBonusInLife(0);
        // DebugMode adds a force-continue button. It is switched off in finally so that other
        // tests see it off.
        NovelConstants.Instance.DebugMode = true;
        try
        {
            StartNovel("cain_01#0");
            gate = Panel<TaltalioChapterStartPanel>();
            Click(gate, "Next");
            var buttons = Panel<ralviRenDialog>().GetComponentsInChildren<Button>();
            Assert.Equal("Not enough jewels.", Panel<ralviRenDialog>().transform.Find("Title").GetComponent<Text>().text);
            Assert.Equal(new[] { "OK", "debug (force continue)" }, buttons.Select(b => b.GetComponentInChildren<Text>().text));
            buttons[1].onClick.Invoke();
            UnityHost.Frames(12);
            Assert.True(gate == null);
        }
        finally { NovelConstants.Instance.DebugMode = false; }
    }

    [Fact]
    public void TopCharacterChangeAndAlbumLeaveTheNovel()
    {
        StartNovel("cain_01#0");
        var gate = Panel<TaltalioChapterStartPanel>();
        Click(gate, "Top");
        Panel<ralviRenDialog>().GetComponentInChildren<Button>().onClick.Invoke();
        // Top asks for confirmation. After accepting, 70 frames cover the fade before the Title
        // level loads.
        UnityHost.Frames(70);
        Assert.Equal("Title", loaded);
        StartNovel("cain_01#0");
        Click(Panel<TaltalioChapterStartPanel>(), "CharacterChange");
        Panel<ralviRenDialog>().GetComponentInChildren<Button>().onClick.Invoke();
        // CharacterChange reloads the Novel level with SaveSlot -2, the slot that reopens the
        // character selection.
        UnityHost.Frames(160);
        Assert.Equal("Novel", loaded);
        Assert.Equal(-2, BaseNovelController.SaveSlot);
        BaseNovelController.Load = false;
        StartNovel("cain_01#0");
        Click(Panel<TaltalioChapterStartPanel>(), "Album");
        UnityHost.Frames(40);
        Assert.Equal("Album", loaded);
        // Going to the album first autosaves the current position to slot -1.
        Assert.Equal("cain_01#0", ES2.Load<string>("slot-1.sav&tag=novel"));
        ExitFromAlbum.LeaveAlbum();
        BaseNovelController.Load = false;
    }

    [Fact]
    public void TheMenuOpensWithAnAutosaveAndThePressAfterClosesIt()
    {
        StartNovel();
        var buttons = GameObject.Find("NovelButtons");
        Press(2);
        // While the event pauses the novel the buttons are hidden, and Play shows them again.
        Assert.Equal(0, buttons.GetComponent<CanvasGroup>().alpha);
        Controller.Novel.Play();
        UnityHost.Frame();
        Assert.Equal(1, buttons.GetComponent<CanvasGroup>().alpha);
        var menu = buttons.transform.Find("Menu").GetComponent<Button>();
        menu.onClick.Invoke();
        // Opening the menu disables its button, starts the tweens tagged 0 and autosaves the
        // position to slot -1.
        Assert.False(menu.interactable);
        Assert.True(buttons.GetTweenWithTag(0).enabled);
        Assert.True(GameObject.Find("SideMenu").GetTweenWithTag(0).enabled);
        Assert.Equal("common_01#3", ES2.Load<string>("slot-1.sav&tag=novel"));
        // The next press closes the menu instead of advancing. The button becomes usable again,
        // the tween tagged 1 runs, a single menu_close clip plays and the message stays the same.
        Press();
        Assert.True(menu.interactable);
        Assert.True(GameObject.Find("SideMenu").GetTweenWithTag(1).enabled);
        Assert.Equal("menu_close", UnityHost.PlayedClips.Single().name);
        Assert.Equal("You are late. The gate closes at eight.", Message);
    }

    [Fact]
    public void ThePassportBadgeShowsTheBestPass()
    {
        // The badge is built after the novel starts, and its four fields are set while it is still
        // inactive.
        StartNovel("cain_01#0");
        var badge = Make("badge", null, typeof(TaltalioPassportImage));
        var parts = new Dictionary<string, Component>();
        foreach (var name in new[] { "pointCanvasGroup", "passportCanvasGroup" }) parts[name] = new GameObject(name).AddComponent<CanvasGroup>();
        foreach (var name in new[] { "goldPass", "silverPass" }) parts[name] = new GameObject(name).AddComponent<Image>();
        foreach (var p in parts) UnityHost.Set(badge.GetComponent<TaltalioPassportImage>(), p.Key, p.Value);
        badge.SetActive(true);
        // Each wait of about 30 frames is enough for the badge to pick up a change in
        // nonConsumableItems. With no pass, the point group shows and the passport group is
        // hidden.
        UnityHost.Frames(31);
        Assert.Equal((1f, 0f), (((CanvasGroup)parts["pointCanvasGroup"]).alpha, ((CanvasGroup)parts["passportCanvasGroup"]).alpha));
        SaveManager.Instance.nonConsumableItems = new List<string> { "passport0" };
        UnityHost.Frames(30);
        Assert.Equal(0f, ((CanvasGroup)parts["pointCanvasGroup"]).alpha);
        // passport0 shows the silver image and clears the gold one, while passport100 shows the
        // gold one.
        Assert.Equal(Color.white, ((Image)parts["silverPass"]).color);
        Assert.Equal(Color.clear, ((Image)parts["goldPass"]).color);
        SaveManager.Instance.nonConsumableItems = new List<string> { "passport100" };
        UnityHost.Frames(30);
        Assert.Equal(Color.white, ((Image)parts["goldPass"]).color);
    }
}

/*
 * Drives the title menu, settings popup, album exit and ending flows through UnityHost. Each test
 * builds a small object tree under the root object and presses buttons by invoking their click
 * handlers. It then advances frames and checks which level was reported as loaded, along with the
 * static BaseNovelController.Load and SaveSlot values. Several tests reset Load at the end because
 * it is a static flag shared by every test.
 */
using System.Linq;
using NovelData;
using NovelUI;
using ralviRen;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TitleTests : Scene
{
    /// <summary>
    /// Last level name reported through UnityHost.LevelLoaded. It stays null until something
    /// triggers a load, so the tests assert null to prove no scene change has happened yet.
    /// </summary>
    string loaded;
    GameObject root, panel, saveLoadPrefab;
    Button newGame, continueButton, loadButton;

    public TitleTests()
    {
        // Each test instance records loads into its own field through this handler.
        UnityHost.LevelLoaded += level => loaded = level;
        new GameObject("init").AddComponent<DialogInit>();
    }

    /// <summary>
    /// Creates the root, the menu panel and its three buttons, and leaves the save/load prefab
    /// inactive. It then fills the panel's named fields through UnityHost.Set. Wiring happens
    /// before activation and the frame, so the fields are already set when the panel runs. The
    /// tests then observe the panel destroying buttons it has no save data for.
    /// </summary>
    void BuildTitle()
    {
        root = new GameObject(ralviRenRoot.RootName);
        panel = Make("Menu", root, typeof(NewGameOrContinuePanel));
        newGame = Make("NewGame", panel, typeof(Button)).GetComponent<Button>();
        continueButton = Make("Continue", panel, typeof(Button)).GetComponent<Button>();
        loadButton = Make("Load", panel, typeof(Button)).GetComponent<Button>();
        saveLoadPrefab = new GameObject("SaveLoadPanel");
        saveLoadPrefab.SetActive(false);
        var menu = panel.GetComponent<NewGameOrContinuePanel>();
        UnityHost.Set(menu, "newGameButton", newGame);
        UnityHost.Set(menu, "continueButton", continueButton);
        UnityHost.Set(menu, "loadDataButton", loadButton);
        UnityHost.Set(menu, "saveLoadPanelPrefab", saveLoadPrefab);
        foreach (var b in new[] { newGame, continueButton, loadButton }) b.gameObject.SetActive(true);
        panel.SetActive(true);
        UnityHost.Frame();
    }

    /// <summary>
    /// Returns null once the dialog has been destroyed; the cancel path relies on that.
    /// </summary>
    ralviRenDialog Dialog() => root.GetComponentInChildren<ralviRenDialog>();

    [Fact]
    public void WithoutSaveDataOnlyNewGameStaysAndItFadesIntoTheNovel()
    {
        BuildTitle();
        // Unity's overloaded == reports destroyed objects as null, so these lines check that the
        // panel removed Continue and Load when nothing is saved.
        Assert.True(continueButton == null);
        Assert.True(loadButton == null);
        newGame.onClick.Invoke();
        // After 100 frames the fading screen exists but no level has loaded. Another 60 frames
        // complete the fade and load Novel.
        UnityHost.Frames(100);
        var screen = root.GetComponentInChildren<ralviRenScreenFading>();
        Assert.InRange(screen.GetComponent<Image>().color.a, 0f, 1f);
        Assert.Null(loaded);
        UnityHost.Frames(60);
        Assert.Equal("Novel", loaded);
        // A new game leaves the Load flag off, unlike Continue.
        Assert.False(BaseNovelController.Load);
    }

    [Fact]
    public void WithAnAutosaveNewGameAsksFirstAndContinueLoadsTheAutosave()
    {
        // With an autosave present, New Game opens a confirmation whose buttons read OK then
        // Cancel, instead of fading straight away.
        SaveManager.Instance.AutoSave("data");
        BuildTitle();
        newGame.onClick.Invoke();
        var buttons = Dialog().GetComponentsInChildren<Button>();
        Assert.Equal(new[] { "OK", "Cancel" }, buttons.Select(b => b.GetComponentInChildren<Text>().text));
        // Cancel (index 1) closes the dialog within 200 frames and loads nothing. Pressing New
        // Game again and choosing OK (index 0) then leads to Novel.
        buttons[1].onClick.Invoke();
        UnityHost.Frames(200);
        Assert.Null(Dialog());
        Assert.Null(loaded);

        newGame.onClick.Invoke();
        Dialog().GetComponentsInChildren<Button>()[0].onClick.Invoke();
        UnityHost.Frames(160);
        Assert.Equal("Novel", loaded);
    }

    [Fact]
    public void ContinueStartsFromTheAutosaveAndTheMusicFadesOut()
    {
        SaveManager.Instance.AutoSave("data");
        var music = new GameObject("Music");
        music.AddComponent<AudioSource>();
        music.AddComponent<NovelMultiSceneSound>();
        BuildTitle();
        // An autosave alone keeps Continue but still removes Load.
        Assert.True(loadButton == null);
        continueButton.onClick.Invoke();
        // Continue sets the static flags to load from the autosave slot immediately on click.
        Assert.True(BaseNovelController.Load);
        Assert.Equal(SaveManager.AutoSaveLoadNumber, BaseNovelController.SaveSlot);
        // Calling OnFinish on the TweenSound found on the music object ends the fade at once. One
        // frame later the MultiSceneSound instance is gone.
        music.GetComponent<TweenSound>().OnFinish();
        UnityHost.Frame();
        Assert.True(MultiSceneSound.Instance == null);
        BaseNovelController.Load = false;
    }

    [Fact]
    public void TheLoadButtonReplacesTheMenuWithTheSaveLoadPanel()
    {
        // A save in slot 0 keeps Load. Pressing it destroys the menu and makes a clone of the
        // save/load prefab the root's first child.
        SaveManager.Instance.NoInfoSave("data", 0);
        BuildTitle();
        loadButton.onClick.Invoke();
        UnityHost.Frame();
        Assert.True(panel == null);
        Assert.Equal("SaveLoadPanel(Clone)", root.transform.GetChild(0).name);
    }

    [Fact]
    public void SettingsReplacesThePopupWithTheSettingsPanel()
    {
        // Pins the resource paths that the dialog and its buttons are loaded from.
        Assert.Equal("__GENERAL/Dialog/DialogTemplate", ralviRenDialog.ResourcePath);
        Assert.Equal("__GENERAL/Dialog/DialogButtonTemplate", ralviRenDialogButton.PrefabPath);
        root = new GameObject(ralviRenRoot.RootName);
        var popup = Make("Popup", root, typeof(TitlePopupMenuPanel));
        popup.SetActive(true);
        // OnSettingsButton is called directly. The popup is destroyed and a SettingsPanel clone
        // takes its place under the root.
        popup.GetComponent<TitlePopupMenuPanel>().OnSettingsButton();
        UnityHost.Frame();
        Assert.True(popup == null);
        Assert.Equal("SettingsPanel(Clone)", root.transform.GetChild(0).name);
    }

    [Fact]
    public void LeavingTheAlbumReturnsWhereItWasEntered()
    {
        // Leaving with no recorded entry goes to Title. Entering from the novel makes the next
        // exit return to Novel with autosave loading. That return is used only once, so a further
        // exit goes to Title again.
        ExitFromAlbum.LeaveAlbum();
        UnityHost.Frame();
        Assert.Equal("Title", loaded);
        ExitFromAlbum.MoveFromNovelToAlbum();
        UnityHost.Frame();
        Assert.Equal("Album", loaded);
        ExitFromAlbum.LeaveAlbum();
        UnityHost.Frame();
        Assert.Equal("Novel", loaded);
        Assert.True(BaseNovelController.Load);
        Assert.Equal(SaveManager.AutoSaveLoadNumber, BaseNovelController.SaveSlot);
        ExitFromAlbum.LeaveAlbum();
        UnityHost.Frame();
        Assert.Equal("Title", loaded);
        BaseNovelController.Load = false;
    }

    [Theory]
    [InlineData("OnBeginningButton", "Novel", false)]
    [InlineData("OnCharaSeleButton", "Novel", true)]
    [InlineData("OnTitleButton", "Title", false)]
    public void TheEndingPanelFadesToItsScene(string button, string level, bool toSelection)
    {
        var ending = new GameObject("Ending").AddComponent<TaltalioEndingPanel>();
        // The button handler is looked up by name through reflection and invoked. After 160 frames
        // of fading the expected level has loaded. Only the character-select handler sets Load,
        // with SaveSlot -2.
        typeof(TaltalioEndingPanel).GetMethod(button).Invoke(ending, null);
        UnityHost.Frames(160);
        Assert.Equal(level, loaded);
        Assert.Equal(toSelection, BaseNovelController.Load);
        if (toSelection) Assert.Equal(-2, BaseNovelController.SaveSlot);
        BaseNovelController.Load = false;
    }
}

/*
 * Tests for the networking parts: the start API call and its cached news, the news list that fills
 * a scroll view, the daily jewel bonus flow and its dialogs, the comment button switched by a
 * settings file, and the timing of a dialog's close. The constructor writes news.json and an icon
 * into a server folder under persistentDataPath, starts a local server on that folder and points
 * NovelConstants.Instance.ApiRoot at it. To make requests fail, tests repoint ApiRoot at a freed
 * loopback port. Results arrive over later frames, so tests poll with UnityHost.FramesUntil.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using LanmeTia.Networking;
using NovelData;
using ralviRen;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class NetworkTests : Scene
{
    readonly string data;
    /// <summary>
    /// A publish time one day ago makes the first news entry count as new. The second entry uses a
    /// much older time and shows no New marker.
    /// </summary>
    readonly long recent = DateTimeOffset.UtcNow.AddDays(-1).ToUnixTimeSeconds();
    GameObject root;
    bool finished;

    public NetworkTests()
    {
        data = Path.Combine(Application.persistentDataPath, "server");
        Directory.CreateDirectory(Path.Combine(data, "icons"));
        File.Copy(Path.Combine(AppContext.BaseDirectory, "data", "icons", "news.png"), Path.Combine(data, "icons", "news.png"));
        // The JSON holds two English entries and one Japanese entry. Only the first English entry
        // has a link, which is why the news list test expects exactly one opened URL.
        File.WriteAllText(Path.Combine(data, "news.json"), "{\"en\":[{\"name\":\"Recent\",\"message\":\"m\",\"published\":" + recent
            + ",\"icon_link\":\"icons/news.png\",\"link\":\"https://example.com/a\"},{\"name\":\"Old\",\"message\":\"o\",\"published\":1000000000,\"icon_link\":\"icons/news.png\",\"link\":\"\"}],"
            + "\"ja\":[{\"name\":\"日本語\",\"message\":\"m\",\"published\":0,\"icon_link\":\"icons/news.png\",\"link\":\"\"}]}");
        NovelConstants.Instance.ApiRoot = StartServer(data);
        // Dialogs are created under the object named ralviRenRoot.RootName, and the tests search
        // for them there.
        root = new GameObject(ralviRenRoot.RootName);
        new GameObject("init").AddComponent<DialogInit>();
    }

    [Fact]
    public void StartApiAsksInTheLanguageAndAnUnreachableServerOnlyLogs()
    {
        // The saved language decides which news list the start call asks for. The name of the
        // first entry in the Japanese list is the check.
        ES2.Save("ja", "language.dat");
        new GameObject("api").AddComponent<StartAPI>();
        Assert.True(UnityHost.FramesUntil(() => NovelAPI.CachedDataStart?.news[0].name == "日本語"));

        // Nothing listens on a port that FreePort has just released, so the request fails.
        NovelConstants.Instance.ApiRoot = "http://127.0.0.1:" + FreePort() + "/";
        var log = new StringWriter();
        var error = Console.Error;
        // Console.Error is redirected so the failure's log can be observed. It is restored in
        // finally so that later error output is not lost.
        Console.SetError(log);
        try
        {
            new GameObject("api").AddComponent<StartAPI>();
            Assert.True(UnityHost.FramesUntil(() => log.ToString().Length > 0));
        }
        finally { Console.SetError(error); }
        // The failed request leaves the data cached by the earlier successful call in place.
        Assert.Equal("日本語", NovelAPI.CachedDataStart.news[0].name);
    }

    [Fact]
    public void TheNewsListShowsEachEntry()
    {
        var loaded = false;
        // The view is built only after this English start data has loaded.
        NovelAPI.SendStart("en", s => loaded = true, e => { });
        Assert.True(UnityHost.FramesUntil(() => loaded));
        var item = new GameObject("Item");
        item.AddComponent<Button>();
        foreach (var name in new[] { "Title", "Body", "Date" }) Make(name, item, typeof(Text)).SetActive(true);
        Make("New", item).SetActive(true);
        Make("Image", item, typeof(RawImage)).SetActive(true);
        var view = Make("News", null, typeof(ScrollRect), typeof(NewsScrollViewItemFeeder));
        var content = new GameObject("Content");
        content.transform.SetParent(view.transform);
        view.GetComponent<ScrollRect>().content = content.GetComponent<RectTransform>();
        // itemPrefab is set while the view is still inactive, before activation runs the feeder.
        UnityHost.Set(view.GetComponent<NewsScrollViewItemFeeder>(), "itemPrefab", item);
        view.SetActive(true);
        UnityHost.Frames(2);

        var items = content.transform.Cast<Transform>().ToList();
        Assert.Equal(new[] { "Recent", "Old" }, items.Select(i => i.Find("Title").GetComponent<Text>().text));
        Assert.Equal("m", items[0].Find("Body").GetComponent<Text>().text);
        // The date text is the UTC publish time in the current culture's general short format.
        Assert.Equal(DateTimeOffset.FromUnixTimeSeconds(recent).UtcDateTime.ToString("g"), items[0].Find("Date").GetComponent<Text>().text);
        Assert.Equal(new[] { true, false }, items.Select(i => i.Find("New").gameObject.activeSelf));
        // Icons load over later frames, so the test waits until every item has a texture. The
        // served icon is 64 pixels wide.
        Assert.True(UnityHost.FramesUntil(() => items.All(i => i.Find("Image").GetComponent<RawImage>().texture != null)));
        Assert.Equal(64, items[0].Find("Image").GetComponent<RawImage>().texture.width);
        // Clicking the item with an empty link opens nothing, so only the first item's link is
        // recorded.
        items[1].GetComponent<Button>().onClick.Invoke();
        items[0].GetComponent<Button>().onClick.Invoke();
        Assert.Equal(new[] { "https://example.com/a" }, UnityHost.OpenedUrls);
    }

    /// <summary>
    /// Builds a daily bonus mediator whose JewelGain prefab uses a Text on the prefab itself as
    /// jewelText, and sets finished when onFinished runs. The prefab is made active before it is
    /// handed to the mediator.
    /// </summary>
    TaltalioDailyBonusMediator Mediator()
    {
        var prefab = new GameObject("JewelGain");
        prefab.SetActive(false);
        var dialog = prefab.AddComponent<JewelGainDialog>();
        prefab.AddComponent<TaltalioDialogBase>();
        UnityHost.Set(dialog, "jewelText", prefab.AddComponent<Text>());
        prefab.SetActive(true);
        var mediator = Make("Bonus", null, typeof(TaltalioDailyBonusMediator)).GetComponent<TaltalioDailyBonusMediator>();
        UnityHost.Set(mediator, "jewelGainDialogPrefab", prefab);
        mediator.onFinished = () => finished = true;
        mediator.gameObject.SetActive(true);
        return mediator;
    }

    [Fact]
    public void ADueBonusGrantsTheCappedAmountAndItsDialogFinishes()
    {
        // After 8 jewels are consumed today, the grant is expected to be capped at 5. That leaves
        // life at -8 + 5 = -3, and today's consumption is reset to 0.
        SaveManager.Instance.ConsumptLife(8);
        Mediator();
        Assert.True(UnityHost.FramesUntil(() => root.GetComponentInChildren<JewelGainDialog>() != null));
        Assert.Equal("5", root.GetComponentInChildren<JewelGainDialog>().GetComponent<Text>().text);
        Assert.Equal(-3, SaveManager.Instance.CurrentLife);
        Assert.Equal(0, SaveManager.Instance.TodaysLifeConsumption);
        // No touch-blocking screen may remain once the gain dialog is shown.
        Assert.Null(root.GetComponentInChildren<ralviRenTouchBlockScreen>());
        root.GetComponentInChildren<TaltalioDialogBase>().Close(null);
        // Twelve frames let the close fade finish before onFinished is checked.
        UnityHost.Frames(12);
        Assert.True(finished);
        Assert.NotEqual(TimeSpan.Zero, SaveManager.Instance.TimeUntilNextDailyBonus);

        finished = false;
        // Today's bonus is already taken, so the second mediator is expected to finish within one
        // frame even though the server cannot be reached.
        NovelConstants.Instance.ApiRoot = "http://127.0.0.1:" + FreePort() + "/";
        Mediator();
        UnityHost.Frame();
        Assert.True(finished);
    }

    [Fact]
    public void AClockFarOffGrantsNothingAndAServerErrorShowsADialog()
    {
        SaveManager.Instance.ConsumptLife(2);
        // With the server clock two hours off, the mediator finishes without a grant, so life
        // stays at -2.
        NovelConstants.Instance.ApiRoot = StartServer(data, 2 * 3600);
        Mediator();
        Assert.True(UnityHost.FramesUntil(() => finished));
        Assert.Equal(-2, SaveManager.Instance.CurrentLife);

        finished = false;
        NovelConstants.Instance.ApiRoot = "http://127.0.0.1:" + FreePort() + "/";
        Mediator();
        // A failed request opens an Error dialog, and onFinished is held back until the dialog's
        // button is clicked.
        Assert.True(UnityHost.FramesUntil(() => root.GetComponentInChildren<ralviRenDialog>() != null));
        Assert.Equal("Error", root.GetComponentInChildren<ralviRenDialog>().transform.Find("Title").GetComponent<Text>().text);
        Assert.False(finished);
        root.GetComponentInChildren<ralviRenDialog>().GetComponentInChildren<Button>().onClick.Invoke();
        Assert.True(finished);
    }

    [Fact]
    public void TheCommentButtonFollowsTheConfigField()
    {
        // With the default settings, the comment button stays in the scene.
        new GameObject("CommentButton");
        new GameObject("c").AddComponent<CommentBtnController>();
        UnityHost.Frame();
        Assert.NotNull(GameObject.Find("CommentButton"));

        var old = UnityHost.DataPath;
        UnityHost.DataPath = data;
        try
        {
            Directory.CreateDirectory(Path.Combine(data, "Resources"));
            // The settings file sets comment_enable to false, and the reset that follows lets it
            // be read. After that, GameObject.Find no longer finds the button.
            File.WriteAllText(Path.Combine(data, "Resources", "settings.xml"), "<s><config><field name='comment_enable'>false</field></config></s>");
            UnityHost.Reset(Application.persistentDataPath);
            new GameObject("CommentButton");
            new GameObject("c").AddComponent<CommentBtnController>();
            UnityHost.Frame();
            Assert.Null(GameObject.Find("CommentButton"));
        }
        finally { UnityHost.DataPath = old; }
    }

    [Fact]
    public void ADialogClosesAfterItsFadeThenCallsTheActionAndOnClose()
    {
        var calls = new List<string>();
        var dialog = new GameObject("d").AddComponent<TaltalioDialogBase>();
        dialog.OnClose = () => calls.Add("OnClose");
        // The action records whether the dialog has already been destroyed when it runs.
        dialog.Close(() => calls.Add(dialog == null ? "action after destroy" : "action"));
        UnityHost.Frames(5);
        Assert.Empty(calls);
        // Nothing happens within 5 frames. By frame 11 the action has run while the dialog still
        // exists, then OnClose runs, and the object is gone one frame later.
        UnityHost.Frames(6);
        Assert.Equal(new[] { "action", "OnClose" }, calls);
        UnityHost.Frame();
        Assert.True(dialog == null);
    }
}

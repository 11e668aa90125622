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
        UnityHost.LevelLoaded += level => loaded = level;
        new GameObject("init").AddComponent<DialogInit>();
    }

    static MultiLanguageNovelController Controller => MultiLanguageNovelController.Instance;
    static string Message => GameObject.Find("Message")?.GetComponent<Text>().text;
    static T Panel<T>() => GameObject.Find(ralviRenRoot.RootName).GetComponentInChildren<T>();
    static void Press(int times = 1)
    {
        for (var i = 0; i < times; i++) { NovelProceedingGatekeeper.Instance.Press(); UnityHost.Frame(); }
    }
    static void Click(Component parent, string button)
    {
        parent.transform.Find(button).GetComponent<Button>().onClick.Invoke();
        UnityHost.Frames(12);
    }

    static void StartNovel(string slotData = null, int slot = 0)
    {
        if (slotData != null)
        {
            SaveManager.Instance.NoInfoSave(slotData, slot);
            BaseNovelController.Load = true;
            BaseNovelController.SaveSlot = slot;
        }
        Scenes.Build("Novel");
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
        NovelProceedingGatekeeper.Instance.OnceOnPressOverride = () => once++;
        Press();
        Assert.Equal(1, once);
        Assert.Equal("The spring wind carried the smell of rain.", Message);
        Press();
        Assert.Equal("Today is my first day at the academy.", Message);
        Assert.Equal(79, SaveManager.Instance.ReadCount());
        Press();
        Assert.Equal("start", events.Single()["kind"]);
        Assert.Equal("chapter_common", events.Single()["chapter"]);
        Assert.True(Controller.Novel.IsPaused);
        Assert.Null(Message);
        Press(3);
        Assert.NotNull(Panel<TaltalioChapterStartPanel>());
        Controller.Novel.Play();
        UnityHost.Frame();
        Assert.Equal("You are late. The gate closes at eight.", Message);
    }
}

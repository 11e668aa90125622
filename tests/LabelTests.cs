using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LabelTests : Scene
{
    string Show<T>(string language, string field) where T : MonoBehaviour
    {
        ES2.Save(language, "language.dat");
        var go = Make("label", null, typeof(Text), typeof(T));
        UnityHost.Set(go.GetComponent<T>(), field, go.GetComponent<Text>());
        go.SetActive(true);
        UnityHost.Frame();
        return go.GetComponent<Text>().text;
    }

    [Fact]
    public void TheVideoErrorTextFollowsTheLanguage()
    {
        Assert.StartsWith("動画再生", Show<CAStartErrorText>("ja", "errorText"));
        Assert.StartsWith("再次播放动画", Show<CAStartErrorText>("zh-CN", "errorText"));
        Assert.StartsWith("It may take a while", Show<CAStartErrorText>("de", "errorText"));
    }

    [Fact]
    public void TheJewelGetTextFollowsTheLanguage()
    {
        Assert.Equal("5 ジュエル ゲット！", Show<JewelGetText>("ja", "jewelGetText"));
        Assert.Equal("免費獲得5寶石！", Show<JewelGetText>("zh-TW", "jewelGetText"));
        Assert.Equal("5 Jewel Get！", Show<JewelGetText>("de", "jewelGetText"));
    }

    [Fact]
    public void TheStoreNoticeIsShownOnlyInItsLanguages()
    {
        Assert.StartsWith("*You will receive", Show<SendenMonGon>("en", "SendenTextLabel"));
        Assert.StartsWith("※结束后", Show<SendenMonGon>("zh-CN", "SendenTextLabel"));
        Assert.Equal("", Show<SendenMonGon>("ja", "SendenTextLabel"));
        Assert.Equal("", Show<SendenMonGon>("de", "SendenTextLabel"));
    }

    [Fact]
    public void ScreenMukiTurnsTheScreenToLandscape()
    {
        new GameObject("screen").AddComponent<screenMuki>();
        UnityHost.Frame();
        Assert.Equal(ScreenOrientation.LandscapeLeft, Screen.orientation);
    }

    [Fact]
    public void CAResultDrawsItsLabelEachFrame()
    {
        new GameObject("result").AddComponent<CAResult>();
        UnityHost.Frame();
        Assert.Single(UnityHost.GuiLabels);
    }

    [Fact]
    public void CAStartMoreButtonLoadsTheVideoScene()
    {
        string loaded = null;
        UnityHost.LevelLoaded += level => loaded = level;
        var button = new GameObject("more").AddComponent<CAStartMoreButton>();
        button.MoveMore();
        UnityHost.Frame();
        Assert.Equal("CAFastScene", loaded);
        Assert.Equal("CAFastScene", Application.loadedLevelName);
        Assert.True(button == null);
    }
}

/*
 * Walks the reward-video flow through APUnityPlugin, whose Failures list names the calls a test
 * wants to fail. Each test records loaded levels and keeps a DataManager in the scene. The tests
 * then check which scene the flow moves to, together with trigger keys, jewel counts and screen
 * orientation. Successful steps lead on toward the video and result scenes, and failures lead to
 * CAStartErrorScene.
 */
using System.Collections.Generic;
using System.IO;
using NovelData;
using ralviRen;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class VideoTests : Scene
{
    string loaded;
    DataManager data;

    public VideoTests()
    {
        // Failures is static, so it is cleared for every test before any flow runs.
        APUnityPlugin.Failures.Clear();
        UnityHost.LevelLoaded += level => loaded = level;
        data = new GameObject("DataManager").AddComponent<DataManager>();
    }

    /// <summary>
    /// Adds the component on an object named after its type. It then runs one frame so the
    /// component's startup code has executed before the caller checks results.
    /// </summary>
    T Run<T>() where T : MonoBehaviour
    {
        var component = new GameObject(typeof(T).Name).AddComponent<T>();
        UnityHost.Frame();
        return component;
    }

    [Fact]
    public void TheMovieButtonKeepsTheNovelAndStartsTheVideoFlow()
    {
        new GameObject("init").AddComponent<DialogInit>();
        Scenes.Build("Novel");
        UnityHost.Frames(3);
        // Two presses advance the novel to the chapter start panel, whose Movie button is then
        // clicked.
        for (var i = 0; i < 2; i++) { NovelUI.NovelProceedingGatekeeper.Instance.Press(); UnityHost.Frame(); }
        GameObject.Find(ralviRenRoot.RootName).GetComponentInChildren<TaltalioChapterStartPanel>().transform.Find("Movie").GetComponent<Button>().onClick.Invoke();
        UnityHost.Frame();
        Assert.Equal("CAFastScene", loaded);
        // Entering the video flow stores Novel as the scene name in DataManager, and the
        // DataManager object survives the load.
        Assert.Equal("Novel", data.SceneName);
        Assert.True(data != null);
    }

    [Theory]
    [InlineData(null, "TriggerDownLoadScene")]
    [InlineData("InitVideoAdd", "CAStartErrorScene")]
    [InlineData("PrepareAdDelegate", "CAStartErrorScene")]
    public void CAStartSceneInitsThenPrepares(string failing, string level)
    {
        // With no failure, CAStartScene moves on to the download trigger scene. A failure in
        // either video init or ad preparation sends it to the error scene instead.
        if (failing != null) APUnityPlugin.Failures.Add(failing);
        Run<CAStartScene>();
        Assert.Equal(level, loaded);
    }

    [Fact]
    public void TheTriggerRetriesWithTheRetryKeysUntilTheFailureLimit()
    {
        Run<Trigger>();
        Assert.Equal("VideoScene", loaded);
        var info = (Dictionary<string, string>)TriggerInfo.getInstance().Param;
        Assert.Equal("YOUR_ANDROID_TRIGGER_KEY", APUnityPlugin.getTriggerKey(info));

        // Switching the host platform selects the iOS trigger key. The finally block restores
        // Android for the rest of the test.
        UnityHost.Platform = RuntimePlatform.IPhonePlayer;
        try
        {
            Run<Trigger>();
            info = (Dictionary<string, string>)TriggerInfo.getInstance().Param;
            Assert.Equal("YOUR_IOS_TRIGGER_KEY", APUnityPlugin.getTriggerKey(info));
        }
        finally { UnityHost.Platform = RuntimePlatform.Android; }

        loaded = null;
        // One LoadTrigger failure starts a retry. Nothing loads during the first 85 frames, and by
        // frame 95 VideoScene loads using the retry key.
        APUnityPlugin.Failures.Add("LoadTrigger");
        Run<Trigger>();
        UnityHost.Frames(85);
        Assert.Null(loaded);
        UnityHost.Frames(10);
        Assert.Equal("VideoScene", loaded);
        info = (Dictionary<string, string>)TriggerInfo.getInstance().Param;
        Assert.Equal("YOUR_ANDROID_RETRY_TRIGGER_KEY", APUnityPlugin.getTriggerKey(info));

        // Three further failures reach the retry limit and end in CAStartErrorScene within 200
        // frames.
        APUnityPlugin.Failures.AddRange(new[] { "LoadTrigger", "LoadTrigger", "LoadTrigger" });
        Run<Trigger>();
        UnityHost.Frames(200);
        Assert.Equal("CAStartErrorScene", loaded);
    }

    /// <summary>
    /// Reads the private buttonTexture field, which VideoPlay fills once the creative image has
    /// downloaded.
    /// </summary>
    static Texture TriggerImage(VideoPlay video) =>
        (Texture)typeof(VideoPlay).GetField("buttonTexture", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(video);

    [Theory]
    [InlineData("icons/news.png", 64)]
    [InlineData("icons/none.png", 0)]
    public void AFinishedVideoGivesFiveJewelsAndClosingTheEndcardShowsTheResult(string image, int width)
    {
        // The image is served from the test output's data folder. The existing icon yields a
        // 64-pixel-wide texture, and a missing one leaves none, read as width 0. The loop polls up
        // to 20 times, 50 ms apart.
        var icons = Path.Combine(System.AppContext.BaseDirectory, "data");
        APUnityPlugin.CreativeImageUrl = StartServer(icons) + image;
        Run<Trigger>();
        var video = Run<VideoPlay>();
        for (var i = 0; i < 20 && TriggerImage(video) == null; i++)
        {
            System.Threading.Thread.Sleep(50);
            UnityHost.Frame();
        }
        Assert.Equal(width, TriggerImage(video)?.width ?? 0);
        // After 31 more frames the finished video has granted five jewels, loaded the result scene
        // and set orientation to auto-rotation.
        UnityHost.Frames(31);
        Assert.Equal(5, SaveManager.Instance.CurrentLife);
        Assert.Equal("CAResultScene", loaded);
        Assert.Equal(ScreenOrientation.AutoRotation, Screen.orientation);
    }

    [Theory]
    [InlineData("OnTriggerClick", 0)]
    [InlineData("Endcard", 5)]
    public void AVideoClosedHalfwayOrAFailedEndcardSendsTheError(string failing, int jewels)
    {
        Run<Trigger>();
        // A failing trigger click, meaning the video was closed halfway, grants nothing. A failing
        // endcard still grants five jewels. Both cases end in the error scene.
        APUnityPlugin.Failures.Add(failing);
        Run<VideoPlay>();
        UnityHost.Frames(31);
        Assert.Equal(jewels, SaveManager.Instance.CurrentLife);
        Assert.Equal("CAStartErrorScene", loaded);
    }

    [Theory]
    [InlineData(null, "CAFastScene")]
    [InlineData("PrepareAdDelegate", "CAStartErrorScene")]
    public void MoreOnTheResultPreparesAgain(string failing, string level)
    {
        if (failing != null) APUnityPlugin.Failures.Add(failing);
        // MoveMore prepares the ad again: success goes to CAFastScene, and a preparation failure
        // goes to the error scene.
        new GameObject("more").AddComponent<CAResultMoreButton>().MoveMore();
        UnityHost.Frame();
        Assert.Equal(level, loaded);
    }

    [Fact]
    public void TheErrorSceneExplainsAndMoreTriesAgain()
    {
        // The built error scene shows explanatory text, and its button retries by loading
        // CAFastScene.
        Scenes.Build("CAStartErrorScene");
        UnityHost.Frame();
        var root = GameObject.Find(ralviRenRoot.RootName);
        Assert.StartsWith("It may take a while", root.GetComponentInChildren<Text>().text);
        root.GetComponentInChildren<Button>().onClick.Invoke();
        UnityHost.Frame();
        Assert.Equal("CAFastScene", loaded);
    }
}

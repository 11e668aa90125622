using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Bravonex.Asset;
using Bravonex.Lib.Asset;
using Bravonex.Lib.Xkomachi;
using NovelData;
using NovelUI;
using ralviRen;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GalleryTests : Scene
{
    GameObject root;

    /// <summary>The viewer prefab of the example's Album scene, which must be built.</summary>
    static GameObject ViewPanelPrefab() => GameObject.Find(ralviRenRoot.RootName).transform.Find("Prefabs/CGViewer").gameObject;

    [Fact]
    public void APlayedCgIsUnlockedInTheGalleryWhichOpensTheViewerOnIt()
    {
        SaveManager.Instance.NoInfoSave("cain_01#1", 0);
        BaseNovelController.Load = true;
        BaseNovelController.SaveSlot = 0;
        Scenes.Build("Novel");
        UnityHost.Frames(3);
        NovelProceedingGatekeeper.Instance.Press();
        UnityHost.Frame();
        NovelProceedingGatekeeper.Instance.Press();
        UnityHost.Frame();
        Assert.Equal(1024, GameObject.Find("CG").GetComponent<Image>().sprite.rect.width);
        Assert.True(((IBoolType)new VarTable(((SaveManager)Activator.CreateInstance(typeof(SaveManager), true)).GlobalVarTable)["cg_cain_01"]).ToBool());
        Assert.False(((IBoolType)new VarTable()["cg_cain_01"]).ToBool());

        UnityHost.Reset(Application.persistentDataPath);
        Scenes.Build("Album");
        UnityHost.Frame();
        root = GameObject.Find(ralviRenRoot.RootName);
        var items = root.GetComponentInChildren<CGsScrollView>().GetComponent<ScrollRect>().content.Cast<Transform>().ToList();
        Assert.Equal(4, items.Count);
        Assert.Null(items[0].Find("Thumbnail").GetComponent<Image>().sprite);
        Assert.Equal(160, items[1].Find("Thumbnail").GetComponent<Image>().sprite.rect.width);
        Assert.Equal("1/2", items[1].Find("Count").GetComponent<Text>().text);
        items[1].GetComponent<Button>().onClick.Invoke();
        var viewer = root.GetComponentInChildren<CGViewPanel>();
        Assert.Equal("1\r\n/2", viewer.transform.Find("Index").GetComponent<Text>().text);
        Assert.NotNull(viewer.GetComponentInChildren<FixedCGView>());
        viewer.transform.Find("Next").GetComponent<Button>().onClick.Invoke();
        UnityHost.Frame();
        Assert.True(viewer == null);
    }

    [Fact]
    public void TheViewerStepsThroughTheVariantsWithAFade()
    {
        Scenes.Build("Album");
        UnityHost.Frame();
        root = GameObject.Find(ralviRenRoot.RootName);
        BravonexAssetManager manager = null;
        BravonexAssetManager.New("", "index.gallery.xml", m => manager = m);
        var viewer = ralviRenTools.AddChild(root, ViewPanelPrefab()).GetComponent<CGViewPanel>();
        viewer.assetManager = manager;
        viewer.DifferenceNumber = 3;
        viewer.AvailableDifference = new List<CGInformation> { new CGInformation("cg_cain_01", 0), new CGInformation("cg_cain_02", 2) };
        var first = viewer.GetComponentInChildren<FixedCGView>();
        Assert.Equal(768, first.GetComponent<Image>().sprite.rect.height);
        viewer.ShowNextCG();
        Assert.Equal("3\r\n/3", viewer.transform.Find("Index").GetComponent<Text>().text);
        var second = viewer.GetComponentInChildren<ScrollableCGView>();
        Assert.Equal(new Vector2(768, 1024), second.GetComponent<ScrollRect>().content.sizeDelta);
        Assert.Same(first.transform, viewer.transform.GetChild(viewer.transform.childCount - 1));
        Assert.NotNull(root.GetComponentInChildren<ralviRenTouchBlockScreen>());
        System.Threading.Thread.Sleep(600);
        UnityHost.Frames(2);
        Assert.True(first == null);
        Assert.Null(root.GetComponentInChildren<ralviRenTouchBlockScreen>());

        var empty = ralviRenTools.AddChild(root, ViewPanelPrefab()).GetComponent<CGViewPanel>();
        empty.AvailableDifference = new List<CGInformation>();
        UnityHost.Frame();
        Assert.True(empty == null);
    }

    [Fact]
    public void AssetPathsAreReadFromTheirPlaces()
    {
        var server = Directory.CreateDirectory(Path.Combine(Application.persistentDataPath, "server")).FullName;
        File.WriteAllText(Path.Combine(server, "a.txt"), "remote");
        var remoteRoot = StartServer(server);
        var local = Path.Combine(Application.dataPath, "asset-test.txt");
        Directory.CreateDirectory(Application.streamingAssetsPath);
        File.WriteAllText(Path.Combine(Application.streamingAssetsPath, "s.txt"), "stream");
        File.WriteAllText(local, "local");
        string Read(string path, double seconds = 5)
        {
            string text = null;
            CreateText.New(remoteRoot, path).Load(t => text = t);
            UnityHost.FramesUntil(() => text != null, seconds);
            return text;
        }
        try
        {
            Assert.Contains("chapter_common", Read("resource:chapters.xml"));
            Assert.Null(CreateText.New(remoteRoot, "resource:nothing.xml"));
            Assert.Equal("local", Read("local:asset-test.txt"));
            Assert.Equal("local", Read("asset-test.txt"));
            Assert.Equal("stream", Read("stream:s.txt"));
            Assert.Equal("remote", Read("remote:a.txt"));
            Assert.Equal("remote", Read("a.txt"));
            Assert.Equal("remote", Read(remoteRoot + "a.txt"));
            Assert.Equal("stream", Read(new Uri(Path.Combine(Application.streamingAssetsPath, "s.txt")).AbsoluteUri));
            Assert.Null(Read("missing.txt", 1));
        }
        finally { File.Delete(local); }
        Texture2D texture = null;
        CreateTexture.New("", "resource:cg/cg_cain_02.png").Load(t => texture = t);
        Assert.Equal(1024, texture.height);
    }
}

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using LanmeTia.Billing;
using LanmeTia.Caching;
using LanmeTia.GameObjects;
using LanmeTia.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LanmeTiaTests : Scene
{
    [Fact]
    public void FileAndFileUtilWorkOnRealFiles()
    {
        var dir = Application.persistentDataPath;
        var path = Path.Combine(dir, "a.bin");
        LanmeTia.IO.File.WriteAllBytes(path, new byte[] { 1, 2, 3 });
        Assert.True(LanmeTia.IO.File.Exists(path));
        Assert.Equal(new byte[] { 1, 2, 3 }, LanmeTia.IO.File.ReadAllBytes(path));

        IEnumerable<string> files = null;
        FileUtil.GetFilesAsync(dir, f => files = f, null);
        Assert.Equal(new[] { path }, files);
        ulong size = 0;
        FileUtil.GetSizeAsync(path, s => size = s, null);
        Assert.Equal(3ul, size);

        LanmeTia.IO.File.Delete(path);
        Exception error = null;
        FileUtil.GetSizeAsync(path, s => size = 99, e => error = e);
        Assert.IsType<FileNotFoundException>(error);
        Assert.Equal(3ul, size);
    }

    [Fact]
    public void ComponentsInChildrenAreFilteredByName()
    {
        var root = new GameObject("root");
        var a = new GameObject("Title");
        a.AddComponent<Text>();
        a.transform.SetParent(root.transform);
        var b = new GameObject("Body");
        b.AddComponent<Text>();
        b.transform.SetParent(a.transform);
        Assert.Same(b.GetComponent<Text>(), root.GetComponentsInChildren<Text>("Body").Single());
        Assert.Same(a.GetComponent<Text>(), root.transform.GetComponentsInChildren<Text>("Title").Single());
    }

    [Fact]
    public void LruCacheLoadsOnAMissEvictsTheLeastRecentlyUsedAndReleasesOnClear()
    {
        var loads = new List<string>();
        var released = new List<string>();
        ICache<string, string> cache = new LruCache<string, string>(k => { loads.Add(k); return k; }, released.Add, v => 1);
        cache.CacheLimit = 2;
        cache.Get("a");
        cache.Get("b");
        cache.Get("a");
        Assert.Equal(new[] { "a", "b" }, loads);
        cache.Get("c");
        Assert.Equal(new[] { "b" }, released);
        cache.Get("a");
        Assert.Equal(3, loads.Count);
        cache.Clear();
        Assert.Equal(new[] { "a", "b", "c" }, released.OrderBy(x => x));

        released.Clear();
        var unset = new LruCache<string, string>(k => k, released.Add, v => 1);
        unset.Get("x");
        unset.Get("y");
        Assert.Equal(new[] { "x" }, released);
    }

    [Fact]
    public void TheCatalogReadsPlatformEntriesFirstAndEachIdOnce()
    {
        var catalog = new Catalog();
        catalog.LoadXML();
        Assert.Equal(new[] { "jewel10", "jewel50", "passport0", "passport1", "passport2", "passport100" }, catalog.Items.Select(i => i.Id));
        Assert.Equal(BillingType.PERSISTENT, catalog.Items.Last().Type);

        UnityHost.Platform = RuntimePlatform.IPhonePlayer;
        try
        {
            catalog = new Catalog();
            catalog.LoadXML();
            Assert.Equal("jewel10_ios", catalog.Items[0].Id);
        }
        finally { UnityHost.Platform = RuntimePlatform.Android; }
    }

    [Fact]
    public void ACatalogItemOfAnotherTypeIsRefused()
    {
        var data = Path.Combine(Application.persistentDataPath, "data");
        Directory.CreateDirectory(Path.Combine(data, "Resources"));
        System.IO.File.WriteAllText(Path.Combine(data, "Resources", "catalog.xml"), "<catalog><common><item id='x' type='rental'/></common></catalog>");
        var old = UnityHost.DataPath;
        UnityHost.DataPath = data;
        try
        {
            var e = Assert.Throws<Exception>(() => new Catalog().LoadXML());
            Assert.Contains("consumable/persistent", e.Message);
        }
        finally { UnityHost.DataPath = old; }
    }
}

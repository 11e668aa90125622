/*
 * Tests for SaveManager and the jewel display. Values written through SaveManager.Instance are
 * read back by a second instance built by Activator.CreateInstance through a non-public
 * constructor, so each check shows what was stored rather than what one object held in memory.
 * Jewels builds a JewelHave display after saving a language, and returns its text after a frame.
 */
using System;
using System.Collections.Generic;
using NovelData;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SaveTests : Scene
{
    static SaveManager Fresh() => (SaveManager)Activator.CreateInstance(typeof(SaveManager), true);

    string Jewels(string language)
    {
        ES2.Save(language, "language.dat");
        var go = Make("jewels", null, typeof(Text), typeof(JewelHave));
        go.GetComponent<JewelHave>().jewelHaveText = go.GetComponent<Text>();
        go.SetActive(true);
        UnityHost.Frame();
        return go.GetComponent<Text>().text;
    }

    [Fact]
    public void JewelHaveShowsTheCountNeverBelowZero()
    {
        // addJewel is expected to grant 100 jewels after one frame.
        new GameObject("add").AddComponent<addJewel>();
        UnityHost.Frame();
        Assert.Equal("Your JEWEL: 100", Jewels("en"));
        // Consuming 102 jewels leaves -2, yet the display shows 0.
        SaveManager.Instance.ConsumptLife(102);
        Assert.Equal("ジュエル所持数: 0", Jewels("ja"));
        Assert.Equal("宝石: 0", Jewels("zh-CN"));
    }

    [Fact]
    public void JewelsAndTheDailyBonusLastAcrossANewSaveManager()
    {
        SaveManager.Instance.GainLife(10);
        SaveManager.Instance.ConsumptLife(3);
        SaveManager.Instance.ConsumptLife(2);
        // While the bonus is due, spending jewels leaves the wait at zero.
        Assert.Equal(TimeSpan.Zero, SaveManager.Instance.TimeUntilNextDailyBonus);
        var fresh = Fresh();
        Assert.Equal(5, fresh.CurrentLife);
        // 10 - 3 - 2 = 5 jewels are left, and 3 + 2 = 5 were consumed today.
        Assert.Equal(5, fresh.TodaysLifeConsumption);
        fresh.GainDailyBonusInLife(5);
        fresh.ResetTodaysLifeConsumption();
        var wait = Fresh().TimeUntilNextDailyBonus;
        // Once the bonus is taken, the wait runs to the next midnight, within a second either way.
        Assert.InRange((DateTime.Now + wait - DateTime.Today.AddDays(1)).TotalSeconds, -1, 1);
        // 5 + 5 = 10 after the bonus, and today's consumption is reset to 0.
        Assert.Equal(10, Fresh().CurrentLife);
        Assert.Equal(0, Fresh().TodaysLifeConsumption);
    }

    [Fact]
    public void PassesVariablesAndReadWordsLastAcrossANewSaveManager()
    {
        Assert.Empty(SaveManager.Instance.nonConsumableItems);
        Assert.Null(SaveManager.Instance.GlobalVarTable);
        SaveManager.Instance.nonConsumableItems = new List<string> { "passport1" };
        SaveManager.Instance.GlobalVarTable = new byte[] { 1, 2, 250 };
        SaveManager.Instance.MarkRead("a:1", 12);
        SaveManager.Instance.MarkRead("a:2", 3);
        // Marking a:1 again adds nothing, so the count is 12 + 3 = 15.
        SaveManager.Instance.MarkRead("a:1", 12);
        var fresh = Fresh();
        Assert.Equal(new[] { "passport1" }, fresh.nonConsumableItems);
        Assert.Equal(new byte[] { 1, 2, 250 }, fresh.GlobalVarTable);
        Assert.Equal(15, fresh.ReadCount());
    }

    [Fact]
    public void SlotsAreSavedAndLoadedWithTheirFileNames()
    {
        var saved = new List<string>();
        Action<string> onSave = saved.Add;
        SaveManager.Instance.OnIndividualSave += onSave;
        try
        {
            Assert.False(SaveManager.Instance.IsIndividualDataExist(SaveManager.AutoSaveLoadNumber));
            SaveManager.Instance.AutoSave("auto");
            SaveManager.Instance.NoInfoSave("chosen", -2);
            // The autosave and slot -2 do not count as a load file, but slot 3 does.
            Assert.False(SaveManager.Instance.LoadFileExist);
            SaveManager.Instance.NoInfoSave("mine", 3);
            Assert.True(Fresh().LoadFileExist);
            Assert.True(Fresh().IsIndividualDataExist(SaveManager.AutoSaveLoadNumber));
            string data = null;
            Fresh().Load(-2, d => data = d);
            Assert.Equal("chosen", data);
            // The event fired for all three individual saves: the autosave, slot -2 and slot 3.
            Assert.Equal(3, saved.Count);
        }
        finally { SaveManager.Instance.OnIndividualSave -= onSave; }
    }
}

using System.IO;
using NovelData;
using UnityEngine;
using Xunit;

public class ExampleTests : Scene
{
    static string Play(params string[] commands)
    {
        var output = new StringWriter();
        Program.Run(new StringReader(string.Join("\n", commands)), output);
        return output.ToString();
    }

    [Fact]
    public void ANewGamePlaysToTheGateAndContinueResumesFromTheAutosave()
    {
        var shown = Play("NewGame", "", "", "quit");
        Assert.Contains("[NewGame]\n== Novel\nYour JEWEL: 0\nThe spring wind carried the smell of rain.", shown.Replace("\r", ""));
        Assert.Contains("Chapter 1\nThe first day\n[Menu] [Next] [Movie] [Top] [Album]", shown.Replace("\r", ""));

        SaveManager.Instance.GainLife(20);
        UnityHost.Reset(Application.persistentDataPath);
        shown = Play("NewGame", "", "", "Next", "", "", "2", "", "", "Next", "", "1", "Select", "Next", "quit");
        Assert.Contains("[Thank Yuie] [Apologize to Cain]", shown);
        Assert.Contains("[Cain] [Yuie] [Tomoyuki]", shown);
        Assert.EndsWith("Meet me at the old gate tonight.\n[Menu]\n", shown.Replace("\r", ""));

        UnityHost.Reset(Application.persistentDataPath);
        shown = Play("Continue", "quit");
        Assert.EndsWith("Cain\nMeet me at the old gate tonight.\n[Menu]\n", shown.Replace("\r", ""));
    }

    [Fact]
    public void TheAlbumGoesBackToTheGateWhereAVideoGivesFiveJewels()
    {
        var shown = Play("NewGame", "", "", "Album", "Back", "Movie", "quit").Replace("\r", "");
        Assert.Contains("== Album\n[] [] [] [] [Back]\n== Novel\nYour JEWEL: 0\nChapter 1\nThe first day\n[Menu] [Next] [Movie] [Top] [Album]\n== CAResultScene\n5 Jewel Get！\nYour JEWEL: 5\n", shown);
        Assert.EndsWith("[More]\n", shown);
    }
}

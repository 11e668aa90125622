// Plays Unity's part: builds each scene that loads, runs frames, and reads commands. A button's name
// clicks it (unless it is not interactable), Enter presses on in the novel, a number picks an
// option or a CG, "quit" ends. After each command it prints the URLs opened, the loaded level and
// the active texts and buttons.
using System;
using System.IO;
using System.Linq;
using NovelUI;
using ralviRen;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Each command is followed by this many frames with a 1 ms sleep between them, so work that
    /// spans frames, such as tweens and coroutines the command started, can run before the state is
    /// printed.
    /// </summary>
    const int FramesPerCommand = 200;

    public static void Main(string[] args)
    {
        // The first argument, when given, is the path handed to UnityHost.Reset; otherwise a
        // "save" folder beside the executable is used.
        UnityHost.Reset(args.Length > 0 ? args[0] : Path.Combine(AppContext.BaseDirectory, "save"));
        Run(Console.In, Console.Out);
    }

    public static void Run(TextReader input, TextWriter output)
    {
        // Subscribed before the first build, so each level a script loads later gets its scene; a
        // level Build does not know prints a note instead.
        UnityHost.LevelLoaded += level =>
        {
            if (!Scenes.Build(level)) output.WriteLine("(the " + level + " scene is not part of the example)");
        };
        Scenes.Build("Title");
        Frames();
        Show(output);
        string command;
        // End of input (a null line) or "quit", with surrounding spaces ignored, ends the loop.
        while ((command = input.ReadLine()) != null && command.Trim() != "quit")
        {
            Do(command.Trim(), output);
            Frames();
            Show(output);
        }
    }

    static void Frames()
    {
        for (var i = 0; i < FramesPerCommand; i++)
        {
            UnityHost.Frame();
            System.Threading.Thread.Sleep(1);
        }
    }

    static Button[] Buttons()
    {
        // Buttons are searched only below the root canvas; with no root the result is an empty
        // array.
        var root = GameObject.Find(ralviRenRoot.RootName);
        return root == null ? new Button[0] : root.GetComponentsInChildren<Button>();
    }

    static void Do(string command, TextWriter output)
    {
        int number;
        if (command.Length == 0)
        {
            NovelProceedingGatekeeper.Instance.Press();
        }
        else if (int.TryParse(command, out number))
        {
            // The first list found wins, in this order: selection panel, character selection, CG
            // gallery.
            var root = GameObject.Find(ralviRenRoot.RootName);
            Component list = root.GetComponentInChildren<TaltalioSelectionPanel>();
            if (list == null) list = root.GetComponentInChildren<TaltalioCharacterSelection>();
            if (list == null) list = root.GetComponentInChildren<CGsScrollView>();
            var options = list == null ? new Button[0] : list.GetComponentsInChildren<Button>();
            // Options are numbered from 1 in the order GetComponentsInChildren returns them: with
            // three options, "2" invokes options[1], while "0" or "4" prints "no option".
            if (number < 1 || number > options.Length) output.WriteLine("no option " + number);
            else if (options[number - 1].interactable) options[number - 1].onClick.Invoke();
        }
        else
        {
            // Matches the object name or the label text, ignoring case; when several buttons
            // match, the last one in hierarchy order is clicked.
            var button = Buttons().LastOrDefault(b => string.Equals(b.name, command, StringComparison.OrdinalIgnoreCase)
                || string.Equals(b.GetComponentInChildren<Text>().text, command, StringComparison.OrdinalIgnoreCase));
            if (button == null) output.WriteLine("no button " + command);
            else if (button.interactable) button.onClick.Invoke();
        }
    }

    static void Show(TextWriter output)
    {
        foreach (var url in UnityHost.OpenedUrls) output.WriteLine("(opened " + url + ")");
        // Cleared after printing so each URL is shown only after the command that opened it.
        UnityHost.OpenedUrls.Clear();
        // An empty level name means no level has been loaded yet, which is the Title scene built
        // at start.
        output.WriteLine("== " + (Application.loadedLevelName.Length > 0 ? Application.loadedLevelName : "Title"));
        var buttons = Buttons();
        var root = GameObject.Find(ralviRenRoot.RootName);
        foreach (var text in root == null ? new Text[0] : root.GetComponentsInChildren<Text>())
        {
            // Button labels are skipped here because the last line prints them in brackets; empty
            // texts are skipped too.
            if (text.text.Length > 0 && !buttons.Any(b => b.GetComponentInChildren<Text>() == text)) output.WriteLine(text.text);
        }
        output.WriteLine(string.Join(" ", buttons.Select(b => "[" + b.GetComponentInChildren<Text>().text + "]")));
    }
}

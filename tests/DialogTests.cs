using System.Linq;
using ralviRen;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class DialogTests : Scene
{
    GameObject root;

    public DialogTests()
    {
        root = new GameObject(ralviRenRoot.RootName);
        new GameObject("init").AddComponent<DialogInit>();
    }

    [Fact]
    public void TheBuilderMakesTheDialogAndItsButtonsCloseItWhenTheyAnswerTrue()
    {
        int kept = 0, closed = 0;
        var dialog = new ralviRenDialogBuilder().SetTitle("T").SetBody("B")
            .AddButton("Keep", () => { kept++; return false; })
            .AddButton("Close", () => { closed++; return true; })
            .AddCancelButton("Cancel").Build();
        Assert.Same(root, dialog.transform.parent.gameObject);
        Assert.Equal("T", dialog.transform.Find("Title").GetComponent<Text>().text);
        Assert.Equal("B", dialog.transform.Find("Body").GetComponent<Text>().text);
        var buttons = dialog.GetComponentsInChildren<Button>();
        Assert.Equal(new[] { "Keep", "Close", "Cancel" }, buttons.Select(b => b.GetComponentInChildren<Text>().text));
        Assert.NotNull(dialog.ButtonParent.GetComponent<VerticalLayoutGroup>());
        buttons[0].onClick.Invoke();
        UnityHost.Frame();
        Assert.True(dialog != null);
        buttons[1].onClick.Invoke();
        UnityHost.Frame();
        Assert.True(dialog == null);
        Assert.Equal((1, 1), (kept, closed));

        dialog = new ralviRenDialogBuilder().SetBody("B").AddCancelButton("Cancel").SetHorizontalButtonStyle().Build();
        Assert.False(dialog.transform.Find("Title").gameObject.activeSelf);
        UnityHost.Frame();
        Assert.Null(dialog.ButtonParent.GetComponent<VerticalLayoutGroup>());
        Assert.NotNull(dialog.ButtonParent.GetComponent<HorizontalLayoutGroup>());
        dialog.GetComponentInChildren<Button>().onClick.Invoke();
        UnityHost.Frame();
        Assert.True(dialog == null);
    }

    [Fact]
    public void FadeInEndsDestroyedAndFadeOutEndsOpaque()
    {
        var finished = 0;
        var fadeIn = ralviRenScreenFading.Create(root).OnFadingFinish(() => finished++);
        fadeIn.FadeIn(1f);
        Assert.Equal(1f, fadeIn.GetComponent<Image>().color.a);
        UnityHost.Frames(29);
        Assert.True(fadeIn != null);
        UnityHost.Frames(2);
        Assert.True(fadeIn == null);
        Assert.Equal(1, finished);

        var fadeOut = ralviRenScreenFading.Create(root).ScreenColor(Color.white);
        fadeOut.FadeOut(1f);
        Assert.Equal(0f, fadeOut.GetComponent<Image>().color.a);
        UnityHost.Frames(40);
        Assert.Equal(Color.white, fadeOut.GetComponent<Image>().color);
    }

    [Fact]
    public void AClickSkipsTheFadeAndThroughRaycastLetsTouchesPass()
    {
        var finished = 0;
        var fade = ralviRenScreenFading.Create(root).SkipOnClick().OnFadingFinish(() => finished++);
        fade.FadeOut(5f);
        fade.GetComponent<ralviRenTouchBlockScreen>().OnClick.Invoke();
        Assert.Equal(1, finished);
        Assert.Equal(1f, fade.GetComponent<Image>().color.a);
        UnityHost.Frames(160);
        Assert.Equal(1, finished);

        var through = ralviRenScreenFading.Create(root).ThroughRaycast();
        UnityHost.Frame();
        Assert.Null(through.GetComponent<Button>());
        Assert.False(through.GetComponent<CanvasGroup>().blocksRaycasts);
    }

    [Fact]
    public void TouchBlockScreensCoverTheRoot()
    {
        var block = ralviRenTouchBlockScreen.Block();
        Assert.Same(root, block.transform.parent.gameObject);
        Assert.Equal(Color.clear, block.GetComponent<Image>().color);
        var clicks = 0;
        var red = ralviRenTouchBlockScreen.Create(root, new Color(1, 0, 0));
        red.GetComponent<ralviRenTouchBlockScreen>().OnClick.AddListener(() => clicks++);
        red.GetComponent<Button>().onClick.Invoke();
        Assert.Equal(1, clicks);
        Assert.Equal(new Color(1, 0, 0), red.GetComponent<Image>().color);
        Assert.Equal(new Vector2(Screen.width, Screen.height), red.GetComponent<RectTransform>().sizeDelta);
    }
}

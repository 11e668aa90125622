/*
 * Tests for the localization helpers: language detection from UnityHost.SystemLanguage, lookup
 * with numbered arguments, fallback inside a single element, and SetLanguage pushing a new
 * language into LocalizedText and LocalizedSprite components under a given root. Each test relies
 * on the reset in Scene's constructor, so that detection runs anew from the system language it
 * sets.
 */
using System.Linq;
using System.Xml.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LocalizationTests : Scene
{
    [Fact]
    public void TheDeviceLanguageIsDetectedOnceAndKept()
    {
        UnityHost.SystemLanguage = SystemLanguage.Japanese;
        Assert.Equal("ja", LULocalization.GetLanguage());
        // Changing the system language after the first call must not change the result, because
        // the detected language is expected to be kept.
        UnityHost.SystemLanguage = SystemLanguage.English;
        Assert.Equal("ja", LULocalization.GetLanguage());
        Assert.Equal("日本語", LULocalization.GetLanguageShowingName());
        Assert.Equal("キャンセル", LULocalization.Get("Cancel"));
    }

    [Fact]
    public void AnUnsupportedLanguageFallsBackToTheFirstSupported()
    {
        // The test treats Korean as unsupported, so detection is expected to pick the first
        // supported entry, English.
        UnityHost.SystemLanguage = SystemLanguage.Korean;
        Assert.Equal("en", LULocalization.GetLanguage());
    }

    [Fact]
    public void GetReturnsUnknownKeysAsTheyAreAndFillsNumberedArguments()
    {
        Assert.Equal("no_such_key", LULocalization.Get("no_such_key"));
        // #1 and #2 are replaced by the first and second extra arguments in order. A key with no
        // entry comes back unchanged, so the pattern itself serves as the text.
        Assert.Equal("3 of 5", LULocalization.Get("#1 of #2", "3", "5"));
    }

    [Fact]
    public void AMissingTranslationFallsBackToEnglish()
    {
        var element = XElement.Parse("<t><en>Hello</en><ja>こんにちは</ja></t>");
        Assert.Equal("こんにちは", element.LocalizedValue("ja"));
        // The element has no zh-CN child, so LocalizedValue falls back to the en child.
        Assert.Equal("Hello", element.LocalizedValue("zh-CN"));
    }

    [Fact]
    public void SetLanguageReachesLocalizedTextAndSpriteBelowTheCaller()
    {
        var en = Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), Vector2.zero);
        var ja = Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), Vector2.zero);
        var root = Make("root", null);
        var label = Make("label", root, typeof(Text), typeof(LocalizedText));
        UnityHost.Set(label.GetComponent<LocalizedText>(), "key", "Cancel");
        var picture = Make("picture", root, typeof(Image), typeof(LocalizedSprite));
        UnityHost.Set(picture.GetComponent<LocalizedSprite>(), "en", en);
        UnityHost.Set(picture.GetComponent<LocalizedSprite>(), "ja", ja);
        var outside = Make("outside", null, typeof(Text), typeof(LocalizedText));
        UnityHost.Set(outside.GetComponent<LocalizedText>(), "key", "Cancel");
        // Make builds every object inactive, and they are activated only after their fields are
        // set. Their first text and sprite therefore come from the default English language.
        foreach (var go in new[] { root, label, picture, outside }) go.SetActive(true);
        Assert.Equal("Cancel", label.GetComponent<Text>().text);
        Assert.Same(en, picture.GetComponent<Image>().sprite);

        // Each SupportedLangs entry is an element with a key child, and the Japanese one is picked
        // by that key.
        var japanese = LULocalization.SupportedLangs.First(e => e.Element("key").Value == "ja");
        LULocalization.SetLanguage(root, japanese);

        Assert.Equal("キャンセル", label.GetComponent<Text>().text);
        Assert.Same(ja, picture.GetComponent<Image>().sprite);
        // outside is not under root, so it keeps the English text. SetLanguage only reaches
        // components below the object passed in, yet the global language still changes.
        Assert.Equal("Cancel", outside.GetComponent<Text>().text);
        Assert.Equal("ja", LULocalization.GetLanguage());
    }
}

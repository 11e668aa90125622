/*
 * Checks the tween components against real elapsed time. Each test creates a target object, starts
 * tweens with their static Begin helpers and advances frames with UnityHost, sleeping the thread
 * between frames so time actually passes. The checks cover mid-way progress, exact end values,
 * OnFinish firing once, tweens disabling themselves when done, start delays, reversing,
 * curve-shaped progress, arc-length bezier motion and lookup by tag.
 */
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TweenTests : Scene
{
    /// <summary>
    /// Builds a fresh object named target with the given components added in order.
    /// </summary>
    static GameObject Target(params System.Type[] components)
    {
        var go = new GameObject("target");
        foreach (var t in components) go.AddComponent(t);
        return go;
    }

    [Fact]
    public void AlphaOnAGraphicMovesOverTimeThenFinishesAndStops()
    {
        var go = Target(typeof(Image));
        var finished = 0;
        var tween = TweenAlpha.Begin(go, 0.3f, 0f);
        tween.OnFinish = () => finished++;
        // The first frame starts the clock. After 120 ms of a 300 ms tween the alpha must lie
        // strictly between the ends, so it has neither jumped nor stalled.
        UnityHost.Frame();
        Thread.Sleep(120);
        UnityHost.Frame();
        var alpha = go.GetComponent<Image>().color.a;
        Assert.InRange(alpha, 0.05f, 0.95f);
        // Past the duration, two frames land the exact end value, fire OnFinish once and disable
        // the tween.
        Thread.Sleep(300);
        UnityHost.Frames(2);
        Assert.Equal(0f, go.GetComponent<Image>().color.a);
        Assert.Equal(1, finished);
        Assert.False(tween.enabled);
    }

    [Fact]
    public void AlphaPrefersTheCanvasGroupAndWaitsBeforeStarting()
    {
        var go = Target(typeof(Image), typeof(CanvasGroup));
        // The fourth argument, 0.3, is a start delay. At about 100 ms the group alpha is still
        // untouched, and by about 450 ms the 50 ms fade has finished. The Image's own alpha stays
        // 1 because the CanvasGroup is the target when both are present.
        TweenAlpha.Begin(go, 0.05f, 0f, 0.3f);
        UnityHost.Frame();
        Thread.Sleep(100);
        UnityHost.Frame();
        Assert.Equal(1f, go.GetComponent<CanvasGroup>().alpha);
        Thread.Sleep(350);
        UnityHost.Frame();
        Assert.Equal(0f, go.GetComponent<CanvasGroup>().alpha);
        Assert.Equal(1f, go.GetComponent<Image>().color.a);
    }

    [Fact]
    public void ReverseJumpsToTheEndAndPlaysBackToTheStart()
    {
        var go = Target();
        var tween = TweenPosition.Begin(go, 0.05f, new Vector2(100, 0));
        UnityHost.Frame();
        Thread.Sleep(100);
        UnityHost.Frame();
        Assert.Equal(new Vector2(100, 0), go.GetComponent<RectTransform>().anchoredPosition);
        // StartReverse snaps to the end position right away. It then plays back to zero and
        // disables itself.
        tween.StartReverse();
        Assert.Equal(new Vector2(100, 0), go.GetComponent<RectTransform>().anchoredPosition);
        Thread.Sleep(100);
        UnityHost.Frame();
        Assert.Equal(Vector2.zero, go.GetComponent<RectTransform>().anchoredPosition);
        Assert.False(tween.enabled);
    }

    [Fact]
    public void TheCurveShapesTheRate()
    {
        var go = Target();
        var tween = TweenPosition.Begin(go, 5f, new Vector2(100, 0));
        // A flat curve at 0.25 maps every moment to 25% progress. Two frames therefore put x at 25
        // of 100, even though the 5 s duration has barely begun.
        tween.curve = new AnimationCurve(new Keyframe(0, 0.25f), new Keyframe(1, 0.25f));
        UnityHost.Frames(2);
        Assert.Equal(new Vector2(25, 0), go.GetComponent<RectTransform>().anchoredPosition);
    }

    [Fact]
    public void BezierMovesAtAnEvenSpeedAlongTheCurve()
    {
        var go = Target();
        // x = 100 t^3: at half the length the point is at x 50, where t = 0.5 would give 12.5.
        var tween = TweenBezierPosition.Begin(go, 5f, new Vector2(100, 0), new[] { Vector2.zero, Vector2.zero });
        // Progress is fixed at 0.5, meaning half the arc length. Distance is the total curve
        // length: 100 here, because both control points sit at the origin. It is checked to two
        // decimals, while the position is checked to the nearest unit.
        tween.curve = new AnimationCurve(new Keyframe(0, 0.5f), new Keyframe(1, 0.5f));
        UnityHost.Frames(2);
        Assert.Equal(100f, tween.Distance, 2);
        Assert.Equal(50f, go.GetComponent<RectTransform>().anchoredPosition.x, 0);
    }

    [Fact]
    public void RotationScaleSizeAndSoundEndOnTheirTargets()
    {
        // Four tweens run on one object at once. Each reaches its exact target after 100 ms
        // against a 50 ms duration, and each OnFinish runs once, giving a count of 4.
        var go = Target(typeof(AudioSource));
        var finished = 0;
        TweenRotation.Begin(go, 0.05f, new Vector3(0, 0, 90)).OnFinish = () => finished++;
        TweenScale.Begin(go, 0.05f, new Vector3(2, 2, 2)).OnFinish = () => finished++;
        TweenSizeDelta.Begin(go, 0.05f, new Vector2(30, 40)).OnFinish = () => finished++;
        TweenSound.Begin(go, 0.05f, 0f).OnFinish = () => finished++;
        UnityHost.Frame();
        Thread.Sleep(100);
        UnityHost.Frame();
        Assert.Equal(new Vector3(0, 0, 90), go.transform.localEulerAngles);
        Assert.Equal(new Vector3(2, 2, 2), go.transform.localScale);
        Assert.Equal(new Vector2(30, 40), go.GetComponent<RectTransform>().sizeDelta);
        Assert.Equal(0f, go.GetComponent<AudioSource>().volume);
        Assert.Equal(4, finished);
    }

    [Fact]
    public void GetTweenWithTagFindsTheTaggedTween()
    {
        // The untagged alpha tween answers tag 0, the scale tween answers the tag set on it, and
        // an unused tag gives null.
        var go = Target(typeof(Image));
        var first = TweenAlpha.Begin(go, 1f, 0f);
        var second = TweenScale.Begin(go, 1f, Vector3.zero);
        second.tag = 1;
        Assert.Same(first, go.GetTweenWithTag(0));
        Assert.Same(second, go.GetTweenWithTag(1));
        Assert.Null(go.GetTweenWithTag(2));
    }
}

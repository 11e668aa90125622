/*
 * Fades an alpha value between two ends. It drives a CanvasGroup when the object has one and
 * otherwise the alpha of its Graphic color. Begin adds the component and takes the current alpha
 * as the start, and the base class then calls Progress each frame and Finish at the end.
 */
using UnityEngine;
using UnityEngine.UI;

public class TweenAlpha : TweenBase
{
    [SerializeField]
    float from = 0f;
    [SerializeField]
    float to = 0f;

    CanvasGroup canvasGroup = null;

    public static TweenAlpha Begin(GameObject tweenObject, float duration, float to)
    {
        var tween = tweenObject.AddComponent<TweenAlpha>();
        tween.duration = duration;
        // Awake sets canvasGroup, and Unity runs it inside AddComponent when the object is active;
        // when canvasGroup is still null, the Graphic alpha is read, so the object needs a
        // Graphic.
        tween.from = (tween.canvasGroup == null) ? tweenObject.GetComponent<Graphic>().color.a : tween.canvasGroup.alpha;
        tween.to = to;
        return tween;
    }

    public static TweenAlpha Begin(GameObject tweenObject, float duration, float to, float wait)
    {
        var tween = Begin(tweenObject, duration, to);
        tween.wait = wait;
        return tween;
    }

    void Awake()
    {
        canvasGroup = GetComponent<CanvasGroup>();
    }

    protected override bool CancelCondition(bool reverse)
    {
        var current = (canvasGroup == null) ? GetComponent<Graphic>().color.a : canvasGroup.alpha;
        // This is an exact float comparison, so the tween ends early only when the alpha already
        // equals the target.
        return current == (reverse ? from : to);
    }

    protected override void Finish(bool reverse)
    {
        if (canvasGroup != null)
        {
            canvasGroup.alpha = reverse ? from : to;
        }
        else
        {
            var color = GetComponent<Graphic>().color;
            color.a = reverse ? from : to;
            GetComponent<Graphic>().color = color;
        }
    }

    protected override void Progress(float rate)
    {
        if (canvasGroup != null)
        {
            canvasGroup.alpha = (to - from) * rate + from;
        }
        else
        {
            var color = GetComponent<Graphic>().color;
            color.a = (to - from) * rate + from;
            GetComponent<Graphic>().color = color;
        }
    }
}

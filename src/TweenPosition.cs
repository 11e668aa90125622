/*
 * Tweens a RectTransform's anchoredPosition in a straight line between two points, and Begin takes
 * the current position as the start. The fields are protected so that the Bézier subclass can set
 * them.
 */
using UnityEngine;

public class TweenPosition : TweenBase
{
    [SerializeField]
    protected Vector2 from = Vector2.zero;
    [SerializeField]
    protected Vector2 to = Vector2.zero;

    public static TweenPosition Begin(GameObject tweenObject, float duration, Vector2 to)
    {
        var tween = tweenObject.AddComponent<TweenPosition>();
        tween.duration = duration;
        tween.to = to;
        tween.from = tweenObject.GetComponent<RectTransform>().anchoredPosition;
        return tween;
    }

	protected override bool CancelCondition(bool reverse)
	{
        var target = reverse ? from : to;
	    // A squared distance under 0.001 means the object counts as arrived within about 0.03
	    // units.
	    return (GetComponent<RectTransform>().anchoredPosition - target).sqrMagnitude < 0.001f;
	}

	protected override void Finish(bool reverse)
	{
	    GetComponent<RectTransform>().anchoredPosition = reverse ? from : to; 
	}

	protected override void Progress(float rate)
	{
        GetComponent<RectTransform>().anchoredPosition = (to - from) * rate + from;
	}
}

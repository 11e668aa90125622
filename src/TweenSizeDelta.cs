/*
 * Tweens a RectTransform's sizeDelta linearly, starting from its current value.
 */
using UnityEngine;

public class TweenSizeDelta : TweenBase
{
    [SerializeField]
    Vector2 from = Vector2.zero;
    [SerializeField]
    Vector2 to = Vector2.zero;

    public static TweenSizeDelta Begin(GameObject tweenObject, float duration, Vector2 to)
    {
        var tween = tweenObject.AddComponent<TweenSizeDelta>();
        tween.duration = duration;
        tween.to = to;
        tween.from = tweenObject.GetComponent<RectTransform>().sizeDelta;
        return tween;
    }

	protected override bool CancelCondition(bool reverse)
	{
        var target = reverse ? from : to;
	    // This uses plain magnitude, so the tolerance is 0.001 units, tighter than the squared
	    // check in the position tween.
	    return (GetComponent<RectTransform>().sizeDelta - target).magnitude < 0.001f;
	}

	protected override void Finish(bool reverse)
	{
	    GetComponent<RectTransform>().sizeDelta = reverse ? from : to; 
	}

	protected override void Progress(float rate)
	{
        GetComponent<RectTransform>().sizeDelta = (to - from) * rate + from;
	}
}

/*
 * Tweens localScale linearly. Begin reads the start from a RectTransform, so the object needs one,
 * while the other methods use transform.
 */
using UnityEngine;

public class TweenScale : TweenBase
{
    [SerializeField]
    Vector3 from = Vector3.zero;
    [SerializeField]
    Vector3 to = Vector3.zero;

    public static TweenScale Begin(GameObject tweenObject, float duration, Vector3 to)
    {
        var tween = tweenObject.AddComponent<TweenScale>();
        tween.duration = duration;
        tween.from = tweenObject.GetComponent<RectTransform>().localScale;
        tween.to = to;
        return tween;
    }

	protected override bool CancelCondition(bool reverse)
	{
        var target = reverse ? from : to;
	    // The target counts as reached within about 0.03 in scale, because the squared difference
	    // is compared with 0.001.
	    return (transform.localScale - target).sqrMagnitude < 0.001f;
	}

	protected override void Finish(bool reverse)
	{
	    transform.localScale = reverse ? from : to; 
	}

	protected override void Progress(float rate)
	{
        transform.localScale = (to - from) * rate + from;
	}
}

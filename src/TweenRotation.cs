/*
 * Tweens local Euler angles by interpolating each axis linearly, and Begin takes the current local
 * angles as the start.
 */
using UnityEngine;

public class TweenRotation : TweenBase
{
    [SerializeField]
    Vector3 from = Vector3.zero;
    [SerializeField]
    Vector3 to = Vector3.zero;

    public static TweenRotation Begin(GameObject tweenObject, float duration, Vector3 to)
    {
        var tween = tweenObject.AddComponent<TweenRotation>();
        tween.duration = duration;
        tween.to = to;
        tween.from = tweenObject.transform.localEulerAngles;
        return tween;
    }

	protected override bool CancelCondition(bool reverse)
	{
        var target = reverse ? from : to;
	    return (transform.localEulerAngles - target).sqrMagnitude < 0.001f;
	}

	protected override void Finish(bool reverse)
	{
	    transform.localEulerAngles = reverse ? from : to; 
	}

	protected override void Progress(float rate)
	{
        // Each axis is interpolated separately, so going from 0 to 270 passes through 135 rather
        // than turning the short way.
        transform.localEulerAngles = (to - from) * rate + from;
	}
}

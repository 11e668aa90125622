/*
 * Ramps an AudioSource's volume linearly from its current value to a target.
 */
using UnityEngine;

public class TweenSound : TweenBase
{
    [SerializeField]
    float from = 0f;
    [SerializeField]
    float to = 0f;

    public static TweenSound Begin(GameObject tweenObject, float duration, float to)
    {
        var tween = tweenObject.AddComponent<TweenSound>();
        tween.duration = duration;
        tween.from = tweenObject.GetComponent<AudioSource>().volume;
        tween.to = to;
        return tween;
    }

	protected override bool CancelCondition(bool reverse)
	{
	    // This is an exact comparison, so the tween ends early only when the volume already equals
	    // the target.
	    return GetComponent<AudioSource>().volume == (reverse ? from : to);
	}

	protected override void Finish(bool reverse)
	{
         GetComponent<AudioSource>().volume = reverse ? from : to;
	}

	protected override void Progress(float rate)
	{
        GetComponent<AudioSource>().volume = (to - from) * rate + from;
	}
}

/*
 * Returns the first TweenBase on the object whose tag equals the given value, or null.
 */
using UnityEngine;
using System.Linq;

public static class TweenPlayExtension
{
    public static TweenBase GetTweenWithTag(this GameObject gameObject, int tag)
    {
        return gameObject.GetComponents<TweenBase>().FirstOrDefault(tween => tween.tag == tag);
    }
}

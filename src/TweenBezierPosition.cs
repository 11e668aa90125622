/*
 * Moves a RectTransform along a Bézier curve from the start position, through the control points,
 * to the target, at roughly constant speed. Start builds the point array and samples the curve in
 * 64 steps into a table of cumulative arc length scaled to 0..1. Progress finds the segment the
 * rate falls in and interpolates the curve parameter within it. The curve is evaluated by repeated
 * linear interpolation.
 */
using UnityEngine;
using System.Linq;

public class TweenBezierPosition : TweenPosition
{
    /// <summary>
    /// The number of straight segments used to approximate the length of the curve; the table holds
    /// n + 1 entries.
    /// </summary>
    const int n = 64;
    [SerializeField]
    Vector2[] controlPoints = new Vector2[0];
    float[] distances = new float[n + 1];
    public float Distance { get; private set; }
    Vector2[] vectors;

    public static new TweenBezierPosition Begin(GameObject tweenObject, float duration, Vector2 to, Vector2[] controlPoints)
    {
        var tween = tweenObject.AddComponent<TweenBezierPosition>();
        tween.duration = duration;
        tween.to = to;
        tween.from = tweenObject.GetComponent<RectTransform>().anchoredPosition;
        tween.controlPoints = controlPoints;
        return tween;
    }

    public static new TweenBezierPosition Begin(GameObject tweenObject, float duration, float wait, Vector2 to, Vector2[] controlPoints)
    {
        var tween = Begin(tweenObject, duration, to, controlPoints);
        tween.wait = wait;
        return tween;
    }

    void Start()
    {
        if (vectors == null || vectors.Length < controlPoints.Length + 2)
        {
            vectors = new Vector2[controlPoints.Length + 2];
        }

        vectors[0] = from;
        controlPoints.CopyTo(vectors, 1);
        vectors[controlPoints.Length + 1] = to;

        CalcBezierDistance();
    }

	protected override bool CancelCondition(bool reverse)
	{
	    // This tween never ends early, so only the duration ends it.
	    return false;
	}

    protected override void Progress(float rate)
    {
        var i = 0;
        // When no segment matches, i ends at n - 1, which is the last segment.
        for(; i < n - 1; i++)
        {
            if(distances[i] <= rate && rate <= distances[i+1])
            {
                break;
            }
        }
        // Example: rate 0.5 lying between distances[31]=0.49 and distances[32]=0.51 gives r = 0.5,
        // and then (31·0.5 + 32·0.5)/64 ≈ 0.492 as the curve parameter.
        var r = (rate - distances[i]) / (distances[i+1] - distances[i]);
        r = (i * (1 - r) + (1 + i) * r ) / n;

        GetComponent<RectTransform>().anchoredPosition = Bezier(r);
    }

    void CalcBezierDistance()
    {
        distances = new float[n + 1];
        var before = from;
        distances[0] = 0f;
        for (var i = 1; i < n + 1; i++)
        {
            var ratio = (1f / n) * i;
            var bezier = Bezier(ratio);
            distances[i] = distances[i - 1] + Vector2.Distance(before, bezier);
            before = bezier;
        }
        Distance = distances[n];
        for (var i = 0; i < n + 1; i++)
        {
            // After this division, each entry is the fraction of the total length covered up to
            // that sample.
            distances[i] /= Distance;
        }
    }

    static Vector2 Bezier(Vector2[] vectors, float t)
    {
        // Each pass replaces point k with its lerp toward point k+1, which leaves one fewer live
        // point, until vectors[0] holds the point at t.
        for (var i = vectors.Length; i > 1; i--)
        {
            for (var k = 0; k < i - 1; k++)
            {
                vectors[k] = Vector2.Lerp(vectors[k], vectors[k + 1], t);
            }
        }
        return vectors[0];
    }

    Vector2 Bezier(float t)
    {

        if (vectors == null || vectors.Length < controlPoints.Length + 2)
        {
            vectors = new Vector2[controlPoints.Length + 2];
        }

        // The array is refilled on every call because the static Bezier overwrites it in place.
        vectors[0] = from;
        controlPoints.CopyTo(vectors, 1);
        vectors[controlPoints.Length + 1] = to;

        return Bezier(vectors, t);
    }
}

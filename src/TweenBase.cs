/*
 * Abstract base for tweens driven by wall-clock time. Each enable records a start time, and Update
 * takes the time since then minus wait, passes the elapsed fraction (reshaped by curve when one is
 * set) to Progress, and on timeout or CancelCondition calls Finish, fires OnFinish and disables
 * itself. Start and StartReverse first snap to the opposite end and then enable.
 */
using UnityEngine;
using System;

public abstract class TweenBase : MonoBehaviour
{
    [SerializeField]
    protected float duration = 0f;
    [SerializeField]
    protected float wait = 0f;

    public int tag = 0;
    public AnimationCurve curve = null;

    DateTime startingDate;

    bool isReverse = false;

    public Action OnFinish = null;

    protected abstract bool CancelCondition(bool reverse);
	protected abstract void Finish(bool reverse);
	protected abstract void Progress(float rate);

    protected void OnEnable()
    {
        startingDate = DateTime.Now;
    }

    public void StartReverse()
    {
        Finish(false);
        isReverse = true;
        enabled = true;
    }

    public void Start()
    {
        Finish(true);
        isReverse = false;
        enabled = true;
    }

    void Update()
    {
        var now = DateTime.Now;
        if (now < startingDate)
        {
            return;
        }

        // Example: with wait 0.5 and 1.5 s since enabling, the elapsed time is 1.0.
        var elapsedTime = (float)((now - startingDate).TotalSeconds - wait);
        if (elapsedTime < 0)
        {
            return;
        }

        if (elapsedTime > duration || CancelCondition(isReverse))
        {
            Finish(isReverse);
            if (OnFinish != null)
            {
                OnFinish();
            }
            enabled = false;
            isReverse = false;
        }
        else
        {
            // When reversed, an elapsed fraction of 0.25 gives a rate of 0.75, so the value runs
            // from to back toward from.
            Progress(CurveValue(isReverse ? (1f - elapsedTime / duration) : (elapsedTime / duration)));
        }
    }

    float CurveValue(float timeRate)
    {
        if (curve == null)
        {
            return timeRate;
        }
        else
        {
            return curve.Evaluate(timeRate);
        }
    }
}

// Stand-in for the NGUI UI library: tweeners that run over `duration` seconds of game time.
using System.Collections.Generic;
using UnityEngine;
using AnimationOrTween;

public abstract class UITweener : MonoBehaviour
{
    public static UITweener current;
    public float duration = 1f;
    public List<EventDelegate> onFinished = new List<EventDelegate>();
    float mAmountPerDelta = 1000f;
    float mDuration;
    float mFactor;

    float amountPerDelta
    {
        get
        {
            if (mDuration != duration)
            {
                mDuration = duration;
                mAmountPerDelta = Mathf.Abs(duration > 0f ? 1f / duration : 1000f) * (mAmountPerDelta < 0f ? -1f : 1f);
            }
            return mAmountPerDelta;
        }
    }

    public float tweenFactor { get { return mFactor; } set { mFactor = Mathf.Clamp01(value); } }

    public Direction direction { get { return amountPerDelta < 0f ? Direction.Reverse : Direction.Forward; } }

    // Runs while the tweener is enabled; at the end it disables itself, sets current and runs onFinished.
    protected void Update()
    {
        // Scaled game time drives this; NGUI uses real time by default (ignoreTimeScale).
        mFactor += amountPerDelta * Time.deltaTime;
        if (duration == 0f || mFactor > 1f || mFactor < 0f)
        {
            mFactor = Mathf.Clamp01(mFactor);
            Sample(mFactor, true);
            enabled = false;
            if (current == this) return;
            UITweener before = current;
            current = this;
            // As in NGUI, delegates added while the list runs wait for the next finish.
            List<EventDelegate> ran = onFinished;
            onFinished = new List<EventDelegate>();
            try { EventDelegate.Execute(ran); }
            finally
            {
                foreach (EventDelegate ed in ran) EventDelegate.AddUnique(onFinished, ed);
                current = before;
            }
        }
        else Sample(mFactor, false);
    }

    /// <summary>
    /// The factor reaches OnUpdate unshaped; NGUI first passes it through method and
    /// animationCurve, which by default eases in and out.
    /// </summary>
    public void Sample(float factor, bool isFinished) { OnUpdate(Mathf.Clamp01(factor), isFinished); }

    protected abstract void OnUpdate(float factor, bool isFinished);

    public void Play() { Play(true); }
    public void PlayForward() { Play(true); }
    public void PlayReverse() { Play(false); }

    public void Play(bool forward)
    {
        mAmountPerDelta = Mathf.Abs(amountPerDelta);
        if (!forward) mAmountPerDelta = -mAmountPerDelta;
        enabled = true;
        Update();
    }

    public void ResetToBeginning()
    {
        mFactor = amountPerDelta < 0f ? 1f : 0f;
        Sample(mFactor, false);
    }
}

public class TweenHeight : UITweener
{
    public int from = 100;
    public int to = 100;

    protected override void OnUpdate(float factor, bool isFinished)
    {
        UIWidget w = GetComponent<UIWidget>();
        if (w != null) w.height = Mathf.RoundToInt(from * (1f - factor) + to * factor);
    }
}

public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;

    protected override void OnUpdate(float factor, bool isFinished)
    {
        transform.localPosition = Vector3.Lerp(from, to, factor);
    }
}

public class TweenTransform : UITweener
{
    public Transform from;
    public Transform to;
    bool mStarted;
    Vector3 mPos;
    Vector3 mScale;

    protected override void OnUpdate(float factor, bool isFinished)
    {
        if (to == null) return;
        Transform t = transform;
        if (!mStarted) { mStarted = true; mPos = t.position; mScale = t.localScale; }
        t.position = Vector3.Lerp(from != null ? from.position : mPos, to.position, factor);
        t.localScale = Vector3.Lerp(from != null ? from.localScale : mScale, to.localScale, factor);
    }
}

using UnityEngine;
using System.Collections;

public class PlayOnEnable : MonoBehaviour
{
    public bool disableOnCompletion = false;
    private UITweener tw = null;

    /// <summary>
    /// Parks the tween at its start pose so the panel never shows its end state before the first
    /// play.
    /// </summary>
    void Start()
    {
        tw = GetComponent<UITweener>();
        tw.enabled = true;
        tw.ResetToBeginning();
        tw.Sample(0, false);
        tw.enabled = false;
    }

    void OnEnable()
    {
        // Cancels any pending play, so a quick re-enable restarts from the beginning instead of
        // starting a second one.
        this.StopAllCoroutines();
        this.StartCoroutine(this.tweenNextFrame());
    }

    IEnumerator tweenNextFrame()
    {
        // This kills all tweens that may have been applied to
        // in a single frame and are awaiting a reset
        tw = GetComponent<UITweener>();
        tw.enabled = true;
        tw.ResetToBeginning();
        tw.Sample(0, false);
        tw.enabled = false;

        // Wait
        yield return 0;
        // Three frames pass between the reset and the play.
        yield return 0;
        yield return 0;

        // Play new tweens
        tw = GetComponent<UITweener>();
        if (tw != null)
        {
            tw.enabled = true;
            tw.ResetToBeginning();
            tw.PlayForward();
            if (disableOnCompletion)
            {
                // This disables the component, not the game object. It is added once, however
                // often the object is enabled.
                EventDelegate.Add(tw.onFinished, this.disable);
            }
        }
    }

    void disable()
    {
        this.enabled = false;
    }
}

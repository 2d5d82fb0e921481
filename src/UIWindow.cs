/*
 * Base for popup windows. Show activates the window, sets its message, enables the mouse blocker
 * and can play its tweeners forward. Hide disables the blocker and either deactivates the window
 * at once or plays the tweeners in reverse, leaving OnTweenFinish to deactivate it.
 */
using UnityEngine;

public class UIWindow : MonoBehaviour
{
    public UILabel LabelMessage;
    public Collider2D MouseBlocker;
    public UITweener[] Tweeners;

    protected bool IsShowing;
    protected bool IsAnimated;

	protected virtual void Awake () 
    {
    }

	protected virtual void Start () 
    {
    }
	
	protected virtual void Update () 
    {
    }

    protected virtual void OnEnable()
    {        
    }

    protected virtual void OnDisable()
    {
    }

    protected virtual void OnDestroy()
    {
    }

    public virtual void OnTweenFinish()
    {
        // Checking IsShowing keeps a window that was shown again during its hide tween from being
        // deactivated.
        if (IsShowing==false)
        {            
            gameObject.SetActive(false);
        }
    }

    public virtual void Show(string msg, bool isAnimated=true)
    {
        IsShowing = true;
        gameObject.SetActive(true);
        if(LabelMessage!=null)
        {
            LabelMessage.text = msg;
        }
        if (MouseBlocker!=null)
        {
            MouseBlocker.enabled = true;
        }

        // This is remembered so Hide knows whether a reverse tween will run. Tweeners must not be
        // null, since its Length is read.
        IsAnimated = isAnimated&&Tweeners.Length>0;
        if (IsAnimated == false)
        {
            return;
        }

        for (int i = 0; i < Tweeners.Length; i++)
        {
            // The first PlayForward sets the forward direction, ResetToBeginning jumps to the
            // start, and the second PlayForward runs from there, so a show that interrupts a hide
            // starts from the beginning.
            Tweeners[i].PlayForward();
            Tweeners[i].ResetToBeginning();
            Tweeners[i].PlayForward();
        }
    }

    public virtual void Hide(bool isFastDismiss= false)
    {
        IsShowing = false;
        if (MouseBlocker != null)
        {
            MouseBlocker.enabled = false;
        }
        if (isFastDismiss == true || IsAnimated == false)
        {
            gameObject.SetActive(false);            
        }
        else
        {
            for (int i = 0; i < Tweeners.Length; i++)
            {
                Tweeners[i].PlayReverse();
            }
        }        
    }
}

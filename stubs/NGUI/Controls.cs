// Stand-in for the NGUI UI library: buttons, bars, toggles, inputs, popups, event listeners, localize.
using System.Collections.Generic;
using UnityEngine;

public class UIWidgetContainer : MonoBehaviour { }

public class UIButtonColor : UIWidgetContainer
{
    public enum State { Normal, Hover, Pressed, Disabled }

    public Color pressed = new Color(183f / 255f, 163f / 255f, 123f / 255f, 1f);
    public Color disabledColor = Color.gray;
    protected State mState = State.Normal;
    Color mDefaultColor = Color.white;
    bool mInitDone;
    GameObject mTweenTarget;
    bool mTweenTargetSet;

    // The object whose widget is tinted (and, for UIButton, whose sprite is swapped): this object by default.
    public GameObject tweenTarget
    {
        get { if (!mTweenTargetSet) { mTweenTargetSet = true; mTweenTarget = gameObject; } return mTweenTarget; }
        set { mTweenTargetSet = true; mTweenTarget = value; }
    }

    public Color defaultColor
    {
        get { Init(); return mDefaultColor; }
        set { Init(); mDefaultColor = value; SetState(mState, true); }
    }

    public State state { get { return mState; } set { SetState(value, false); } }

    // Looks a component up without making one (a blank object would add it on GetComponent).
    protected static T Existing<T>(GameObject go) where T : Component
    {
        if (go == null) return null;
        T[] all = go.transform.GetComponents<T>();
        return all.Length > 0 ? all[0] : null;
    }

    void Init()
    {
        if (mInitDone) return;
        mInitDone = true;
        UIWidget w = Existing<UIWidget>(tweenTarget);
        if (w != null) mDefaultColor = w.color;
    }

    public virtual void SetState(State state, bool immediate)
    {
        Init();
        mState = state;
        UIWidget w = Existing<UIWidget>(tweenTarget);
        // The colour is set at once, and Hover gets the default colour; NGUI tweens to the state's
        // colour unless immediate, and has its own hover colour.
        if (w != null) w.color = state == State.Pressed ? pressed : state == State.Disabled ? disabledColor : mDefaultColor;
    }
}

public class UIButton : UIButtonColor
{
    public static UIButton current;
    public List<EventDelegate> onClick = new List<EventDelegate>();
    [SerializeField] protected string mNormalSprite;
    bool mDisabled;

    public bool isEnabled
    {
        // Enabled is only a flag here; NGUI reads and switches the object's collider, so there an
        // object without one counts as disabled.
        get { return enabled && !mDisabled; }
        set { mDisabled = !value; SetState(value ? State.Normal : State.Disabled, false); }
    }

    public string normalSprite
    {
        get { return mNormalSprite; }
        set { mNormalSprite = value; if (mState == State.Normal) SetSprite(value); }
    }

    public override void SetState(State state, bool immediate)
    {
        base.SetState(state, immediate);
        if (state == State.Normal) SetSprite(mNormalSprite);
    }

    void SetSprite(string sp)
    {
        UISprite s = Existing<UISprite>(tweenTarget);
        if (s != null && !string.IsNullOrEmpty(sp)) s.spriteName = sp;
    }

    // The "OnClick" message (a host clicks a button with gameObject.SendMessage("OnClick")).
    protected virtual void OnClick()
    {
        if (current != null || !isEnabled) return;
        current = this;
        try { EventDelegate.Execute(onClick); }
        finally { current = null; }
    }
}

public class UIProgressBar : UIWidgetContainer
{
    public Transform thumb;
    [SerializeField] protected UIWidget mBG;
    [SerializeField] protected UIWidget mFG;
    [SerializeField] protected float mValue = 1f;
    [System.NonSerialized] protected bool mIsDirty;

    public Transform cachedTransform { get { return transform; } }

    public UIWidget foregroundWidget
    {
        get { return mFG; }
        set { if (mFG != value) { mFG = value; mIsDirty = true; } }
    }

    public List<EventDelegate> onChange = new List<EventDelegate>();
    [System.NonSerialized] bool mStarted;

    // As in NGUI, a changed value runs onChange once the bar has started, while it is active.
    public float value
    {
        get { return mValue; }
        set
        {
            float v = Mathf.Clamp01(value);
            if (v == mValue) return;
            // The foreground and thumb stay as they are; NGUI redraws them for the new value.
            mValue = v;
            if (mStarted && isActiveAndEnabled) EventDelegate.Execute(onChange);
        }
    }

    // Bars here always fill left to right.
    protected bool isHorizontal { get { return true; } }
    protected bool isInverted { get { return false; } }

    protected void Start() { mIsDirty = true; mStarted = true; }

    protected void SetThumbPosition(Vector3 worldPos)
    {
        if (thumb != null) thumb.position = worldPos;
    }
}

public class UISlider : UIProgressBar { }

public class UIScrollBar : UISlider
{
    [SerializeField] protected float mSize = 1f;

    public float barSize { get { return mSize; } set { mSize = Mathf.Clamp01(value); } }
}

public class UIToggle : UIWidgetContainer
{
    public static UIToggle current;
    public bool startsActive;
    public List<EventDelegate> onChange = new List<EventDelegate>();
    bool mIsActive = true;
    bool mStarted;

    // Before Start the value is startsActive; Start applies it and runs onChange once.
    public bool value
    {
        get { return mStarted ? mIsActive : startsActive; }
        set { if (!mStarted) startsActive = value; else Set(value); }
    }

    protected void Start()
    {
        if (mStarted) return;
        mIsActive = !startsActive;
        mStarted = true;
        Set(startsActive);
    }

    void Set(bool state)
    {
        if (mIsActive == state) return;
        mIsActive = state;
        // As in NGUI, a toggle changed from inside another toggle's onChange does not notify.
        if (current != null) return;
        current = this;
        try { EventDelegate.Execute(onChange); }
        finally { current = null; }
    }

    protected void OnClick()
    {
        if (enabled) value = !value;
    }
}

public class UIPopupList : UIWidgetContainer
{
    public List<string> items = new List<string>();
    public List<EventDelegate> onChange = new List<EventDelegate>();
    [SerializeField] protected string mSelectedItem;

    // As in NGUI, a changed choice runs onChange.
    public virtual string value
    {
        get { return mSelectedItem; }
        set
        {
            if (mSelectedItem == value) return;
            mSelectedItem = value;
            EventDelegate.Execute(onChange);
        }
    }

    protected void Start()
    {
        if (string.IsNullOrEmpty(mSelectedItem) && items.Count > 0) value = items[0];
    }
}

public class UIInput : MonoBehaviour
{
    [SerializeField] protected string mValue = "";

    /// <summary>
    /// This only stores the value; NGUI's setter also updates its label and runs onChange.
    /// </summary>
    public string value { get { return mValue; } set { mValue = value ?? ""; } }
}

public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);

    public object parameter;
    public VoidDelegate onClick;

    protected void OnClick()
    {
        if (onClick != null) onClick(gameObject);
    }

    public static UIEventListener Get(GameObject go)
    {
        UIEventListener listener = go.GetComponent<UIEventListener>();
        if (listener == null) listener = go.AddComponent<UIEventListener>();
        return listener;
    }
}

public class UIEventTrigger : MonoBehaviour
{
    public static UIEventTrigger current;
    public List<EventDelegate> onClick = new List<EventDelegate>();

    protected void OnClick()
    {
        if (current != null) return;
        current = this;
        try { EventDelegate.Execute(onClick); }
        finally { current = null; }
    }
}

public class UIPlaySound : MonoBehaviour
{
    public enum Trigger { OnClick, OnMouseOver, OnMouseOut, OnPress, OnRelease, Custom, OnEnable, OnDisable }

    public AudioClip audioClip;
    public Trigger trigger = Trigger.OnClick;
    /// <summary>
    /// Nothing plays here; NGUI plays audioClip at volume when the trigger fires.
    /// </summary>
    public float volume = 1f;
}

public class UIDragDropRoot : MonoBehaviour { }

public class UICamera : MonoBehaviour
{
    public static GameObject hoveredObject { get; set; }
    public static GameObject selectedObject { get; set; }
}

// Puts Localization.Get(key) into the label (or sprite name) on the same object when it starts and
// each time it is enabled again; an empty key is taken from the label's text.
public class UILocalize : MonoBehaviour
{
    public string key;
    bool mStarted;

    public string value
    {
        set
        {
            if (string.IsNullOrEmpty(value)) return;
            UIWidget[] widgets = GetComponents<UIWidget>();
            UIWidget w = widgets.Length > 0 ? widgets[0] : GetComponent<UILabel>();
            if (w is UILabel) ((UILabel)w).text = value;
            else if (w is UISprite) ((UISprite)w).spriteName = value;
        }
    }

    protected void OnEnable()
    {
        if (mStarted) OnLocalize();
    }

    protected void Start()
    {
        mStarted = true;
        OnLocalize();
    }

    protected void OnLocalize()
    {
        if (string.IsNullOrEmpty(key))
        {
            UILabel[] labels = GetComponents<UILabel>();
            if (labels.Length > 0) key = labels[0].text;
        }
        if (!string.IsNullOrEmpty(key)) value = Localization.Get(key);
    }
}

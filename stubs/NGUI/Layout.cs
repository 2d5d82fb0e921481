// Stand-in for the NGUI UI library: grid, table, scroll view and spring panel.
using System.Collections.Generic;
using UnityEngine;

// What the grid and the table share: they lay out at start and again at the next Update after repositionNow.
public abstract class UILaidOut : UIWidgetContainer
{
    bool mReposition;

    public bool repositionNow { set { if (value) mReposition = true; } }

    protected void Start()
    {
        mReposition = false;
        Reposition();
    }

    protected void Update()
    {
        if (!mReposition) return;
        mReposition = false;
        Reposition();
    }

    public abstract void Reposition();
}

// Lays its children out in cells, in child order: left to right, top to bottom (y grows down as -cellHeight).
public class UIGrid : UILaidOut
{
    public enum Arrangement { Horizontal }

    public Arrangement arrangement = Arrangement.Horizontal;
    public int maxPerLine;
    public float cellWidth = 200f;
    public float cellHeight = 200f;
    public bool hideInactive;

    public List<Transform> GetChildList()
    {
        Transform t = transform;
        List<Transform> list = new List<Transform>();
        for (int i = 0; i < t.childCount; i++)
        {
            Transform child = t.GetChild(i);
            if (!hideInactive || child.gameObject.activeSelf) list.Add(child);
        }
        return list;
    }

    public Transform GetChild(int index)
    {
        List<Transform> list = GetChildList();
        return index < list.Count ? list[index] : null;
    }

    public void AddChild(Transform trans)
    {
        if (trans == null) return;
        trans.parent = transform;
        Reposition();
    }

    public override void Reposition()
    {
        int x = 0, y = 0;
        foreach (Transform t in GetChildList())
        {
            float z = t.localPosition.z;
            t.localPosition = new Vector3(cellWidth * x, -cellHeight * y, z);
            if (++x >= maxPerLine && maxPerLine > 0) { x = 0; ++y; }
        }
    }

    public void ConstrainWithinPanel() { }
}

// Stacks its active children downwards, each below the previous one's widget height (one column).
public class UITable : UILaidOut
{

    public override void Reposition()
    {
        Transform table = transform;
        float top = 0f;
        for (int i = 0; i < table.childCount; i++)
        {
            Transform t = table.GetChild(i);
            if (!t.gameObject.activeSelf) continue;
            UIWidget[] widgets = t.GetComponents<UIWidget>();
            UIWidget w = widgets.Length > 0 ? widgets[0] : null;
            float h = w != null ? w.height : 0f;
            float y = w != null ? top - (1f - w.pivotOffset.y) * h : top;
            t.localPosition = new Vector3(t.localPosition.x, y, t.localPosition.z);
            top -= h;
        }
    }
}

public class UIScrollView : MonoBehaviour
{
    public delegate void OnDragNotification();

    // Nothing is dragged here, so this is never raised by the stand-in.
    public OnDragNotification onDragFinished;
    bool mHasStart;
    Vector3 mStartPosition;
    Vector2 mStartOffset;

    protected void Awake() { Remember(); }

    void Remember()
    {
        if (mHasStart) return;
        mHasStart = true;
        mStartPosition = transform.localPosition;
        UIPanel p = GetComponent<UIPanel>();
        if (p != null) mStartOffset = p.clipOffset;
    }

    // Scrolls back to where the view started.
    public void ResetPosition()
    {
        Remember();
        transform.localPosition = mStartPosition;
        UIPanel p = GetComponent<UIPanel>();
        if (p != null) p.clipOffset = mStartOffset;
    }
}

// Moves a panel's object towards a target local position, shifting the clip offset the opposite way.
public class SpringPanel : MonoBehaviour
{
    Vector3 mTarget;
    float mStrength = 10f;

    public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
    {
        SpringPanel sp = go.GetComponent<SpringPanel>();
        if (sp == null) sp = go.AddComponent<SpringPanel>();
        sp.mTarget = pos;
        sp.mStrength = strength;
        sp.enabled = true;
        return sp;
    }

    protected void Update()
    {
        Transform t = transform;
        Vector3 before = t.localPosition;
        Vector3 after = Vector3.Lerp(before, mTarget, 1f - Mathf.Exp(-mStrength * Time.deltaTime));
        if (Mathf.Abs(after.x - mTarget.x) + Mathf.Abs(after.y - mTarget.y) + Mathf.Abs(after.z - mTarget.z) < 0.01f)
        {
            after = mTarget;
            enabled = false;
        }
        t.localPosition = after;
        UIPanel p = GetComponent<UIPanel>();
        if (p != null)
        {
            Vector2 co = p.clipOffset;
            p.clipOffset = new Vector2(co.x - (after.x - before.x), co.y - (after.y - before.y));
        }
    }
}

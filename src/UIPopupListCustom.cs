/*
 * A dropdown control that shows the chosen entry from the Items list in Label and, when Icon is
 * set, as a sprite. A click builds a scrolling popup from prefabs, with one row per item. Picking
 * a row writes its string back through Value, plays this object's on-click sounds, runs OnChange
 * and destroys the popup. Value and Index keep _value, _index, the label and the icon in step, so
 * callers set the selection through these properties rather than through the fields.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIPopupListCustom : FormOnClickLockedForMatch
{
    public UISprite Icon;
    public UILabel Label;
    public GameObject PopupScrollViewPrefab;
    public GameObject PopupScrollViewItemPrefab;
    public UIAtlas AtlasIcons;
    /// <summary>
    /// Entries shown in the popup. ItemsIcons is matched to this list by position, and an item with
    /// no icon at its position uses its own text as the sprite name.
    /// </summary>
    public List<string> Items = new List<string>();
    public List<string> ItemsIcons;
    public List<EventDelegate> OnChange = new List<EventDelegate>();

    [SerializeField]
    string _value;
    [SerializeField]
    int _index;

    /// <summary>
    /// Setting a string that is not in Items still shows it, but _index becomes -1. Example: with
    /// Items ["A","B"] and ItemsIcons ["ia"], Value = "B" finds index 1; ItemsIcons.Count 1 is not
    /// above 1, so the icon sprite becomes "B".
    /// </summary>
    public string Value
    {
        get
        {
            return _value;
        }
        set
        {
            _value = value;
            Label.text = value;
            int index = Items.IndexOf(value);
            if (Icon != null)
            {
                Icon.spriteName = (ItemsIcons != null && ItemsIcons.Count > index && index > -1) ? ItemsIcons[index] : value;
            }
            _index = index;
        }
    }

    /// <summary>
    /// The setter needs 0 &lt;= value &lt; Items.Count, because Items[index] is read before
    /// anything else.
    /// </summary>
    public int Index
    {
        get
        {
            return _index;
        }
        set
        {
            int index = value;
            _value = Items[index];
            Label.text = _value;
            if (Icon != null)
            {
                Icon.spriteName = (ItemsIcons != null && ItemsIcons.Count > index && index > -1) ? ItemsIcons[index] : _value;
            }
            _index = index;
        }
    }

    UIPopupListCustom _current;
    GameObject _child;
    Transform _tr;

    void Awake()
    {
        _tr = transform;
        if (Icon != null)
        {
            Icon.atlas = AtlasIcons;
        }
    }

    /// <summary>
    /// An empty serialized value falls back to the first item, and a stored one is assigned again
    /// so the label and icon match it. With no items nothing is set.
    /// </summary>
    void Start()
    {
        if (Application.isPlaying)
        {
            if (string.IsNullOrEmpty(_value))
            {
                if (Items.Count > 0)
                {
                    Value = Items[0];
                }
            }
            else
            {
                Value = _value;
            }
        }
    }

    void Update()
    {
    }

    /// <summary>
    /// The popup object is built once and kept in _child until Close destroys it.
    /// </summary>
    void Show()
    {
        if (_child == null)
        {
            _child = Instantiate(PopupScrollViewPrefab) as GameObject;
            _child.name = "PopupScrollView List";
            _child.layer = gameObject.layer;
        }
        // A click on the first 2D collider found in the popup, such as a backdrop, closes it
        // without selecting anything.
        var collider = _child.GetComponentInChildren<Collider2D>();
        if (collider != null)
        {
            var eventListener = UIEventListener.Get(collider.gameObject);
            eventListener.onClick = (go) => Close();
        }
        var tr = _child.transform;
        // The popup is parented to this control's parent so it sits in the same UI hierarchy, then
        // moved to the world origin.
        tr.parent = _tr.parent;
        tr.position = Vector3.zero;
        tr.localRotation = Quaternion.identity;
        tr.localScale = Vector3.one;
        var grid = tr.GetComponentInChildren<UIGrid>();
        var table = grid.transform;
        // Row width is taken from the width (z) of the clip region of the panel holding the grid,
        // so each row fills the visible area.
        var w = Mathf.RoundToInt(table.GetComponentInParent<UIPanel>().baseClipRegion.z);
        for (int i = 0, imax = Items.Count; i < imax; i++)
        {
            var s = Items[i];
            var go = Instantiate(PopupScrollViewItemPrefab) as GameObject;

            var itemSprite = go.GetComponent<UISprite>();
            itemSprite.width = w;

            var t = go.transform;
            t.parent = table;
            t.localScale = Vector3.one;

            var label = t.FindChild("Label");
            if (label != null)
            {
                label.GetComponent<UILabel>().text = s;
            }

            if (AtlasIcons != null)
            {
                var iconTransform = t.FindChild("Icon");
                if (iconTransform != null)
                {
                    var icon = iconTransform.GetComponent<UISprite>();
                    icon.atlas = AtlasIcons;
                    icon.spriteName = (ItemsIcons != null && ItemsIcons.Count > i) ? ItemsIcons[i] : s;
                }
            }

            // The item string is stored on the listener's parameter, and Select reads it back from
            // there.
            var listener = UIEventListener.Get(go);
            listener.onClick = OnItemClick;
            listener.parameter = s;
        }
        // The grid is laid out once, after every row has been parented to it.
        grid.Reposition();
    }

    void OnItemClick(GameObject go)
    {
        Select(go);
        Close();
    }

    void OnItemPress(GameObject go, bool isPressed)
    {
    }

    /// <summary>
    /// Sets Value first, so the OnChange handlers run last and read the new selection. Only
    /// UIPlaySound components on this control whose trigger is OnClick are played.
    /// </summary>
    void Select(GameObject go)
    {
        var listener = go.GetComponent<UIEventListener>();
        Value = listener.parameter as string;

        var sounds = GetComponents<UIPlaySound>();

        for (int i = 0, imax = sounds.Length; i < imax; ++i)
        {
            UIPlaySound snd = sounds[i];
            if (snd.trigger == UIPlaySound.Trigger.OnClick)
            {
                NGUITools.PlaySound(snd.audioClip, snd.volume, 1f);
            }
        }

        if (EventDelegate.IsValid(OnChange))
        {
            EventDelegate.Execute(OnChange);
        }
    }

    /// <summary>
    /// Does nothing when no popup exists. Clearing _child makes the next Show build a fresh popup
    /// with fresh rows.
    /// </summary>
    public void Close()
    {
        if (_child == null) return;
        Object.Destroy(_child);
        _child = null;
    }

    /// <summary>
    /// Opens the popup when none exists or it is inactive, and closes it when it is showing.
    /// </summary>
    protected override void OnClickNormal()
    {
        if (_child == null)
        {
            Show();
        }
        else
        {
            if (_child.gameObject.activeSelf)
            {
                Close();
            }
            else
            {
                Show();
            }
        }
    }
}

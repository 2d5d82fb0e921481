/*
 * Lays out Widgets side by side across this object's UIWidget, each with equal width and Interval
 * between them.
 */
using UnityEngine;

public class UIBar : MonoBehaviour
{
    public UIWidget[] Widgets;

    private UIWidget _widgetRoot;

    public int Interval = 2;

    private void Awake()
    {
        _widgetRoot = GetComponent<UIWidget>();
        _widgetRoot.Update();
    }


    // Use this for initialization
    void Start()
    {
        if (Widgets.Length == 0)
            return;

        // Example: width 100, three widgets, Interval 2 gives (100 - 4) / 3 = 32 each, centred at
        // -34, 0 and 34; integer division drops any remainder.
        int w = ((int)_widgetRoot.localSize.x - Interval * (Widgets.Length - 1)) / Widgets.Length;
        int pos = -_widgetRoot.width / 2 + w / 2;
        foreach (var item in Widgets)
        {
            var newPos = item.transform.localPosition;
            newPos.x = pos;
            item.transform.localPosition = newPos;
            
            item.width = w;
            pos += w + Interval;
        }

    }
}

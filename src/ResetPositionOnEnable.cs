/*
 * On its first enable, records this object's world position and UIPanel. On each later enable,
 * restores that position and zeroes the panel's clip offset, but only when the object has a
 * UIPanel.
 */
using UnityEngine;

public class ResetPositionOnEnable : MonoBehaviour
{

    bool OriginalValueInit;
    Vector3 OriginalPos;

    Transform t;
    UIPanel pan;

    // Use this for initialization
    void OnEnable()
    {
        if (OriginalValueInit)
        {
            if (pan != null)
            {
                t.position = OriginalPos;
                pan.clipOffset = Vector2.zero;
            }
        }
        else
        {
            t = transform;
            OriginalPos = t.position;
            OriginalValueInit = true;
            pan = GetComponent<UIPanel>();
        }
    }



    void OnDisable()
    {

    }
}

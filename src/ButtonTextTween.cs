/*
 * Recolours a set of labels to follow the state of the UIButton on the same GameObject. It polls
 * that state every frame and repaints only when the state changes.
 */
using UnityEngine;

public class ButtonTextTween : MonoBehaviour
{

    [SerializeField]
    private Color Normal;
    [SerializeField]
    private Color Disabled;
    [SerializeField]
    private Color Hovered;
    [SerializeField]
    private Color Pressed;
    [SerializeField]
    private UILabel[] Labels;

    private UIButton btn;

    private UIButtonColor.State curState;

    // Use this for initialization
    void Start()
    {
        // Needs a UIButton on this GameObject. Start paints once so the labels match the initial
        // state before any change is seen.
        btn = GetComponent<UIButton>();
        curState = btn.state;
        SetColorForCurState();
    }

    // Update is called once per frame
    void Update()
    {
        if (curState != btn.state)
        {
            curState = btn.state;
            SetColorForCurState();
        }
    }

    private void OnHover()
    {

    }

    private void OnPress()
    {

    }

    private void SetColorForCurState()
    {
        // A state without a case here leaves the labels in their last colour.
        switch (curState)
        {
            case UIButtonColor.State.Disabled:
                SetColor(Disabled);
                break;
            case UIButtonColor.State.Hover:
                SetColor(Hovered);
                break;
            case UIButtonColor.State.Normal:
                SetColor(Normal);
                break;
            case UIButtonColor.State.Pressed:
                SetColor(Pressed);
                break;
        }
    }

    private void SetColor(Color color)
    {
        if (Labels != null)
        {
            foreach (var label in Labels)
            {
                // Empty slots in the Labels array are skipped.
                if (label != null)
                {
                    label.color = color;
                }
            }
        }        
    }

}

/*
 * Closes a window by switching back to a previous one; by default the window is this object's
 * parent and the previous one is that window's parent.
 */
using UnityEngine;

public class ButtonWindowClose : MonoBehaviour
{
    [SerializeField]
    private GameObject CurrentWindow;
    [SerializeField]
    private GameObject PreviousWindow;

    // Use this for initialization
    void Start()
    {
        if (CurrentWindow == null)
        {
            CurrentWindow = transform.parent.gameObject;
        }
        if (PreviousWindow == null)
        {
            PreviousWindow = CurrentWindow.transform.parent.gameObject;
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void Close()
    {
        PreviousWindow.SetActive(true);
        CurrentWindow.SetActive(false);
    }

    /// <summary>
    /// Can replace the target at any time; a value set before Start is kept, because Start fills
    /// only null fields.
    /// </summary>
    public void SetPreviousWindow(GameObject pw)
    {
        PreviousWindow = pw;
    }
}

/*
 * Shows one mail row. Assigning Data fills the labels and checkbox, and Update restyles the button
 * every frame from the mail's selected and read flags. Clicks go to the mail page or set the mark
 * flag, and a row still without Data at Start destroys itself.
 */
using UnityEngine;

public class UIMailItem : MonoBehaviour
{
    public UIToggle Checkbox;
    public UILabel LabelAuthor;
    public UILabel LabelOccupation;
    public UILabel LabelSubject;
    public UILabel LabelDate;

    private DataMail _data;
    private UIButton _button;

    [SerializeField] private Color ColorRead;
    [SerializeField] private Color colorNew;

    /// <summary>
    /// The setter repaints immediately, so the value must not be null.
    /// </summary>
    public DataMail Data
    {
        get { return _data; }
        set
        {
            _data = value;
            Repaint();
        }
    }

	void Awake ()
	{
        _button = GetComponent<UIButton>();
	}

    void Start()
    {
        if (Data == null)
        {
            // Rows that never received a mail are removed rather than shown empty.
            Destroy(gameObject);
            return;
        }
    }
	
	// Update is called once per frame
    void Update()
    {
        if (Data == null) return;
	    // Selected takes priority over unread: a selected unread mail shows Hover, and an
	    // unselected unread one uses the Disabled look.
	    if (Data.IsSelected)
	    {
            _button.SetState(UIButtonColor.State.Hover, false);
	    }
        else if (!Data.IsRead)
	    {
            _button.SetState(UIButtonColor.State.Disabled, false);
	    }
        else
        {
            _button.SetState(UIButtonColor.State.Normal, false);
        }
    }

    public void OnCheckboxClick()
    {
        // Copies the toggle's state into the mail's mark flag.
        Data.IsMarked = Checkbox.value;
    }

    void Repaint()
    {
        LabelAuthor.text = Data.From;
        LabelOccupation.text = Data.FromProfession;
        // Day and abbreviated month, formatted with the mail's culture.
        LabelDate.text = Data.Date.ToString("dd MMM", DataMail.cultureRu);
        LabelSubject.text = Data.Subject;
        Checkbox.value = Data.IsMarked;
    }

    public void OnClick()
    {
        UIPageMail.Instance.OnMessageClick(Data);
    }
}

/*
 * While FootballManager.IsMatchTime is true, a click on this button shows the locked-for-match
 * alert (when one is set) and redraws the current-match alert instead of its normal action;
 * otherwise it behaves as a plain UIButton.
 */
using UnityEngine;

public class ButtonLockedInMatch : UIButton
{
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    bool Locked
    {
        get { return FootballManager.IsMatchTime; }
    }

    protected override void OnClick()
    {
        if (Locked)
        {
            if (FootballManager.Instance.LockedForMatchAlert != null)
            {
                FootballManager.Instance.LockedForMatchAlert.Show();
            }
            UICurrentMatchAlert.instance.MatchNextRedraw();
        }
        else
        {
            base.OnClick();
        }
    }
}

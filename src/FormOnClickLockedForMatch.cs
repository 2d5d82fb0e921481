/*
 * Base for clickable widgets that are blocked during match time: during a match OnClick shows the
 * locked alert and redraws the current-match alert, and outside match time it calls the subclass's
 * OnClickNormal.
 */
using UnityEngine;

public abstract class FormOnClickLockedForMatch : UIWidgetContainer
{
    protected abstract void OnClickNormal();

    public void OnClick()
    {
        if (FootballManager.IsMatchTime)
        {
            if (FootballManager.Instance.LockedForMatchAlert != null)
            {
                FootballManager.Instance.LockedForMatchAlert.Show();
            }
            UICurrentMatchAlert.instance.MatchNextRedraw();
        }
        else
        {
            OnClickNormal();
        }
    }
}

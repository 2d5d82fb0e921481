/*
 * Alert that shows a given or localized, formatted message and refreshes the manager name and flag
 * through the base class.
 */
using UnityEngine;

public class SimpleAlertWindow : UIRestBoostAlert
{
    public void Repaint(string message)
    {
        alertLabel.text = message;
        RepaintManager();
    }

    public void ApplyStringVariable(string key, string substring)
    {
        // substring fills {0} in the localized text; text without a placeholder is shown
        // unchanged.
        Repaint(string.Format(Localization.Get(key), substring));
    }

}

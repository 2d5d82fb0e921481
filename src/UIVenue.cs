/*
 * Shows whether the current match, or else the club's last match, is played at home. A home match
 * gets a fixed "+5%" value label.
 */
using UnityEngine;

public class UIVenue : MonoBehaviour
{
    public UILabel lblTitle;
    public UILabel lblValue;
    private void Start(){}
    private void Update(){}
    /// <summary>
    /// When neither match exists, the labels keep their previous text.
    /// </summary>
    private void OnEnable()
    {
        DataMatch match = FootballManager.Instance.curMatch;
        if (match == null)
        {
            match = FootballManager.ClubCurrent.lastMatch;
        }
        if (match != null)
        {
            if (match.isGuestArena)
            {
                lblTitle.text = Localization.Get("It is a guest match");
                lblValue.gameObject.SetActive(false);
            }
            else
            {
                lblTitle.text = Localization.Get("For the home team");
                lblValue.gameObject.SetActive(true);
                lblValue.text = "+5%";
            }
        }
    }
}

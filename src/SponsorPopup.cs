/*
 * Holds the widgets for one sponsor offer and fills them from the sponsor. The sponsor kind sets
 * both the title text and the icon sprite name, the payment is shown in human-readable form, and
 * the duration is shown as plain text.
 */
using System;
using UnityEngine;

[Serializable]
public class SponsorPopup
{
    public Sponsor sponsor;
    public GameObject go;
    public UILabel offer;
    public UISprite icon;
    public UILabel price;
    public UILabel tittle;
    public UILabel timeLeft;

    private void OnEnable()
    {
        Repaint();
    }

    public void Repaint()
    {
        tittle.text = sponsor.sponsor.ToString();
        price.text = string.Empty + Utils.ToHumanReadableString(sponsor.payment, false);
        icon.spriteName = sponsor.sponsor.ToString();
        timeLeft.text = sponsor.duration.ToString();
    }
}

/*
 * Base alert for rest boosts and similar prompts. It draws the hired assistant manager's name and
 * the club flag, picks its text by how many rest packs the club has, and raises OnOk or OnCancel
 * before hiding itself.
 */
using System;
using System.Linq;
using UnityEngine;

public class UIRestBoostAlert : MonoBehaviour
{
    public UISprite flagSprite;
    public UILabel alertLabel;
    public UILabel okLabel;
    public UILabel nameLabel;
    public bool Subscribed;

    public event Action OnOk;
    public event Action OnCancel;

    public void RepaintManager()
    {
        // Takes the first hired assistant manager in allPersonal's order; if none is hired,
        // nameLabel keeps its old text.
        for (var i = 0; i < DataClub.instance.allPersonal.Count; i++)
        {
            var personal = DataClub.instance.allPersonal.ElementAt(i).Value;
            if (personal.isHired && personal.type == PersonalPositions.AssistantManager)
            {
                nameLabel.text = personal.name;
                break;
            }
        }

        if (flagSprite != null)
        {
            flagSprite.spriteName = ((int) DataClub.instance.Country).ToString(Utils.CultureInvariant);
        }
    }

    public void Repaint()
    {
        RepaintManager();

        // More than four packs shows the boost info with OK; four or fewer, e.g. 4, shows the
        // no-packs text with TO BANK.
        if (DataClub.instance.restPack > 4)
        {
            if (alertLabel != null)
            {
                alertLabel.text = Localization.Get("Rest boost info");
            }
            if (okLabel != null)
            {
                okLabel.text = Localization.Get("OK");
            }
        }
        else
        {
            if (alertLabel != null)
            {
                alertLabel.text = Localization.Get("Rest boost no packs");
            }
            if (okLabel != null)
            {
                okLabel.text = Localization.Get("TO BANK");
            }
        }
        gameObject.SetActive(true);
    }

    public void OkButtonPress()
    {
        // Handlers run before the alert hides; with no subscribers it just hides.
        if (OnOk != null) OnOk.Invoke();
        gameObject.SetActive(false);
    }

    public void OkCancelPress()
    {
        if (OnCancel != null) OnCancel.Invoke();
        gameObject.SetActive(false);
    }
}

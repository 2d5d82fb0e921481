/*
 * Shows the footballer assigned to one set-piece role (captain, corner, free kick or penalty) at
 * slot CollectionId of the matching DataClub array: the country flag and full name, or the "Select
 * player" placeholder with flag "0". It redraws on OnEnable and whenever UpdateVisual is called.
 */
using UnityEngine;

public class TacticPositionButton : MonoBehaviour
{
    [SerializeField]
    internal TacticPosition Position;
    [SerializeField]
    internal int CollectionId;

    [SerializeField]
    UISprite flagSprite;
    [SerializeField]
    UILabel nameLabel;

    UILocalize localize;
    long footballerId = -1;
    string prevtext = string.Empty;
    bool needRepaint = true;

    void Start()
    {
        localize = nameLabel.gameObject.GetComponent<UILocalize>();
    }

    void OnEnable()
    {
        UpdateVisual();
    }

    internal void UpdateVisual()
    {
        // OnEnable can run before Start in Unity, so the UILocalize component is fetched here when
        // it is still null.
        if (localize == null)
        {
            localize = nameLabel.gameObject.GetComponent<UILocalize>();
        }
        localize.key = "Select player";
        flagSprite.spriteName = "0";

        footballerId = GetFootballerId();

        // Ids of 0 or less and ids missing from DataFootballer.All both fall to the placeholder; a
        // stored 0 or the -1 from GetFootballerId shows "Select player".
        if (footballerId > 0 && DataFootballer.All.ContainsKey(footballerId))
        {
            var flagId = ((int)DataFootballer.All[footballerId].Country).ToString(Utils.CultureInvariant);
            var fullName = DataFootballer.All[footballerId].NameFull;
            flagSprite.spriteName = flagId;
            localize.key = fullName;
            nameLabel.text = fullName;
        }
        else
        {
            localize.key = "Select player";
            nameLabel.text = Localization.Get(localize.key);
            flagSprite.spriteName = "0";
        }

        UIButton btn = GetComponent<UIButton>();
        btn.isEnabled = true;
        btn.enabled = true;
    }

    /// <summary>
    /// Picks the array that matches Position and returns its entry at CollectionId. It returns -1
    /// when that array is null, when it is too short, or when Position is another value; for
    /// example, CornerKickers of length 2 with CollectionId 2 gives -1.
    /// </summary>
    long GetFootballerId()
    {
        switch (Position)
        {
            case TacticPosition.Captain:
                if (DataClub.instance.Captains != null && DataClub.instance.Captains.Length > CollectionId)
                {
                    return DataClub.instance.Captains[CollectionId];
                }
                break;
            case TacticPosition.Corner:
                if (DataClub.instance.CornerKickers != null && DataClub.instance.CornerKickers.Length > CollectionId)
                {
                    return DataClub.instance.CornerKickers[CollectionId];
                }
                break;
            case TacticPosition.Freekick:
                if (DataClub.instance.FreeKickers != null && DataClub.instance.FreeKickers.Length > CollectionId)
                {
                    return DataClub.instance.FreeKickers[CollectionId];
                }
                break;
            case TacticPosition.Penalty:
                if (DataClub.instance.PenaltyTakers != null && DataClub.instance.PenaltyTakers.Length > CollectionId)
                {
                    return DataClub.instance.PenaltyTakers[CollectionId];
                }
                break;
        }
        // The -1 fallback sends UpdateVisual into the placeholder branch.
        return -1;
    }
}

/*
 * Shows the footballer chosen as automatic substitute for one slot: a flag sprite named after the
 * footballer's country number and the full name, or the "Select player" placeholder with flag "0"
 * when the slot holds -1 or less. UIAutosubsController assigns the slot and calls UpdateVisual
 * after a pick, and OnEnable redraws as well.
 */
using UnityEngine;

public class AutosubPositionButton : MonoBehaviour
{
    [SerializeField]
    UISprite flagSprite;
    [SerializeField]
    UILabel nameLabel;

    internal PositionsForAutosubs PositionForAutosub;

    string prevtext = string.Empty;
    UILocalize localize;
    bool needRepaint = true;

    void Start()
    {
        localize = nameLabel.gameObject.GetComponent<UILocalize>();
    }

    void Update()
    {
    }

    void OnEnable()
    {
        UpdateVisual();
    }

    internal void UpdateVisual()
    {
        if (localize == null)
        {
            // OnEnable can run before Start in Unity, so the UILocalize component is fetched here
            // when it is still null.
            localize = nameLabel.gameObject.GetComponent<UILocalize>();
        }
        localize.key = "Select player";
        flagSprite.spriteName = "0";

        var id = DataClub.AutosubFootballers[PositionForAutosub];

        if (id > -1)
        {
            var flagId = ((int)DataFootballer.All[id].Country).ToString(Utils.CultureInvariant);
            var fullName = DataFootballer.All[id].NameFull;
            flagSprite.spriteName = flagId;
            localize.key = fullName;
            nameLabel.text = fullName;
        }
        else
        {
            localize.key = "Select player";
            // The placeholder text is looked up through Localization.Get with the key rather than
            // set literally.
            nameLabel.text = Localization.Get(localize.key);
            flagSprite.spriteName = "0";
        }

        // Every redraw leaves the button component enabled and clickable.
        UIButton btn = GetComponent<UIButton>();
        btn.isEnabled = true;
        btn.enabled = true;
    }

    void LateUpdate()
    {
    }
}

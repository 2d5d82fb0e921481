/// <summary>
/// Holds the UI references for one bidder entry. SetRound shows the initial-round text for round 1,
/// and for a later round n the knockout text followed by n - 1.
/// </summary>
public class UIBidder : UnityEngine.MonoBehaviour {
    public TransferCustomer bidder;
    public UILabel myName;
    public UILabel clubName;
    public UILabel offer;
    public UILogoShop logo;
    public UILabel Number;
    public UISprite NumberBG;

    [UnityEngine.SerializeField]
    private UILabel RoundLabel;

    [UnityEngine.SerializeField]
    internal UISprite RoundSprite;
    public UISprite FlagSprite;

    public void SetRound(int round)
    {
        if (round == 1)
        {
            RoundLabel.text = Localization.Get("Initial round");
        }
        else
        {
            RoundLabel.text = Localization.Get("Knockout Round") + (round - 1);
        }
    }
}

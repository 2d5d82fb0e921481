/*
 * Confirmation popup for sponsor deals. Set stores the target id, fills and shows the purchase
 * panel and hooks up the OK button. A click on OK sends the matching server command and then
 * closes the popup.
 */
using UnityEngine;
using Sfs2X.Entities.Data;

public class UISponsorPopup : MonoBehaviour {

	private long idLong;
	public PurchaseUI purchaseUI;
    [SerializeField]
    private UIButton OkButton;
	public UILabel money;
	public UILabel timeLeft;
	public UILabel buttonLabel;
	public UISprite moneySym;
	public UISprite icon;
	
	public static UISponsorPopup instance;

	/// <summary>
	/// Registers the static instance and starts hidden, so it can be shown later through Set.
	/// </summary>
	void Awake()
	{
        instance = this;
		gameObject.SetActive(false);
	}

	private string stringValue;
	public void Set(long _id = 0, string _objectDescr = "", PurchaseType _purchaseType = PurchaseType.none)
	{
		idLong = _id;
        
        switch (_purchaseType)
		{
		case PurchaseType.sponsorRelease:
			break;
		case PurchaseType.sponsorSign:
			break;
		case PurchaseType.personalSign:
			break;
		case PurchaseType.personalUpgrade:
			break;
        }

		stringValue = string.Empty;
		purchaseUI.purchaseType = _purchaseType;
		purchaseUI.objectDescr.text = _objectDescr;
		purchaseUI.go.SetActive (true);
        // Purchase is added before DisableThis, so the request goes out before the handler list is
        // cleared.
        OkButton.onClick.Add (new EventDelegate(this, "Purchase"));
        OkButton.onClick.Add(new EventDelegate(this, "DisableThis"));
	}

    public void Purchase()
    {
        // Only sponsor release and sponsor sign send anything; other purchase types do nothing
        // here.
        switch (purchaseUI.purchaseType)
        {
		case PurchaseType.sponsorRelease:
			ISFSObject releaseData = new SFSObject();
			releaseData.PutLong("sponsorId", idLong);
			SmartFoxConnector.Send ("sponsorship.release", releaseData);
				break;
		case PurchaseType.sponsorSign:
			MusicController.instance.Play("Sponsor");
			ISFSObject signData = new SFSObject();
			signData.PutLong("sponsorId", idLong);
			SmartFoxConnector.Send ("sponsorship.sign", signData);
				break;
        }
    }

    public void DisableThis()
    {
        OkButton.gameObject.SetActive(true);
        // Clearing here lets the next Set start from an empty handler list.
        OkButton.onClick.Clear();
        gameObject.SetActive(false);
    }
}

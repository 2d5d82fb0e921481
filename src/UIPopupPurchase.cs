using UnityEngine;

/// <summary>
/// Fields of the confirmation panel, bound in the inspector.
/// </summary>
[System.Serializable]
public class PurchaseUI
{
    public GameObject go;
    public UILabel actionDescr;
    public UILabel objectDescr;
    public PurchaseType purchaseType;
}

[System.Serializable]
public class PurchaseStateUI
{
    public GameObject go;
    public UILabel purchaseStateDescr;
}

public class UIPopupPurchase : MonoBehaviour
{
    public PurchaseUI purchaseUI;
    public PurchaseStateUI purchaseStateUI;
    /// <summary>
    /// Lazily created from the PurchasePopup resource the first time inst is read.
    /// </summary>
    public static UIPopupPurchase _inst;

    int id;
    long idLong;
    string stringValue;

    [SerializeField]
    UIButton OkButton;

    public static UIPopupPurchase inst
    {
        get
        {
            if (_inst == null)
            {
                _inst = (Instantiate(Resources.Load("PurchasePopup")) as GameObject).GetComponent<UIPopupPurchase>();
            }
            return _inst;
        }
    }

    public static void Open(int _id = 0, string _actionDescr = "", string _objectDescr = "", string _icon = "", PurchaseType _purchaseType = PurchaseType.none, string _stringValue = "")
    {
        // Reading inst makes sure the popup exists before Set is called on it.
        inst.ToString();
        // The string value passed in is not forwarded; Set always receives an empty string here.
        inst.Set(_id, _actionDescr, _objectDescr, _icon, _purchaseType, string.Empty);
    }

    public static void Open(long _id = 0, string _actionDescr = "", string _objectDescr = "", string _icon = "", PurchaseType _purchaseType = PurchaseType.none, string _stringValue = "")
    {
        inst.ToString();
        inst.Set(_id, _actionDescr, _objectDescr, _icon, _purchaseType, string.Empty);
    }

    /// <summary>
    /// The int id overload stores only id, which Purchase reads for shopItem.
    /// </summary>
    public void Set(int _id = 0, string _actionDescr = "", string _objectDescr = "", string _icon = "", PurchaseType _purchaseType = PurchaseType.none, string _stringValue = "")
    {
        id = _id;

        switch (_purchaseType)
        {
            case PurchaseType.buildingUpgrade:
                break;
            case PurchaseType.forents:
                break;

            case PurchaseType.logo:
                break;

            case PurchaseType.money:
                break;

            case PurchaseType.shirt:
                break;

        }

        if (_purchaseType == PurchaseType.forents)
        {
            // For forents the product id becomes "forents" followed by the string value; because
            // Open passes an empty string, this is just "forents".
            stringValue = string.Format("forents{0}", _stringValue);
        }

        purchaseUI.purchaseType = _purchaseType;
        purchaseUI.actionDescr.text = _actionDescr;
        purchaseUI.objectDescr.text = _objectDescr;
        purchaseUI.go.SetActive(true);
        purchaseUI.go.SendMessage("RepaintManager", SendMessageOptions.DontRequireReceiver);


        // Handlers are added, never replaced, so every Set call stacks more delegates until
        // DisableThis or DisableObject clears them.
        OkButton.onClick.Add(new EventDelegate(this, "Purchase"));
        OkButton.onClick.Add(new EventDelegate(this, "DisableThis"));
        OkButton.gameObject.SetActive(true);
    }
    /// <summary>
    /// The long id overload stores only idLong, used by the sponsor and staff requests.
    /// </summary>
    public void Set(long _id = 0, string _actionDescr = "", string _objectDescr = "", string _icon = "", PurchaseType _purchaseType = PurchaseType.none, string _stringValue = "")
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

        stringValue = _stringValue;
        purchaseUI.purchaseType = _purchaseType;
        purchaseUI.actionDescr.text = _actionDescr;
        purchaseUI.objectDescr.text = _objectDescr;
        purchaseUI.go.SetActive(true);
        // Without DontRequireReceiver, this call logs an error when nothing on the panel handles
        // RepaintManager.
        purchaseUI.go.SendMessage("RepaintManager");

        OkButton.onClick.Add(new EventDelegate(this, "Purchase"));
        OkButton.onClick.Add(new EventDelegate(this, "DisableThis"));
    }

    /// <summary>
    /// Repurposes the panel so that OK leads to the forints shop; a none purchase type makes
    /// Purchase do nothing.
    /// </summary>
    public void SetNoForints()
    {
        purchaseUI.purchaseType = PurchaseType.none;
        purchaseUI.actionDescr.text = DataClub.instance.ManagerNameFull;
        purchaseUI.objectDescr.text = Localization.Get("No forints");
        purchaseUI.go.SetActive(true);
        purchaseUI.go.SendMessage("RepaintManager");

        OkButton.onClick.Add(new EventDelegate(this, "GoToBuyingForints"));
        OkButton.onClick.Add(new EventDelegate(this, "DisableThis"));
    }

    public void SetNoMoney()
    {
        purchaseUI.purchaseType = PurchaseType.none;
        purchaseUI.actionDescr.text = DataClub.instance.ManagerNameFull;
        purchaseUI.objectDescr.text = Localization.Get("No money");
        purchaseUI.go.SetActive(true);
        purchaseUI.go.SendMessage("RepaintManager");

        OkButton.onClick.Add(new EventDelegate(this, "GoToBuyingMoney"));
        OkButton.onClick.Add(new EventDelegate(this, "DisableThis"));
    }

    private void GoToBuyingForints()
    {
        FootballManager.Instance.WndIngame.GetComponent<UITabManager>().GoToPage(7);
        UIShop.instance.OpenForents();
    }

    private void GoToBuyingMoney()
    {
        FootballManager.Instance.WndIngame.GetComponent<UITabManager>().GoToPage(7);
        UIShop.instance.OpenMoneys();
    }

    /// <summary>
    /// Sends the request that matches the type kept from the last Set; logo, money and shirt do
    /// nothing, and the result arrives later through SuccessfullPurchase or UnsuccessfullPurchase.
    /// </summary>
    public void Purchase()
    {
        switch (purchaseUI.purchaseType)
        {
            case PurchaseType.buildingUpgrade:
                DataClub.infrastructure.Boost(DataClub.instance.clubId);
                UIPageBuild.instance.RefreshAllBuildings();
                break;

            case PurchaseType.forents:
                MusicController.instance.Play("Forents");
                UIShop.instance.BuyProductID(stringValue);
                break;

            case PurchaseType.logo:
                break;

            case PurchaseType.money:
                break;

            case PurchaseType.shirt:
                break;

            case PurchaseType.sponsorRelease:
                var objRelease = new Sfs2X.Entities.Data.SFSObject();
                objRelease.PutLong("sponsorId", idLong);
                SmartFoxConnector.Send("sponsorship.release", objRelease);
                break;

            case PurchaseType.sponsorSign:
                MusicController.instance.Play("Sponsor");
                var objSign = new Sfs2X.Entities.Data.SFSObject();
                objSign.PutLong("sponsorId", idLong);
                SmartFoxConnector.Send("sponsorship.sign", objSign);
                break;

            case PurchaseType.personalSign:
                var objHire = new Sfs2X.Entities.Data.SFSObject();
                objHire.PutInt("clubid", DataClub.instance.clubId);
                objHire.PutLong("personalid", idLong);
                SmartFoxConnector.Send("staff.hire", objHire);
                break;
            case PurchaseType.personalUpgrade:
                MusicController.instance.Play("SpecialistUp");
                var objUpgrade = new Sfs2X.Entities.Data.SFSObject();
                objUpgrade.PutInt("clubid", DataClub.instance.clubId);
                objUpgrade.PutLong("personalid", idLong);
                SmartFoxConnector.Send("staff.getbetter", objUpgrade);
                break;
            case PurchaseType.shopItem:
                var obj = new Sfs2X.Entities.Data.SFSObject();
                obj.PutInt("itemid", id);
                obj.PutInt("clubid", DataClub.instance.clubId);
                SmartFoxConnector.Send("shop.buy", obj);
                break;
        }
    }

    /// <summary>
    /// Hides OK, so only the closing path provided by the panel dismisses the result.
    /// </summary>
    public void SuccessfullPurchase()
    {
        purchaseUI.actionDescr.text = DataClub.instance.ManagerNameFull;
        purchaseUI.objectDescr.text = Localization.Get("Purchase successful");
        OkButton.gameObject.SetActive(false);
        purchaseUI.go.SetActive(true);
        purchaseUI.go.SendMessage("RepaintManager");

    }
    public void UnsuccessfullPurchase(string message = "")
    {
        purchaseUI.actionDescr.text = DataClub.instance.ManagerNameFull;
        purchaseUI.objectDescr.text = Localization.Get("Purchase failed");

        // An empty message shows only the generic failure text; a message is appended after a
        // colon.
        if (message != string.Empty)
        {
            purchaseUI.objectDescr.text += ": " + message;
        }

        OkButton.gameObject.SetActive(false);
        purchaseUI.go.SetActive(true);
        purchaseUI.go.SendMessage("RepaintManager");
    }

    /// <summary>
    /// Resets OK to visible with no handlers, so the next Set starts clean.
    /// </summary>
    public void DisableObject(GameObject target)
    {
        OkButton.gameObject.SetActive(true);
        OkButton.onClick.Clear();
        if (target == gameObject)
        {
            purchaseUI.go.SetActive(false);
        }
        else
        {
            target.SetActive(false);
        }
    }

    void DisableThis()
    {
        OkButton.gameObject.SetActive(true);
        OkButton.onClick.Clear();
        purchaseUI.go.SetActive(false);
    }

    /// <summary>
    /// Sends a store receipt to the server for validation together with the product id and the
    /// current club id.
    /// </summary>
    public void CheckMyBill(string productIdentifier, string originalJson)
    {
        var obj = new Sfs2X.Entities.Data.SFSObject();
        obj.PutUtfString("productIdentifier", productIdentifier);
        obj.PutUtfString("encodeReceipt", originalJson);
        obj.PutInt("userID", FootballManager.ClubCurrent.clubId);
        obj.PutInt("store", 1);
        SmartFoxConnector.Send("check.validate", obj);
    }
}

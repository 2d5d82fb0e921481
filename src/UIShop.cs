/*
 * Drives the shop screen. It sends shop requests through SmartFoxConnector and takes the replies
 * in Handler, then lays the returned packs out in paged grids of eight cells using the
 * FillGridWithItems coroutine. It also acts as the Unity IAP store listener: the first "forents"
 * reply registers one consumable product per pack, and each completed purchase's receipt is parsed
 * and passed to FootballManager's purchase popup. The shared backButtonDelegate decides where the
 * grid's back cell leads. Entry points such as OpenStorage and the PreparePageFor methods set it
 * before a fill, and OpenTopMenu clears it. OnEnable picks the first view from flags that are set
 * before the object is enabled.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Linq;
using System.Collections.Generic;
using Sfs2X.Util;
using Sfs2X.Entities.Data;
using UnityEngine.Purchasing;

public class UIShop : MonoBehaviour, IStoreListener
{
    /// <summary>
    /// When false, OpenForents builds its pack list locally and InitializePurchasing builds product
    /// ids from pack counts instead of platformShopId; both paths read this flag, so the ids
    /// registered with the store match the packs shown.
    /// </summary>
    public static bool FORENTS_ON_SERVER = false;

    public UIShopPack itemPref;
    public GameObject backItemPref;
    public GameObject bankItemEmptyPref;
    public GameObject freeItemPref;
    public GameObject buyItemPref;
    public GameObject scroll;
    public UIPageIndicator pageIndicator;
    public GameObject storagePopup;
    public UILocalize storagePopupLabel;
    public UIShopPack selectedPack;
    public UITShirt selectedShirt;
    public UILogo selectedLogo;
    public UIPopupList offersPopup;
    public UIPopupList heatlthPacksPopup;
    public GameObject topMenu;
    public GameObject kitMenu;
    public GameObject itemList;
    public UIGrid itemListPages;
    public UIGrid shopGrid;
    public GameObject busyIndicator;
    /// <summary>
    /// Assigned in Awake, so it refers to the most recently awakened shop.
    /// </summary>
    public static UIShop instance;
    //FOR IAP
    public static IStoreController m_StoreController;          // The Unity Purchasing system.
    private static IExtensionProvider m_StoreExtensionProvider; // The store-specific Purchasing subsystems.

    /// <summary>
    /// Shape of the receipt JSON read in ProcessPurchase; JsonUtility maps fields by name, so these
    /// names must match the receipt's keys exactly.
    /// </summary>
    [Serializable]
    public class GoogleReply
    {
        public string Store;
        public string TransactionID;
        public string Payload;
    }
    /// <summary>
    /// The receipt's Payload is itself a JSON string, and ProcessPurchase parses it a second time
    /// into this type.
    /// </summary>
    [Serializable]
    public class GooglePayload
    {
        public string json;
        public string signature;
    }
    //FOR IAP

    private string commandRests = "shop.rests";
    private string commandMorale = "shop.morale";
    private string commandTreatments = "shop.treatments";

    ISFSObject emptySFSObject = new SFSObject();
    /// <summary>
    /// Stored by RememberFootballerWeWantToHeal together with footballerPage.
    /// </summary>
    private long footballerId;
    /// <summary>
    /// Chooses which kit list RequestHealthPacksForFootballer opens.
    /// </summary>
    private HealType healType;
    /// <summary>
    /// Target of the grid's back cell; null means FillGridWithItems wires it to OpenTopMenu.
    /// </summary>
    private EventDelegate backButtonDelegate;
    private UIPageTeamPageFootballer footballerPage;
    /// <summary>
    /// Read once by OnEnable and cleared there, so it affects only the next enable.
    /// </summary>
    private bool remeberFootballer = false;
    /// <summary>
    /// Same one-shot rule as remeberFootballer, but checked after it in OnEnable.
    /// </summary>
    public bool openStorage = false;

    #region IAP
    /// <summary>
    /// Both references are assigned together in OnInitialized, so they are either both set or both
    /// null.
    /// </summary>
    bool IsInitialized()
    {
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }


    /// <summary>
    /// Registers one consumable product for each pack in the reply's "items" array, then starts
    /// Unity IAP. Initialization is asynchronous and reports back through OnInitialized or
    /// OnInitializeFailed. When the store is already set up, the call does nothing.
    /// </summary>
    public void InitializePurchasing(ISFSObject data)
    {
        Debug.Log("InitializePurchasing");
        // If we have already connected to Purchasing ...
        if (IsInitialized())
        {
            // ... we are done here.
            Debug.Log("InitializePurchasing: already initialized");
            return;
        }

        ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

        //get coin values
        ShopItemPack[] items = ShopItemPack.FromSFSArray(data.GetSFSArray("items"));
        for (int i = 0; i < items.Length; i++)
        {
            // In local mode the id is the prefix plus the pack count, so a pack with count 99
            // registers as "forents99".
            string currentId = FORENTS_ON_SERVER ? items[i].platformShopId : string.Format("forents{0}", items[i].count);    //Google max bills (9) => we can add a prefix for id's if necessary
            Debug.Log("added product: "+currentId);
            builder.AddProduct(currentId, ProductType.Consumable);
        }
        UnityPurchasing.Initialize(this, builder);
        Debug.Log("InitializePurchasing: UnityPurchasing.Initialize");
    }

    /// <summary>
    /// Starts an asynchronous purchase. The result arrives later in ProcessPurchase or
    /// OnPurchaseFailed, not as a return value. A missing product, a product that is not available,
    /// or an uninitialized store is only logged, and exceptions are caught and logged so that the
    /// UI caller is not interrupted.
    /// </summary>
    public void BuyProductID(string productId)
    {
        // If Purchasing has been initialized ...
        try
        {
            if (IsInitialized())
            {
                // ... look up the Product reference with the general product identifier and the Purchasing system's products collection.
                Product product = m_StoreController.products.WithID(productId);

                // If the look up found a product for this device's store and that product is ready to be sold ... 
                if (product != null && product.availableToPurchase)
                {
                    Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));// ... buy the product.  Expect a response either through ProcessPurchase or OnPurchaseFailed asynchronously.
                    m_StoreController.InitiatePurchase(product);
                }
                else
                {
                    Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
                }
            }
            // Otherwise ...
            else
            {
                // ... report
                Debug.Log("BuyProductID FAIL. Not initialized.");
            }
        }
        catch (Exception e)
        {
            Debug.Log("BuyProductID: FAIL. Exception during purchase. " + e);
        }
    }

    // Restore purchases previously made by this customer.  Some platforms automatically restore purchases.  Apple currently requires explicit purchase restoration for IAP.
    public void RestorePurchases()
    {
        // If Purchasing has not yet been set up ...
        if (!IsInitialized())
        {
            Debug.Log("RestorePurchases FAIL. Not initialized.");
            return;
        }

        // If we are running on an Apple device ... 
        if (Application.platform == RuntimePlatform.IPhonePlayer ||
            Application.platform == RuntimePlatform.OSXPlayer)
        {
            Debug.Log("RestorePurchases started ...");

            // Fetch the Apple store-specific subsystem.
            var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();

            // Begin the asynchronous process of restoring purchases.  Expect a confirmation response in the Action<bool> below, and ProcessPurchase if there are previously purchased products to restore.
            apple.RestoreTransactions((result) => {
                Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
                // The first phase of restoration. If no more responses are received on ProcessPurchase then no purchases are available to be restored.
            });
        }
        // Otherwise ...
        else
        {
            Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
        }
    }


    //  
    // --- IStoreListener
    //

    //called when the store is initialized
    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        // Called by Unity IAP after the Initialize call in InitializePurchasing succeeds.
        Debug.Log("OnInitialized: PASS");
        // Purchasing has succeeded initializing. Collect our Purchasing references.
        m_StoreController = controller;
        // Both references are stored before the broadcast, so any receiver that reads
        // m_StoreController already finds it set.
        m_StoreExtensionProvider = extensions;

        //call the open shop
        BroadcastMessage("updatePriceFromStore", SendMessageOptions.DontRequireReceiver);

    }


    /// <summary>
    /// Only logs. The store references stay null, so BuyProductID reports "Not initialized", and
    /// Handler calls InitializePurchasing again on the next "forents" reply.
    /// </summary>
    public void OnInitializeFailed(InitializationFailureReason error)
    {
        // Purchasing set-up has not succeeded. Check error for reason. Consider sharing this reason with the user.
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }

    //calls after pass the payment
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        // Reads the receipt in two steps: the outer JSON gives Payload, and Payload gives the
        // inner json, which is sent to CheckMyBill along with the product id. Returning Complete
        // tells Unity IAP that the purchase is finished.
        Debug.Log("IAP purchased: " + args.purchasedProduct.definition.id);

        GoogleReply google = JsonUtility.FromJson<GoogleReply>(args.purchasedProduct.receipt);
        GooglePayload g = JsonUtility.FromJson<GooglePayload>(google.Payload);
        Debug.Log("JSON: " + g.json);

        FootballManager.Instance.purchasePopup.CheckMyBill(args.purchasedProduct.definition.id, g.json);
        FootballManager.Instance.purchasePopup.SuccessfullPurchase();

        // ClubCurrent can be null here, so the club refresh is skipped in that case.
        if (FootballManager.ClubCurrent != null)
        {
            FootballManager.ClubCurrent.Update();
        }

        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}",
            product.definition.storeSpecificId, failureReason));
    }
    
    #endregion

    // Use this for initialization
    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Chooses the first view in priority order: the remembered footballer's kit list, then
    /// storage, then the top menu. Each flag is cleared as it is used.
    /// </summary>
    void OnEnable()
    {
        if (remeberFootballer)
        {
            remeberFootballer = false;
            RequestHealthPacksForFootballer();
        }
        else if (openStorage)
        {
            openStorage = false;
            OpenStorage();
        }
        else
        {
            OpenTopMenu();
        }
    }

    /// <summary>
    /// shopGrid is itself a child of itemListPages and is kept as the first page. Every other page
    /// is destroyed, along with every child of shopGrid.
    /// </summary>
    void CleanGrid()
    {
        foreach (Transform page in itemListPages.transform)
        {
            if (page != shopGrid.transform)
                Destroy(page.gameObject);
        }

        foreach (Transform pack in shopGrid.transform)
        {
            Destroy(pack.gameObject);
        }
    }

    /// <summary>
    /// Destroys the packs currently under shopGrid before dispatching. An unrecognised cmd
    /// therefore leaves the first page without packs and repaints nothing.
    /// </summary>
    public void Handler(string cmd, ISFSObject data)
    {
        Debug.Log("Server reply: " + cmd);

        UIShopPack[] packs = shopGrid.GetComponentsInChildren<UIShopPack>();
        for (int i = 0; i < packs.Length; i++)
            Destroy(packs[i].gameObject);
        switch (cmd)
        {
            case "new":
            case "onsale":
            case "logos":
            case "shirts":
            case "treatments":
            case "rests":
            case "morale":
            case "moneys":
                {
                    Repaint(data);
                    break;
                }
            case "forents":
                {
                    // The store is initialized from the first "forents" reply because that reply
                    // carries the pack counts and ids the products are built from.
                    if (m_StoreController == null)      //if first timeue to init store
                    {
                        InitializePurchasing(data);
                    }
                    Repaint(data);
                    break;
                }
        }
    }

    /// <summary>
    /// Hides the busy indicator that OpenItems or OpenForents showed, then restarts the grid fill
    /// with the parsed packs.
    /// </summary>
    public void Repaint(ISFSObject data)
    {
        busyIndicator.SetActive(false);
        Debug.Log("Count " + data.GetSFSArray("items").Count);
        // Started by name so the items array can be passed as the single argument, and a fill still
        // waiting from an earlier reply can be stopped by name.
        StopCoroutine("FillGridWithItems");
        StartCoroutine("FillGridWithItems", ShopItemPack.FromSFSArray(data.GetSFSArray("items")));
    }

    /// <summary>
    /// Lays packs out eight per page, four per line. With more than seven items, the back cell
    /// takes position 0 and packs follow from position 1. Extra items (Buy or Free) get no place in
    /// sequence; the last one seen is added after the packs. With seven or fewer items, the one
    /// page is padded with empty cells and ends with the extra cell and the back cell.
    /// </summary>
    IEnumerator FillGridWithItems(ShopItemPack[] items)
    {
        CleanGrid();

        // Destroy takes effect only at the end of the frame, so waiting one frame lets the old
        // pages and packs disappear before new children are added and repositioned.
        yield return 0;

        // Index of the last page; for example, 10 items give 10 / 8 = 1, and the container is
        // sized for 2 pages.
        int pages = items.Length / 8;
        UIWidget pagesWidget = itemListPages.GetComponent<UIWidget>();
        if (pagesWidget != null)
        {
            pagesWidget.width = Mathf.FloorToInt(itemListPages.cellWidth * (pages + 1));    //pageWidth * num Grids
        }

        UIGrid currentPage = shopGrid;

        int shift = 0;  //accomulated shift in items
        UIButton backBtnScript = null;
        // More than seven items uses the multi-page layout, with the back cell first and a visible
        // page indicator.
        if (items.Length > 7)
        {
            GameObject backBtn = Instantiate(backItemPref, currentPage.transform.position, currentPage.transform.rotation);
            backBtnScript = backBtn.GetComponent<UIButton>();
            backBtn.transform.parent = currentPage.transform;
            backBtn.transform.localScale = new Vector3(1f, 1f, 1f);
            shift = 1;
            pageIndicator.gameObject.SetActive(true);
            pageIndicator.setNumberOfPages(pages + 1);
        }

        ShopItemPack extra = null;

        for (int i = 0; i < items.Length; i++)
        {
            // Decrementing shift cancels the index this extra item used, so the next pack takes
            // its position.
            if(items[i].extraItem != ShopItemPack.ExtraType.None)
            {
                shift--;
                extra = items[i];
                continue;
            }
            // Trace with 10 packs: shift is 1, so the packs land at positions 1 to 10, and
            // position 8 starts "Grid 1" holding the last three packs.
            int pos = i + shift;

            // The pos > 0 check keeps the first pack on shopGrid; each later multiple of 8 starts
            // a new page.
            if (pos > 0 && pos % 8 == 0)   //Grid has 8 pack
            {
                // The page being left is marked for repositioning, because after this it is no
                // longer referenced as currentPage.
                currentPage.repositionNow = true;
                GameObject newGrid = new GameObject("Grid " + (pos / 8),
                    typeof(UIGrid), typeof(UIWidget));
                newGrid.transform.parent = itemListPages.transform;
                newGrid.transform.localScale = Vector3.one;

                UIGrid newGridScript = newGrid.GetComponent<UIGrid>();
                newGridScript.cellWidth = currentPage.cellWidth;
                newGridScript.cellHeight = currentPage.cellHeight;
                // New pages copy the cell size of the previous page and use the same four-per-line
                // horizontal arrangement.
                newGridScript.arrangement = UIGrid.Arrangement.Horizontal;
                newGridScript.maxPerLine = 4;
                newGridScript.hideInactive = true;

                UIWidget newGridWidget = newGrid.GetComponent<UIWidget>();
                newGridWidget.width = Mathf.FloorToInt(itemListPages.cellWidth);	// UIPagedPanel requires this
                newGridWidget.height = Mathf.FloorToInt(itemListPages.cellHeight);	// UIPagedPanel requires this
                newGridWidget.pivot = UIWidget.Pivot.TopLeft;

                currentPage = newGridScript;
            }

                // Each pack is parented to the current page at unit scale, and its item is
                // assigned last.
                UIShopPack newPack = Instantiate(itemPref, currentPage.transform.position, currentPage.transform.rotation);
                newPack.transform.parent = currentPage.transform;
                newPack.transform.localScale = new Vector3(1f, 1f, 1f);
                newPack.item = items[i];
        }

        // In the multi-page layout, the extra cell goes after the final pack on the last page.
        if (items.Length > 7)
        {
            if (extra != null)
            {
                addExtraCell(extra, currentPage.transform);
            }
        }
        else
        {
            // Pads up to seven cells. items.Length includes an extra item, so 5 packs plus a Buy
            // item give one empty cell, and with the extra and back cells the page holds eight.
            for (int i = items.Length; i < 7; i++)
            {
                GameObject emptyCell = Instantiate(bankItemEmptyPref, currentPage.transform.position, currentPage.transform.rotation);
                emptyCell.transform.parent = currentPage.transform;
                emptyCell.transform.localScale = new Vector3(1f, 1f, 1f);
            }
            if (extra != null)
            {
                addExtraCell(extra, currentPage.transform);
            }
            // In the single-page layout the back cell comes last.
            GameObject backBtn = Instantiate(backItemPref, currentPage.transform.position, currentPage.transform.rotation);
            backBtnScript = backBtn.GetComponent<UIButton>();
            backBtn.transform.parent = currentPage.transform;
            backBtn.transform.localScale = new Vector3(1f, 1f, 1f);
            pageIndicator.gameObject.SetActive(false);
        }

        if (backBtnScript != null)
        {
            backBtnScript.onClick.Clear();
            // Clears any earlier handler first, so the back cell gets exactly one target.
            backBtnScript.onClick.Add(backButtonDelegate == null ? new EventDelegate(this, "OpenTopMenu") : backButtonDelegate);
        }

        // Repositions the last page and the page container, then resets the scroll view so the
        // first page is shown.
        currentPage.repositionNow = true;
        itemListPages.repositionNow = true;
        UIScrollView scrollScript = scroll.GetComponent<UIScrollView>();
        if (scrollScript != null)
        {
            scrollScript.ResetPosition();
        }
    }

    /// <summary>
    /// Buy makes a cell whose click returns to the top menu. Free makes a cell without adding any
    /// click handler here. The parameter is already a Transform, so .transform returns the same
    /// object.
    /// </summary>
    void addExtraCell(ShopItemPack extra, Transform currentPage)
    {
        switch(extra.extraItem)
        {
            case ShopItemPack.ExtraType.Buy:
                {
                    GameObject buyListBtn = Instantiate(buyItemPref, currentPage.transform.position, currentPage.transform.rotation);
                    buyListBtn.transform.parent = currentPage;
                    buyListBtn.transform.localScale = new Vector3(1f, 1f, 1f);
                    UIButton buyBtnScript = buyListBtn.GetComponent<UIButton>();
                    if (buyBtnScript != null)
                    {
                        buyBtnScript.onClick.Clear();
                        buyBtnScript.onClick.Add(new EventDelegate(this, "OpenTopMenu"));
                    }
                    break;
                }
            case ShopItemPack.ExtraType.Free:
                {
                    GameObject freeListBtn = Instantiate(freeItemPref, currentPage.transform.position, currentPage.transform.rotation);
                    freeListBtn.transform.parent = currentPage;
                    freeListBtn.transform.localScale = new Vector3(1f, 1f, 1f);
                    break;
                }
        }
    }

    /// <summary>
    /// Maps popup entries at indexes 1 to 4 to the new, onsale, logos and shirts requests. The
    /// entry at index 0 sends nothing.
    /// </summary>
    public void RequestOffers(UIPopupList popupList)
    {
        if (popupList.value == popupList.items[1])
        {
            ISFSObject requestData = new SFSObject();
            SmartFoxConnector.Send("shop.new", requestData);
            Debug.Log(popupList.value);
        }
        else if (popupList.value == popupList.items[2])
        {
            ISFSObject requestData = new SFSObject();
            SmartFoxConnector.Send("shop.onsale", requestData);
            Debug.Log(popupList.value);
        }
        else if (popupList.value == popupList.items[3])
        {
            ISFSObject requestData = new SFSObject();
            SmartFoxConnector.Send("shop.logos", requestData);
            Debug.Log(popupList.value);
        }
        else if (popupList.value == popupList.items[4])
        {
            ISFSObject requestData = new SFSObject();
            SmartFoxConnector.Send("shop.shirts", requestData);
            Debug.Log(popupList.value);
        }
    }

    /// <summary>
    /// The command is built from the subitem's type; for example, a type of "rests" sends
    /// "shop.rests".
    /// </summary>
    public void RequestPacksOfType(AccordeonSubitem subitem)
    {
        ISFSObject requestData = new SFSObject();
        SmartFoxConnector.Send("shop."+subitem.type, requestData);
    }

    /// <summary>
    /// Maps popup entries at indexes 1 to 3 to the treatments, morale and rests requests. The entry
    /// at index 0 sends nothing.
    /// </summary>
    public void RequestHealthPacks(UIPopupList popupList)
    {
        if (popupList.value == popupList.items[1])
        {
            ISFSObject requestData = new SFSObject();
            SmartFoxConnector.Send("shop.treatments", requestData);
            Debug.Log(popupList.value);
        }
        else if (popupList.value == popupList.items[2])
        {
            ISFSObject requestData = new SFSObject();
            SmartFoxConnector.Send("shop.morale", requestData);
            Debug.Log(popupList.value);
        }
        else if (popupList.value == popupList.items[3])
        {
            ISFSObject requestData = new SFSObject();
            SmartFoxConnector.Send("shop.rests", requestData);
            Debug.Log(popupList.value);
        }
    }

    /// <summary>
    /// Form opens rests, Health opens treatments and Morale opens morale kits. Any other HealType
    /// does nothing.
    /// </summary>
    void RequestHealthPacksForFootballer()
    {
        switch (healType)
        {
            case HealType.Form:
                OpenRestKits();
                break;
            case HealType.Health:
                OpenMedKits();
                break;
            case HealType.Morale:
                OpenMoraleKits();
                break;
        }
    }

    /// <summary>
    /// Resets the label key before hiding the popup, then leaves for the club finances page.
    /// </summary>
    public void CloseStoragePopup()
    {
        storagePopupLabel.key = "reconnect needed";
        storagePopup.SetActive(false);
        OnBackToClubClick();
    }

    /// <summary>
    /// Shows a logo or shirt preview and its question for the selected pack. For any other item
    /// type, the popup opens with whatever preview and label it had before.
    /// </summary>
    public void OpenStoragePopup()
    {
        if (selectedPack.item.itemType == ItemShopType.LOGO)
        {
            selectedShirt.gameObject.SetActive(false);
            selectedLogo.gameObject.SetActive(true);
            selectedLogo.SetWithShopItem(selectedPack.item);
            storagePopupLabel.key = "change logo?";
        }
        else if (selectedPack.item.itemType == ItemShopType.SHIRT)
        {
            selectedLogo.gameObject.SetActive(false);
            selectedShirt.gameObject.SetActive(true);
            selectedShirt.SetWithShopItem(selectedPack.item);
            storagePopupLabel.key = "change shirt?";
        }

        storagePopup.SetActive(true);
    }

    /// <summary>
    /// Updates the local club before sending itemid and clubid. selectedPack must hold a shirt,
    /// because _shirt is read directly.
    /// </summary>
    public void SetAsAway()
    {
        FootballManager.ClubCurrent.shirtAway = selectedPack._shirt;
        FootballManager.ClubCurrent.ShirtAwayId = selectedPack._shirt.id;
        ISFSObject toSend = new SFSObject();
        toSend.PutInt("itemid", selectedPack.item.id);
        toSend.PutInt("clubid", DataClub.instance.clubId);
        SmartFoxConnector.Send("shirt.selectaway", toSend);
    }

    /// <summary>
    /// Same order as SetAsAway, but for the home shirt and the shirt.selecthome command.
    /// </summary>
    public void SetAsHome()
    {
        FootballManager.ClubCurrent.shirtHome = selectedPack._shirt;
        FootballManager.ClubCurrent.ShirtHomeId = selectedPack._shirt.id;
        ISFSObject toSend = new SFSObject();
        toSend.PutInt("itemid", selectedPack.item.id);
        toSend.PutInt("clubid", DataClub.instance.clubId);
        SmartFoxConnector.Send("shirt.selecthome", toSend);
    }

    /// <summary>
    /// Same order for the logo; selectedPack must hold a logo, because _logo is read directly.
    /// </summary>
    public void SetLogo()
    {
        FootballManager.ClubCurrent.logo = selectedPack._logo;
        FootballManager.ClubCurrent.LogoId = selectedPack._logo.id;
        ISFSObject toSend = new SFSObject();
        toSend.PutInt("itemid", selectedPack.item.id);
        toSend.PutInt("clubid", DataClub.instance.clubId);
        SmartFoxConnector.Send("logo.select", toSend);
    }

    /// <summary>
    /// Clears the grid and shows the busy indicator, then sends the request; Repaint hides the
    /// indicator when Handler gets the reply.
    /// </summary>
    void OpenItems(string type)
    {
        CleanGrid();
        busyIndicator.SetActive(true);
        topMenu.SetActive(false);
        kitMenu.SetActive(false);
        itemList.SetActive(true);
        ISFSObject requestData = new SFSObject();
        SmartFoxConnector.Send("shop."+type, requestData);
    }

    /// <summary>
    /// In server mode the pack list comes back through Handler. In local mode six packs are built
    /// here and passed straight to Handler, which initializes purchasing from them and repaints.
    /// </summary>
    public void  OpenForents()
    {
        CleanGrid();
        busyIndicator.SetActive(true);
        topMenu.SetActive(false);
        kitMenu.SetActive(false);
        itemList.SetActive(true);
        if (FORENTS_ON_SERVER)      //REAL FROM SERVER
        {
            ISFSObject forentsMenu = new SFSObject();
            SmartFoxConnector.Send("shop.forents", forentsMenu);
        }
        else                        //LOCAL COIN VALUES
        {
            ISFSArray list = new SFSArray();
            ISFSObject fakeShop = new SFSObject();
            // Each local pack carries an id, a type byte, a cost and a count. The count also sets
            // the store product id that InitializePurchasing builds.
            for (int i = 1; i <= 6; i++)
            {
                //Create items ISFSObjct list
                ISFSObject packObject = new SFSObject();
                packObject.PutInt("id", i);
                packObject.PutByte("type", (byte)2);
                switch (i)
                {
                    case 1: packObject.PutInt("cost", 1); break;
                    case 2: packObject.PutInt("cost", 1); break;
                    case 3: packObject.PutInt("cost", 2); break;
                    case 4: packObject.PutInt("cost", 3); break;
                    case 5: packObject.PutInt("cost", 5); break;
                    case 6: packObject.PutInt("cost", 10); break;
                }
                switch (i)
                {
                    case 1: packObject.PutInt("count", 18); break;
                    case 2: packObject.PutInt("count", 44); break;
                    case 3: packObject.PutInt("count", 99); break;
                    case 4: packObject.PutInt("count", 218); break;
                    case 5: packObject.PutInt("count", 623); break;
                    case 6: packObject.PutInt("count", 1380); break;
                }
                list.AddSFSObject(packObject);
            }
            fakeShop.PutSFSArray("items", list);
            //call handler
            Handler("forents", fakeShop);
        }
    }

    public void OpenMoneys()
    {
        OpenItems("moneys");
    }

    /// <summary>
    /// Clearing backButtonDelegate makes the next fill point its back cell at this menu again.
    /// </summary>
    public void OpenTopMenu()
    {
        topMenu.SetActive(true);
        kitMenu.SetActive(false);
        itemList.SetActive(false);

        backButtonDelegate = null;
    }

    public void OpenKitMenu()
    {
        topMenu.SetActive(false);
        kitMenu.SetActive(true);
        itemList.SetActive(false);
    }

    public void OpenMedKits()
    {
        OpenItems("treatments");
    }

    public void OpenRestKits()
    {
        OpenItems("rests");
    }

    public void OpenMoraleKits()
    {
        OpenItems("morale");
    }

    public void OpenLogosMenu()
    {
        OpenItems("logos");
    }

    public void OpenShirtsMenu()
    {
        OpenItems("shirts");
    }

    /// <summary>
    /// Shows owned logos, then owned shirts, then a Buy cell from the club's local data, with no
    /// server request. The back cell returns to the club finances page.
    /// </summary>
    public void OpenStorage()
    {
        backButtonDelegate = new EventDelegate(this, "OnBackToClubClick"); 
        busyIndicator.SetActive(false);
        topMenu.SetActive(false);
        kitMenu.SetActive(false);
        itemList.SetActive(true);

        // Capacity is the number of logos plus the number of shirts; the Buy entry added after
        // them grows the list by one.
        List<ShopItemPack> list = new List<ShopItemPack>(DataClub.instance.allMyLogos.Count + DataClub.instance.allMyShirts.Count);
        for (int i = 0; i < DataClub.instance.allMyLogos.Count; i++)
        {
            list.Add(new ShopItemPack(DataClub.instance.allMyLogos.ElementAt(i).Value, true));
        }
        for (int i = 0; i < DataClub.instance.allMyShirts.Count; i++)
        {
            list.Add(new ShopItemPack(DataClub.instance.allMyShirts.ElementAt(i).Value, true));
        }
        //give the buy button
        list.Add(new ShopItemPack(ShopItemPack.ExtraType.Buy));
        // Because the Buy entry is an extra item, FillGridWithItems turns it into an OpenTopMenu
        // cell after the owned items.
        StartCoroutine("FillGridWithItems", list.ToArray());
    }

    /// <summary>
    /// Only records the request. The kit list opens on the next OnEnable, which reads
    /// remeberFootballer, and the back cell is set to return to the footballer page.
    /// </summary>
    public void RememberFootballerWeWantToHeal(long id, HealType hType, UIPageTeamPageFootballer fPage)
    {
        footballerId = id;
        healType = hType;
        remeberFootballer = true;
        footballerPage = fPage;

        backButtonDelegate = new EventDelegate(this, "OnBackToFootballerClick");
    }

    /// <summary>
    /// Opens the matching kit list right away, with the back cell leading to the clinic. It also
    /// sets remeberFootballer, so the next OnEnable opens that list again.
    /// </summary>
    public void PreparePageForComingFromClinic(HealType hType)
    {
        healType = hType;

        backButtonDelegate = new EventDelegate(this, "OnBackToClinicClick");

        remeberFootballer = true;
        RequestHealthPacksForFootballer();
    }

    /// <summary>
    /// Same as the clinic entry, but the back cell leads to the training page.
    /// </summary>
    public void PreparePageForComingFromTraining(HealType hType)
    {
        healType = hType;

        backButtonDelegate = new EventDelegate(this, "OnBackToTrainingClick");

        remeberFootballer = true;
        RequestHealthPacksForFootballer();
    }

    /// <summary>
    /// GoToPage receives tab indexes in order, outer tab first.
    /// </summary>
    public void OnBackToFootballerClick()
    {
        Queue<int> pages = new Queue<int>();
        pages.Enqueue(2);   //Management
        pages.Enqueue(5);   //Footballer
        UIGame.instance.tabManager.GoToPage(pages);
    }

    public void OnBackToClinicClick()
    {
        Queue<int> pages = new Queue<int>();
        pages.Enqueue(2);   //Management
        pages.Enqueue(4);   //Clinic
        UIGame.instance.tabManager.GoToPage(pages);
    }

    public void OnBackToTrainingClick()
    {
        Queue<int> pages = new Queue<int>();
        pages.Enqueue(2);   //Management
        pages.Enqueue(3);   //Training
        UIGame.instance.tabManager.GoToPage(pages);
    }

    public void OnBackToClubClick()
    {
        Queue<int> pages = new Queue<int>();
        pages.Enqueue(1);   //Club
        pages.Enqueue(3);   //Finances
        UIGame.instance.tabManager.GoToPage(pages);
    }
}

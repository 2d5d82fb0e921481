/*
 * Shows one club building's card from the shared DataClub.infrastructure state: name, description,
 * level, upgrade cost, build time, an icon loaded from Resources, and the upgrade or speed-up
 * button. RefreshBuildings fills the card for buildingType on Start. It calls BuildCheck while a
 * build runs; BuildCheck records the build window and marks this card as building when its type
 * matches. While that flag holds, Update counts down against the server clock and drives the
 * progress bar and time label. When time is up, Update clears the build state and refreshes every
 * building on the page. The button handlers start an upgrade, open the money shop, or open a
 * purchase popup to speed the build up.
 */
using UnityEngine;
using System;

public class UIBuilding : MonoBehaviour
{
    public UILabel LabelTitle;
    public UILabel LabelLevel;
    public UILabel LabelDescription;
    public UITexture TextureIcon;
    public UILabel LabelUpgradeCost;
    public UILabel LabelTimeTotal;
    public UILabel NoMoneyLabel;
    public UILabel UpgradeLabel;

    public UIButton ButtonUpgrade;
    public UIButton ButtonSpeedUp;

    public DataClub Data;
    public Buildings buildingType;

    public GameObject BlockUpgrade;
    public UIProgressBar ProgressUpgrade;
    public UILabel LabelTimeLeft;

    /// <summary>
    /// Set by BuildCheck to the type it checks; OnButtonUpgradeClick sends it with the upgrade
    /// request.
    /// </summary>
    public byte type;
    /// <summary>
    /// True only on the card whose building matched BuildCheck; gates the countdown in Update.
    /// </summary>
    private bool isBeingBuilt;
    /// <summary>
    /// Time left until buildingEnd, measured from server time; it also prices the speed-up.
    /// </summary>
    private TimeSpan timer;
    private DateTime buildingStarted;
    private DateTime buildingEnd;
    /// <summary>
    /// Cost of the next level, or 0 at max level or for an unhandled type; 0 keeps the upgrade
    /// button hidden.
    /// </summary>
    private long upgradeCost;

	// Use this for initialization
	void Start () 
    {
        RefreshBuildings();
    }

    private void Update()
    {
        // Both the shared flag and this card's flag must hold, so only the matching card counts
        // down, and it stops once isBuildingNow is cleared.
        if (DataClub.infrastructure.isBuildingNow && isBeingBuilt)
        {
            // This tests the timer from the previous frame, so the build finishes on the frame
            // after it reaches zero. If BuildCheck already found the time up, it finishes on the
            // first frame.
            if (timer.Ticks > 0)
            {
                timer = buildingEnd - SmartFoxConnector.ServerTime;
                // Fraction of the build window elapsed. Example: a 7-day build with 2 days left
                // gives 1 - 2/7, about 0.71.
                float progress = 1 - ((float)timer.Ticks / (buildingEnd.Ticks - buildingStarted.Ticks));
                ProgressUpgrade.value = progress;
                // Days rounded to the nearest whole day: 2 days 13 hours shows as 3.
                int days = timer.Hours < 12 ? timer.Days : timer.Days + 1;
                // Under a full day shows HH:MM from the unrounded timer, so 13 hours 5 minutes
                // reads 13:05, not 1 day.
                if (timer.Days == 0)
                {
                    LabelTimeLeft.text = String.Format("{0}:{1}", timer.Hours.ToString("D2"), timer.Minutes.ToString("D2"));
                }
                else if (days == 1)
                    LabelTimeLeft.text = Localization.Get("1 day");
                else if (days > 1 && days <= 4)
                    LabelTimeLeft.text = Localization.Get(String.Empty + days + " days");
                else
                    LabelTimeLeft.text = string.Format(Localization.Get("X days"), days);
            }
            else
            {
                // Clears the shared build flag and this card's flag, then has the page refresh
                // every card so levels and buttons match the finished build.
                DataClub.infrastructure.isBuildingNow = false;
                isBeingBuilt = false;
                BlockUpgrade.SetActive(false);
                UIPageBuild.instance.RefreshAllBuildings();
            }
        }
    }

    /// <summary>
    /// Each case follows one pattern for its level field, with levels 1 to 10 and 10 as max. Below
    /// max the cost is upgradeCost[level - 1] and the time is level + 6 days, so level 3 costs
    /// upgradeCost[2] and takes 9 days. During a build, the building BuildCheck accepts shows the
    /// next level's label and icon.
    /// </summary>
    public void RefreshBuildings()
    {
        // Starts hidden; BuildCheck shows it again for the building under construction.
        if (BlockUpgrade != null)
            BlockUpgrade.SetActive(false);

        // Reset so a max-level building or an unhandled type keeps the upgrade button hidden
        // below.
        upgradeCost = 0;

        switch (buildingType)
        {
            case Buildings.Food:
                LabelTitle.text = Localization.Get("Restaurant");
                LabelDescription.text = Localization.Get("Restaurant description");
                LabelLevel.text = String.Format(Localization.Get("Level X"), DataClub.infrastructure.foodLevel);
                if (DataClub.infrastructure.foodLevel == 10)
                {
                    LabelUpgradeCost.text = Localization.Get("Max Level");
                    LabelTimeTotal.text = Localization.Get("Max Level");
                    ButtonUpgrade.gameObject.SetActive(false);
                }
                else
                {
                    // Expects the level to be 1 to 9 here, since it indexes upgradeCost at level -
                    // 1.
                    upgradeCost = DataClub.infrastructure.upgradeCost[DataClub.infrastructure.foodLevel - 1];
                    LabelUpgradeCost.text = String.Empty + upgradeCost;
                    // Build time grows by a day per level: level 1 takes 7 days, level 9 takes 15.
                    LabelTimeTotal.text = String.Format(Localization.Get("X days"), 7 + DataClub.infrastructure.foodLevel - 1);
                }
                string path;
                if (DataClub.infrastructure.isBuildingNow)
                {
                    // BuildCheck also sets the timer fields, the speed-up button and BlockUpgrade,
                    // so its result and side effects both matter here.
                    if (BuildCheck((byte)Buildings.Food)) 
                    {
                        // Icons are stored per level under Buildings/<type>/<level>; the building
                        // under construction shows the level it will reach.
                        path = "Buildings/" + Buildings.Food.ToString() + "/" + (DataClub.infrastructure.foodLevel + 1);
                        LabelLevel.text = string.Format(Localization.Get("Level X"), (DataClub.infrastructure.foodLevel + 1));
                    }
                    else
                        path = "Buildings/" + Buildings.Food.ToString() + "/" + DataClub.infrastructure.foodLevel;
                }
                else
                    path = "Buildings/" + Buildings.Food.ToString() + "/" + DataClub.infrastructure.foodLevel;
                    

                // Resources.Load returns null when no texture exists at the path, which leaves the
                // icon empty.
                TextureIcon.mainTexture = Resources.Load<Texture2D>(path);
                break;
            // Same steps as the Food case, using hospitalLevel.
            case Buildings.Hospital:
                LabelTitle.text = Localization.Get("Hospital");
                LabelDescription.text = Localization.Get("Hospital description");
                LabelLevel.text = String.Format(Localization.Get("Level X"), DataClub.infrastructure.hospitalLevel);
                if (DataClub.infrastructure.hospitalLevel == 10)
                {
                    LabelUpgradeCost.text = Localization.Get("Max Level");
                    LabelTimeTotal.text = Localization.Get("Max Level");
                    ButtonUpgrade.gameObject.SetActive(false);
                }
                else
                {
                    upgradeCost = DataClub.infrastructure.upgradeCost[DataClub.infrastructure.hospitalLevel - 1];
                    LabelUpgradeCost.text = String.Empty + upgradeCost;
                    LabelTimeTotal.text = String.Format(Localization.Get("X days"), 7 + DataClub.infrastructure.hospitalLevel - 1);
                }
                if (DataClub.infrastructure.isBuildingNow)
                {
                    if (BuildCheck((byte)Buildings.Hospital))
                    {
                        path = "Buildings/" + Buildings.Hospital.ToString() + "/" + (DataClub.infrastructure.hospitalLevel + 1);
                        LabelLevel.text = string.Format(Localization.Get("Level X"), (DataClub.infrastructure.hospitalLevel + 1));
                    }
                    else
                        path = "Buildings/" + Buildings.Hospital.ToString() + "/" + DataClub.infrastructure.hospitalLevel;
                }
                else
                    path = "Buildings/" + Buildings.Hospital.ToString() + "/" + DataClub.infrastructure.hospitalLevel;

                TextureIcon.mainTexture = Resources.Load<Texture2D>(path);
                break;
            // Same steps as the Food case, using parkingLevel.
            case Buildings.Parking:
                LabelTitle.text = Localization.Get("Parking");
                LabelDescription.text = Localization.Get("Parking description");
                LabelLevel.text = String.Format(Localization.Get("Level X"), DataClub.infrastructure.parkingLevel);
                if (DataClub.infrastructure.parkingLevel == 10)
                {
                    LabelUpgradeCost.text = Localization.Get("Max Level");
                    LabelTimeTotal.text = Localization.Get("Max Level");
                    ButtonUpgrade.gameObject.SetActive(false);
                }
                else
                {
                    upgradeCost = DataClub.infrastructure.upgradeCost[DataClub.infrastructure.parkingLevel - 1];
                    LabelUpgradeCost.text = String.Empty + upgradeCost;
                    LabelTimeTotal.text = String.Format(Localization.Get("X days"), 7 + DataClub.infrastructure.parkingLevel - 1);
                }
                if (DataClub.infrastructure.isBuildingNow)
                {
                    if (BuildCheck((byte)Buildings.Parking))
                    {
                        path = "Buildings/" + Buildings.Parking.ToString() + "/" + (DataClub.infrastructure.parkingLevel + 1);
                        LabelLevel.text = string.Format(Localization.Get("Level X"), (DataClub.infrastructure.parkingLevel + 1));
                    }
                    else
                        path = "Buildings/" + Buildings.Parking.ToString() + "/" + DataClub.infrastructure.parkingLevel;
                }
                else
                    path = "Buildings/" + Buildings.Parking.ToString() + "/" + DataClub.infrastructure.parkingLevel;

                TextureIcon.mainTexture = Resources.Load<Texture2D>(path);
                break;
            // Same steps as the Food case, using schoolLevel.
            case Buildings.School:
                LabelTitle.text = Localization.Get("School");
                LabelDescription.text = Localization.Get("School description");
                LabelLevel.text = String.Format(Localization.Get("Level X"), DataClub.infrastructure.schoolLevel);
                if (DataClub.infrastructure.schoolLevel == 10)
                {
                    LabelUpgradeCost.text = Localization.Get("Max Level");
                    LabelTimeTotal.text = Localization.Get("Max Level");
                    ButtonUpgrade.gameObject.SetActive(false);
                }
                else
                {
                    upgradeCost = DataClub.infrastructure.upgradeCost[DataClub.infrastructure.schoolLevel - 1];
                    LabelUpgradeCost.text = String.Empty + upgradeCost;
                    LabelTimeTotal.text = String.Format(Localization.Get("X days"), 7 + DataClub.infrastructure.schoolLevel - 1);
                }
                if (DataClub.infrastructure.isBuildingNow)
                {
                    if (BuildCheck((byte)Buildings.School))
                    {
                        path = "Buildings/" + Buildings.School.ToString() + "/" + (DataClub.infrastructure.schoolLevel + 1);
                        LabelLevel.text = string.Format(Localization.Get("Level X"), (DataClub.infrastructure.schoolLevel + 1));
                    }
                    else
                        path = "Buildings/" + Buildings.School.ToString() + "/" + DataClub.infrastructure.schoolLevel;
                }
                else
                    path = "Buildings/" + Buildings.School.ToString() + "/" + DataClub.infrastructure.schoolLevel;

                TextureIcon.mainTexture = Resources.Load<Texture2D>(path);
                break;
            // Same steps as the Food case, using shopLevel.
            case Buildings.Shop:
                LabelTitle.text = Localization.Get("Shop");
                LabelDescription.text = Localization.Get("Shop description");
                LabelLevel.text = String.Format(Localization.Get("Level X"), DataClub.infrastructure.shopLevel);
                if (DataClub.infrastructure.shopLevel == 10)
                {
                    LabelUpgradeCost.text = Localization.Get("Max Level");
                    LabelTimeTotal.text = Localization.Get("Max Level");
                    ButtonUpgrade.gameObject.SetActive(false);
                }
                else
                {
                    upgradeCost = DataClub.infrastructure.upgradeCost[DataClub.infrastructure.shopLevel - 1];
                    LabelUpgradeCost.text = String.Empty + upgradeCost;
                    LabelTimeTotal.text = String.Format(Localization.Get("X days"), 7 + DataClub.infrastructure.shopLevel - 1);
                }
                if (DataClub.infrastructure.isBuildingNow)
                {
                    if (BuildCheck((byte)Buildings.Shop))
                    {
                        path = "Buildings/" + Buildings.Shop.ToString() + "/" + (DataClub.infrastructure.shopLevel + 1);
                        LabelLevel.text = string.Format(Localization.Get("Level X"), (DataClub.infrastructure.shopLevel + 1));
                    }
                    else
                        path = "Buildings/" + Buildings.Shop.ToString() + "/" + DataClub.infrastructure.shopLevel;
                }
                else
                    path = "Buildings/" + Buildings.Shop.ToString() + "/" + DataClub.infrastructure.shopLevel;

                TextureIcon.mainTexture = Resources.Load<Texture2D>(path);
                break;
            // Same steps as the Food case with stadiumLevel, but it checks LabelTitle and
            // ButtonUpgrade before use and writes labels through SetValueIfNotNull.
            case Buildings.Stadium:
                if (LabelTitle)
                    LabelTitle.SetValueIfNotNull(Localization.Get("Stadium"));

                LabelDescription.SetValueIfNotNull(Localization.Get("Stadium description"));
                LabelLevel.SetValueIfNotNull(String.Format(Localization.Get("Level X"), DataClub.infrastructure.stadiumLevel));
                if (DataClub.infrastructure.stadiumLevel == 10)
                {
                    LabelUpgradeCost.SetValueIfNotNull(Localization.Get("Max Level"));
                    LabelTimeTotal.SetValueIfNotNull(Localization.Get("Max Level"));
                    if (ButtonUpgrade != null)
                        ButtonUpgrade.gameObject.SetActive(false);
                }
                else
                {
                    upgradeCost = DataClub.infrastructure.upgradeCost[DataClub.infrastructure.stadiumLevel - 1];
                    LabelUpgradeCost.SetValueIfNotNull(String.Empty + upgradeCost);
                    LabelTimeTotal.SetValueIfNotNull(String.Format(Localization.Get("X days"), 7 + DataClub.infrastructure.stadiumLevel - 1));
                }
                if (DataClub.infrastructure.isBuildingNow)
                {
                    if (BuildCheck((byte)Buildings.Stadium))
                    {
                        path = "Buildings/" + Buildings.Stadium.ToString() + "/" + (DataClub.infrastructure.stadiumLevel + 1);
                        LabelLevel.SetValueIfNotNull(String.Format(Localization.Get("Level X"), (DataClub.infrastructure.stadiumLevel + 1)));
                    }
                    else
                        path = "Buildings/" + Buildings.Stadium.ToString() + "/" + DataClub.infrastructure.stadiumLevel;
                }
                else
                    path = "Buildings/" + Buildings.Stadium.ToString() + "/" + DataClub.infrastructure.stadiumLevel;

                TextureIcon.mainTexture = Resources.Load<Texture2D>(path);
                break;
            // Same steps as the Food case, using trainingRoomLevel.
            case Buildings.Training:
                LabelTitle.text = Localization.Get("Training");
                LabelDescription.text = Localization.Get("Training description");
                LabelLevel.text = String.Format(Localization.Get("Level X"), DataClub.infrastructure.trainingRoomLevel);
                if (DataClub.infrastructure.trainingRoomLevel == 10)
                {
                    LabelUpgradeCost.text = Localization.Get("Max Level");
                    LabelTimeTotal.text = Localization.Get("Max Level");
                    ButtonUpgrade.gameObject.SetActive(false);
                }
                else
                {
                    upgradeCost = DataClub.infrastructure.upgradeCost[DataClub.infrastructure.trainingRoomLevel - 1];
                    LabelUpgradeCost.text = String.Empty + upgradeCost;
                    LabelTimeTotal.text = String.Format(Localization.Get("X days"), 7 + DataClub.infrastructure.trainingRoomLevel - 1);
                }
                if (DataClub.infrastructure.isBuildingNow)
                {
                    if (BuildCheck((byte)Buildings.Training))
                    {
                        path = "Buildings/" + Buildings.Training.ToString() + "/" + (DataClub.infrastructure.trainingRoomLevel + 1);
                        LabelLevel.text = string.Format(Localization.Get("Level X"), (DataClub.infrastructure.trainingRoomLevel + 1));
                    }
                    else
                        path = "Buildings/" + Buildings.Training.ToString() + "/" + DataClub.infrastructure.trainingRoomLevel;
                }
                else
                    path = "Buildings/" + Buildings.Training.ToString() + "/" + DataClub.infrastructure.trainingRoomLevel;

                TextureIcon.mainTexture = Resources.Load<Texture2D>(path);
                break;
            // Other types leave the card's text as it was and upgradeCost at 0.
            default:
                break;
        }
        if (NoMoneyLabel != null)
            NoMoneyLabel.gameObject.SetActive(false);

        // Any build in progress hides this card's upgrade button, since infrastructure tracks a
        // single building under construction.
        if (DataClub.infrastructure.isBuildingNow || upgradeCost == 0)
        {
            if (ButtonUpgrade != null)
                ButtonUpgrade.gameObject.SetActive(false);
        }
        else
        {
            // With nothing being built, the speed-up button is hidden and the upgrade button
            // shown. Its label reads UPGRADE when affordable, otherwise BANK, with the no-money
            // note shown.
            if (ButtonSpeedUp != null)
                ButtonSpeedUp.gameObject.SetActive(false);
            if (ButtonUpgrade != null)
                ButtonUpgrade.gameObject.SetActive(true);
            if (upgradeCost <= DataClub.instance.Money)
            {
                UpgradeLabel.SetValueIfNotNull(Localization.Get("UPGRADE"));
            }
            else
            {
                UpgradeLabel.SetValueIfNotNull(Localization.Get("BANK"));
                if (NoMoneyLabel != null)
                NoMoneyLabel.gameObject.SetActive(true);
            }
        }

        // Compares the rendered level text with the level-10 text; a max-level building with no
        // build running has its upgrade controls hidden whatever the steps above did.
        if (LabelLevel != null && LabelLevel.text == String.Format(Localization.Get("Level X"), 10) && !DataClub.infrastructure.isBuildingNow)
        {
            if (ButtonUpgrade != null)
                ButtonUpgrade.gameObject.SetActive(false);
            if (BlockUpgrade != null)
                BlockUpgrade.SetActive(false);
            if (NoMoneyLabel != null)
                NoMoneyLabel.gameObject.SetActive(false);
        }
	}

    

    /// <summary>
    /// Returns whether _type is the building under construction and stores _type in type either
    /// way. On a match it converts the build start and end from Unix timestamps and sets the
    /// remaining timer from server time. It then marks this card as building and shows the speed-up
    /// button and BlockUpgrade. Otherwise it hides speed-up and clears the building flag.
    /// </summary>
    private bool BuildCheck(byte _type)
    {
        type = _type;
        if (_type == DataClub.infrastructure.buildingType)
        {
            ButtonSpeedUp.gameObject.SetActive(true);
            buildingStarted = Utils.UnixTimeStampToDateTime(DataClub.infrastructure.buildingStarted, true);
            buildingEnd = Utils.UnixTimeStampToDateTime(DataClub.infrastructure.buildingEnd, true);
            timer = buildingEnd - SmartFoxConnector.ServerTime;
            isBeingBuilt = true;
            BlockUpgrade.SetActive(true);
            return true;
        }
        else
        {
            ButtonSpeedUp.gameObject.SetActive(false);
            isBeingBuilt = false;
            return false;
        }
    }

    void OnDestroy()
    {
        
    }

   /// <summary>
   /// Starts the upgrade for type when the club can pay upgradeCost. Otherwise it switches the
   /// in-game tab manager to page 7 and calls UIShop.OpenMoneys.
   /// </summary>
   public void OnButtonUpgradeClick()
   {
       if (upgradeCost <= DataClub.instance.Money)
       {
           DataClub.infrastructure.StartUpgrade(type, DataClub.instance.clubId);
       }
       else
       {
           FootballManager.Instance.WndIngame.GetComponent<UITabManager>().GoToPage(7);
           UIShop.instance.OpenMoneys();
       }
   }

    /// <summary>
    /// Prices the speed-up at (whole days left + 1) * 5 tokens, from the timer Update last
    /// computed. Example: 2 days 5 hours costs 15, and under a day costs 5.
    /// </summary>
    public void OnButtonSpeedUpClick()
    {
        int tokens = ((timer.Days + 1) * 5);
        // Too few tokens opens the SetNoForints popup instead of the purchase popup.
        if (tokens > DataClub.instance.Tokens)
        {
            FootballManager.Instance.purchasePopup.SetNoForints();
            return;
        }
        // Otherwise opens the purchase popup with the manager's full name, the localized speed-up
        // text with the token count, and PurchaseType.buildingUpgrade.
        FootballManager.Instance.purchasePopup.Set(0, FootballManager.ClubCurrent.ManagerNameFirst + " " + FootballManager.ClubCurrent.ManagerNameLast, String.Format(Localization.Get("Speed up building for X"), tokens), string.Empty, PurchaseType.buildingUpgrade, string.Empty);
    }
}

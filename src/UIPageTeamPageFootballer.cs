/*
 * Shows the selected footballer on a team page and handles everything done to that footballer from
 * here: editing name and country, contract actions (fire, renew, auction, instant sale), learning
 * a new role or special ability, and using rest, morale or treatment packs. Each request is built
 * as an Sfs2X SFSObject and handed to SmartFoxConnector.Send under a command name, while the local
 * DataFootballer and club points are changed at once so the bars can animate. Every frame, Update
 * moves an active learning bar forward, and when a bar is full it writes the result into the
 * footballer data and repaints. Contract and heal dialogs share one lock, so only one of them is
 * open at a time; the contract dialog's OK and Cancel handlers are attached each time it opens and
 * removed each time it closes.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

public class UIPageTeamPageFootballer : UIEventListenerForm
{
    public GameObject GameObjectInfo;
    public UIFootballer FootballerView;

    public GameObject GameObjectEdit;
    public UIInput InputName;
    public UIInput InputSurname;
    public UIPopupListCustom PopupCountry;

    public GameObject GameObjectContract;
    public UILabel LabelTerm;
    public UILabel LabelSalary;

    public GameObject GameObjectLearnings;
    public UIProgressBar ProgressLearningPosition;
    public UISprite SpriteLearningPosition;
    public UILabel LabelLearningPosition;
    public UIProgressBar ProgressLearningAbility;
    public UISprite SpriteLearningAbility;

    /// <summary>
    /// Club points bar; during learning its value is driven as one minus the learning progress, and
    /// its real value is restored when learning completes.
    /// </summary>
    [SerializeField] UIProgressBarOver100 PointsInChampPB;

    public LearningField learningPositions;
    public TrainingPointSpending spendingPanel;
    public LearningAbilityPanel learningAbilities;

    /// <summary>
    /// Set in Awake to the last instance woken, so other code can reach this page statically.
    /// </summary>
    public static UIPageTeamPageFootballer instance;
    [SerializeField] SimpleAlertWindow AlertWindow;
    [SerializeField] UISprite EditSprite;
    [SerializeField] GameObject ContractYearsCaption;
    [SerializeField] GameObject ContractRenewDaysCaption;
    [SerializeField] GameObject ContractSubscribedPics;
    [SerializeField] UILabel ContractYearsLabel;
    [SerializeField] UILabel ContractRenewDaysLabel;

    [SerializeField] UILabel ContractCaption;


    [SerializeField] Color ColorForPositionProgressBarNoRole;
    [SerializeField] GameObject SpriteLearningPositionNoRole;
    UILabel LearningPositionLabel;

    /// <summary>
    /// Set when a learning run starts or when OnEnableMock finds one in the data; while true,
    /// UpdateProgressBars advances the bar and SetAbilityProgressBarVisual leaves the progress
    /// alone.
    /// </summary>
    private bool AbilityLearningStarted = false;
    private bool RoleLearningStarted = false;

    /// <summary>
    /// Bar fractions from 0 to 1; they are multiplied by 100 and truncated into AbilityProgress and
    /// PositionProgress on the footballer data.
    /// </summary>
    float curAbilityProgress;
    float curRoleProgress;

    [SerializeField] UIButton RenewButton;
    [SerializeField] UIButton SimpleSellButton;
    [SerializeField] UIButton AuctionButton;
    [SerializeField] UIButton FireButton;

    /// <summary>
    /// Chosen by ShowAlertWindow and read by OnAlertWindowOK to decide which contract request to
    /// send.
    /// </summary>
    FootballerTransactionType CurrentTransactionType;
    [SerializeField] UIHealAlert HealAlertWindow;

    /// <summary>
    /// Resolved from tab page 7 on the first trip to the shop, then reused.
    /// </summary>
    UIShop ShopPage;

    /// <summary>
    /// Set by each heal click before anything else, because GoToShopPage, ShowHealAlertWindow and
    /// OnHealAlertWindowOK all read it.
    /// </summary>
    HealType healType;
    /// <summary>
    /// Set when the heal dialog sent the user to the shop for lack of packs; OnEnable then reopens
    /// the same heal flow once.
    /// </summary>
    bool NeedShowHealAlertWindow;

    /// <summary>
    /// Kept between 0 and 100: UpdatePointsInChampPB sets it to min(100, club points), so 250
    /// points give 100 and 40 points give 40; learning panels and learning starts need a full 100.
    /// </summary>
    public int trainingPointsToSpend = 0;

    UIFootballerUpdateEventListener UpdateListener;

    /// <summary>
    /// Read fresh from FootballManager.selectedFootballer on each access, so it always follows the
    /// current selection rather than a stored copy.
    /// </summary>
    private DataFootballer Data
    {
        get { return FootballManager.selectedFootballer.Data; }
    }

    bool Locked {
        get { return LockedForAlertWindow; }
    }

    /// <summary>
    /// True while either the contract alert or the heal alert is visible; both ShowAlertWindow and
    /// ShowHealAlertWindow refuse to open while it holds.
    /// </summary>
    bool LockedForAlertWindow {
        get { return AlertWindow.gameObject.activeSelf || HealAlertWindow.gameObject.activeSelf; }
    }

    void Awake()
    {
        instance = this;
        var countries = new List<string>();
        var countryIcons = new List<string>();
        // Fills the country popup with the first 64 entries of CountriesHelper.All, pairing each
        // with its index as icon name, so entry 5 gets icon "5"; the popup index then matches the
        // Countries value used by EditInfo and SaveInfo.
        for (int i = 0; i < 64; i++)
        {
            countries.Add(CountriesHelper.All[i]);
            countryIcons.Add(i.ToString(CultureInfo.InvariantCulture));
        }
        PopupCountry.Items = countries;
        PopupCountry.ItemsIcons = countryIcons;
        PopupCountry.Value = CountriesHelper.All[0];

        // Cached here because OnEnable reads UpdateListener before its own null checks.
        UpdateListener = GetComponent<UIFootballerUpdateEventListener>();

    }
    /// <summary>
    /// Closes the contract alert as Cancel does, so it isn't left open when the page comes back and
    /// its OnOk/OnCancel handlers are removed with it.
    /// </summary>
    protected override void OnDisable()
    {
        base.OnDisable();
        OnAlertWindowCancel();
    }
    void Start()
    {
        // Base-class flag; OnMatchEnd below relies on it to refresh the club points after a match.
        ListenToMatchStartEnd = true;

    }
    void Update()
    {
        // Runs every frame, so an active learning run advances even when nothing else on the page
        // changes.
        UpdateProgressBars(FootballManager.selectedFootballer.Data);
    }
    protected override void OnEnable()
    {
        
        // Links the update listener to the current footballer, then repaints the page and restarts
        // the learning state from the data before a pending heal dialog may be reopened.
        UpdateListener.data = Data;
        ListenToMatchStartEnd = true;
        Repaint();

        OnEnableMock();
        CheckShowHealAlertWindow();
        if (UpdateListener!=null)
        {
            UpdateListener = GetComponent<UIFootballerUpdateEventListener>();
        }
        if (UpdateListener!=null)
        {
            // The listener is keyed by footballer id so updates for this footballer reach the
            // page.
            UpdateListener.FootballerId = Data.Id;
        }
    }

    public void Repaint()
    {
        // Pushes the selected footballer into the shared view, then updates the edit icon,
        // contract term and salary, the ability bar and the contract panel.
        var data = FootballManager.selectedFootballer.Data;
        FootballerView.Data = data;
        FootballerView.Repaint();

        EditSprite.ResetAnchors();
        // Editing is offered only while the footballer's transfer status is Available.
        EditSprite.gameObject.SetActive(NotOnTransfer);

        // Term and salary labels are left as they are when the page was opened from the transfer
        // screen.
        if (!FootballManager.uiCameFromTransfer)
        {
            LabelTerm.text = data.ContractYearsLeft.ToString();
            LabelSalary.text = data.Salary.ToHumanReadableString();
        }

        SetLearnButtonsVisuals(data); // set visual and activity of learn buttons

        RepaintContractInfo();

    }

    public void EditInfo()
    {
        // Opens the edit panel filled with the current first name, last name and country; the
        // country enum is used directly as an index into CountriesHelper.All.
        var data = FootballManager.selectedFootballer.Data;
        NGUITools.SetActive(GameObjectEdit, true);
        InputName.value = data.NameFirst;
        InputSurname.value = data.NameLast;
        PopupCountry.Value = CountriesHelper.All[(int)data.Country];

    }

    public void SaveInfo()
    {
        var data = FootballManager.selectedFootballer.Data;

        // Trimmed text is written back into the inputs, so the inputs, local data and request all
        // carry the same trimmed names.
        InputName.value = InputName.value.Trim();
        InputSurname.value = InputSurname.value.Trim();

        // The popup's text is looked up in CountriesHelper.All and its index cast to Countries; if
        // that gives Countries.Unknown, nothing is saved or sent and the edit panel stays open.
        Countries country = (Countries)Array.IndexOf(CountriesHelper.All, PopupCountry.Value);
        if (country == Countries.Unknown)
        {
            return;
        }
        data.NameFirst = InputName.value;
        data.NameLast = InputSurname.value;
        data.Country = country;

        // Local data is updated and both the list entry and this page repainted before the server
        // request, so the new name shows at once.
        FootballManager.selectedFootballer.Repaint();
        this.Repaint();

        var outObject = new Sfs2X.Entities.Data.SFSObject();
        outObject.PutUtfString("firstName", InputName.value);
        outObject.PutUtfString("lastName", InputSurname.value);
        outObject.PutEnum("country", country);
        outObject.PutLong("id", data.Id);
        outObject.PutInt("clubid", FootballManager.ClubCurrent.Id);
        Debug.Log(outObject.GetDump());
        // After sending, the info panel is shown and the edit panel hidden.
        SmartFoxConnector.Send("footballer.edit", outObject);
        NGUITools.SetActive(GameObjectInfo, true);
        NGUITools.SetActive(GameObjectEdit, false);
    }

    public void CancelInfo()
    {
        NGUITools.SetActive(GameObjectEdit, false);
    }


    /// <summary>
    /// Sends only ids; the price shown to the user in the alert is not part of the request.
    /// </summary>
    void ContractFire()
    {
        var data = FootballManager.selectedFootballer.Data;
        var outObject = new Sfs2X.Entities.Data.SFSObject();
        outObject.PutLong("id", data.Id);
        outObject.PutInt("clubid", FootballManager.ClubCurrent.Id);
        SmartFoxConnector.Send("footballer.fire", outObject);
    }

    void ContractRenew()
    {
        var data = FootballManager.selectedFootballer.Data;
        var outObject = new Sfs2X.Entities.Data.SFSObject();
        outObject.PutLong("id", data.Id);
        outObject.PutInt("clubid", FootballManager.ClubCurrent.Id);
        SmartFoxConnector.Send("footballer.renew", outObject);
    }

    /// <summary>
    /// Auction sends "footballer.sell" while the instant sale below sends "footballer.sellnow";
    /// both play the "Sell" sound first.
    /// </summary>
    void ContractAuction()
    {
        MusicController.instance.Play("Sell");
        var data = FootballManager.selectedFootballer.Data;
        var outObject = new Sfs2X.Entities.Data.SFSObject();
        outObject.PutLong("id", data.Id);
        outObject.PutInt("clubid", FootballManager.ClubCurrent.Id);
        SmartFoxConnector.Send("footballer.sell", outObject);
    }

    void ContractSell()
    {
        MusicController.instance.Play("Sell");
        var data = FootballManager.selectedFootballer.Data;
        var outObject = new Sfs2X.Entities.Data.SFSObject();
        outObject.PutLong("id", data.Id);
        outObject.PutInt("clubid", FootballManager.ClubCurrent.Id);
        SmartFoxConnector.Send("footballer.sellnow", outObject);
    }
    public void Close()
    {

    }


    public void OpenEditPanel()
    {
        NGUITools.SetActive(GameObjectEdit, true);
    }

    public void Edit()
    {

    }

    public void OpenPositionLearning()
    {
            // Needs a full 100 points to spend; with fewer the panel does not open.
            if(trainingPointsToSpend<100)
            {
                return;
            }

        // All position fields are hidden first; SwitchOnPositions later shows every field again
        // with lit or dimmed buttons.
        for (int i = 0; i < learningPositions.positions.Length; i++)
        {
            NGUITools.SetActive(learningPositions.positions[i], false);
        }


        var data = FootballManager.selectedFootballer.Data;
     
        // If a role is already being learned, no role choice is offered.
        if(data.LearningPosition != FootballerPositions.None )
        {
        OpenTrainingPointsSpend();
        }
        else
        {


        // Collects the roles reachable from each owned position through
        // DataFootballer.AvailableRolesForRole, leaving out roles already owned; a role reachable
        // from two owned positions is added twice, which only matters for membership. Positions
        // without a field object give null and are skipped.
        List<GameObject> freeFields = new List<GameObject>();

        foreach (var pos in data.Positions)
        {
            foreach (var reachableRole in DataFootballer.AvailableRolesForRole[pos])
            {
                if (!data.Positions.Contains(reachableRole))
                {
                    var field = GetGameObjectOfPosition(reachableRole);
                    if (field != null)
                    {
                        freeFields.Add(field);
                    }
                }

            }
         }

        // Lights the collected fields and shows the panel; the same work is repeated once per
        // owned position.
        for (int i = 0; i < data.Positions.Length; i++)
        {
            SwitchOnPositions(freeFields);
            learningPositions.panel.SetActive(true);
        }
        }
    }

    public void OpenAbilityLearning()
    {
        // Like role learning, needs 100 spendable points, and the panel opens only while the
        // footballer has no ability yet.
        if (trainingPointsToSpend < 100)
        {
            return;
        }


        var data = FootballManager.selectedFootballer.Data;
        if (data.Ability == SpecialAbility.None )
        {
                learningAbilities.panel.SetActive(true);
        }
    }

    public void ClosePositionLearning()
    {
        learningPositions.panel.SetActive(false);
    }


    public void OpenTrainingPointsSpend()
    {
    }

	public void IncreaseSpendingPoints()
	{
		// Stepping up stops at 100; at 100 a further press does nothing and the label keeps
		// showing 100.
		if (trainingPointsToSpend + 1 > 100)
		{
			return;
		}
		trainingPointsToSpend += 1;
        spendingPanel.pointsCount.text = string.Empty + trainingPointsToSpend;
	}

	public void DecreaseSpendingPoints()
	{
		// Stepping down stops at 0, so the count never goes negative.
		if (trainingPointsToSpend - 1 < 0)
		{
			return;
		}
		trainingPointsToSpend -= 1;
        spendingPanel.pointsCount.text = string.Empty + trainingPointsToSpend;
	}

    /// <summary>
    /// Sends the chosen count of training points for the selected footballer; unlike the contract
    /// requests, the club id comes from ClubCurrent.clubId.
    /// </summary>
    public void SpendTrainingPoints()
    {
        var data = FootballManager.selectedFootballer.Data;

        var outObject = new Sfs2X.Entities.Data.SFSObject();
        outObject.PutLong("footballerId", data.Id);
        outObject.PutInt("trainingpoints", trainingPointsToSpend);
        outObject.PutInt("clubid", FootballManager.ClubCurrent.clubId);
        SmartFoxConnector.Send("learning.spendTrainingPoints", outObject);

    }

    /// <summary>
    /// Maps the clicked field object to its role by reference; a Cb role comes from the field named
    /// CD, and an object matching no field leaves None.
    /// </summary>
    public void SelectRole(GameObject go)
    {
        var data = FootballManager.selectedFootballer.Data;
        var outObject = new Sfs2X.Entities.Data.SFSObject();
        outObject.PutLong("footballerId", data.Id);
        FootballerPositions newrole = FootballerPositions.None;
        if (go == learningPositions.AM) newrole = FootballerPositions.Am;
        else if (go == learningPositions.CD) newrole = FootballerPositions.Cb;
        else if (go == learningPositions.CM) newrole = FootballerPositions.Cm;
        else if (go == learningPositions.DM) newrole = FootballerPositions.Dm;
        else if (go == learningPositions.LB) newrole = FootballerPositions.Lb;
        else if (go == learningPositions.LM) newrole = FootballerPositions.Lm;
        else if (go == learningPositions.LW) newrole = FootballerPositions.Lw;
        else if (go == learningPositions.LWB) newrole = FootballerPositions.Lwb;
        else if (go == learningPositions.RB) newrole = FootballerPositions.Rb;
        else if (go == learningPositions.RM) newrole = FootballerPositions.Rm;
        else if (go == learningPositions.RW) newrole = FootballerPositions.Rw;
        else if (go == learningPositions.RWB) newrole = FootballerPositions.Rwb;
        else if (go == learningPositions.ST) newrole = FootballerPositions.St;
        else if (go == learningPositions.GK) newrole = FootballerPositions.Gk;
        // A role the footballer already owns is dropped here, before anything is sent.
        for (int i = 0; i < data.Positions.Length; i++)
        {
            if (newrole == data.Positions[i])
            {
                return;
            }
        }
        // The request goes out first; the local learning run then starts only if
        // OnRoleLearningStartedMock finds 100 spendable points.
        outObject.PutEnum("position", newrole);
        SmartFoxConnector.Send("learning.role", outObject);

        //START LEARNING HERE
        ClosePositionLearning();
        OpenTrainingPointsSpend();
        OnRoleLearningStartedMock(newrole);
    }

    public void CloseAbilities()
    {
        learningAbilities.panel.SetActive(false);
    }

    /// <summary>
    /// Maps the clicked object to an ability by reference, sends "learning.ability", closes the
    /// panel and starts the local run; the request is sent before and regardless of the 100-point
    /// check inside OnAbilityLearningStartedMock.
    /// </summary>
    public void SelectAbility(GameObject go)
    {
        var data = FootballManager.selectedFootballer.Data;
        var outObject = new Sfs2X.Entities.Data.SFSObject();
        outObject.PutLong("footballerId", data.Id);
        SpecialAbility ab = SpecialAbility.None;
        if (go == learningAbilities.theStopper) ab = SpecialAbility.TheStopper;
        else if (go == learningAbilities.gameByHead) ab = SpecialAbility.GameByHead;
        else if (go == learningAbilities.targetMan) ab = SpecialAbility.TargetMan;
        else if (go == learningAbilities.penaltist) ab = SpecialAbility.Penaltist;
        else if (go == learningAbilities.cornerSpecialist) ab = SpecialAbility.Corner;
        else if (go == learningAbilities.playmaker) ab = SpecialAbility.PlayMaker;
        else if (go == learningAbilities.attackKiller) ab = SpecialAbility.AttackKiller;
        else if (go == learningAbilities.freekickSpecialist) ab = SpecialAbility.Freekick;
        else if (go == learningAbilities.leader) ab = SpecialAbility.Leader;
        outObject.PutEnum("ability", ab);
        SmartFoxConnector.Send("learning.ability", outObject);

        //START LEARNING HERE
        CloseAbilities();
        OpenTrainingPointsSpend();
                 OnAbilityLearningStartedMock(ab);

    }

    void FixedUpdate()
    {
    }
    /// <summary>
    /// Shows every position field: fields listed in fields get full alpha and an enabled button,
    /// the rest get alpha 0.4 and a disabled button. The button is enabled while its colour is
    /// changed, and only then disabled for dimmed fields.
    /// </summary>
    void SwitchOnPositions(params GameObject[] fields)
    {
        for (int i = 0; i < learningPositions.positions.Length; i++)
        {
            bool lit = false;
            foreach (var field in fields)
            {
                if (learningPositions.positions[i]==field)
                {
                    lit = true;
                }
            }
            var button = learningPositions.positions[i].GetComponent<UIButton>();
            if (lit)
            {
                learningPositions.positions[i].GetComponent<UIButton>().enabled = true;

                var color = button.defaultColor;
                color.a = 1f;
                button.defaultColor = color;
            }
            else
            {
                learningPositions.positions[i].GetComponent<UIButton>().enabled = true;
                var color = button.defaultColor;
                color.a = 0.4f;
                button.defaultColor = color;
                learningPositions.positions[i].GetComponent<UIButton>().enabled = false;
            }
            learningPositions.positions[i].SetActive(true);
        }
    }

    /// <summary>
    /// Same behaviour as the params overload, taking a List instead of an array.
    /// </summary>
    void SwitchOnPositions(List<GameObject> fields)
    {
        for (int i = 0; i < learningPositions.positions.Length; i++)
        {
            bool lit = false;
            foreach (var field in fields)
            {
                if (learningPositions.positions[i] == field)
                {
                    lit = true;
                }
            }
            var button = learningPositions.positions[i].GetComponent<UIButton>();
            if (lit)
            {
                learningPositions.positions[i].GetComponent<UIButton>().enabled = true;
                var color = button.defaultColor;
                color.a = 1f;
                button.defaultColor = color;
            }
            else
            {
                learningPositions.positions[i].GetComponent<UIButton>().enabled = true;
                var color = button.defaultColor;
                color.a = 0.4f;
                button.defaultColor = color;
                learningPositions.positions[i].GetComponent<UIButton>().enabled = false;

            }
            learningPositions.positions[i].SetActive(true);
        }
    }

    void SetLearnButtonsVisuals(DataFootballer dataFootballer)
    {
        SetAbilityProgressBarVisual();
    }

    /// <summary>
    /// Ability learning is open only to a footballer with no ability, while the club has at least
    /// 100 points and the footballer is Available.
    /// </summary>
    bool AbilityLearnEnabled
    {
        get { return FootballManager.selectedFootballer.Data.Ability == SpecialAbility.None && 
                    EnoughPoints && NotOnTransfer; }
    }
    bool RoleLearnEnabled
    {
        get {
            // A footballer can hold at most three positions, so learning stops once three are
            // owned; one whose first position is Gk can never learn a role. For example, two
            // positions, 120 points and Available give true.
            int maxPositions = 3;
            if(FootballManager.selectedFootballer.Data.Positions.Length>0 && FootballManager.selectedFootballer.Data.Positions[0]==FootballerPositions.Gk)
            {
                return false;
            }
            return FootballManager.selectedFootballer.Data.Positions.Length < maxPositions && 
                EnoughPoints && NotOnTransfer;
        }
    }

    void UpdateProgressBarButtonActivity(UIProgressBar bar, bool buttonEnabled)
    {
        // The bar doubles as a button; it stays clickable only when its flag holds and the club
        // still has at least 100 points.
        bar.GetComponent<UIButton>().enabled = (buttonEnabled && EnoughPoints);
    }

    void SetAbilityProgressBarVisual()
    {
        // The ability sprite is hidden without an ability; otherwise the page sprite and the
        // footballer view's sprite both show it.
        var ab = FootballManager.selectedFootballer.Data.Ability;
        if (ab == SpecialAbility.None)
        {
            SpriteLearningAbility.gameObject.SetActive(false);
        }
        else
        {
            SpriteLearningAbility.gameObject.SetActive(true);
            SpriteLearningAbility.spriteName = GetAbilitySpriteName(ab);
            FootballerView.SpriteAbility.spriteName = GetAbilitySpriteName(ab);

        }


        UpdateProgressBarButtonActivity(ProgressLearningAbility, AbilityLearnEnabled);

        var title = ProgressLearningAbility.cachedTransform.FindChild("LabelTitle").GetComponent<UILocalize>();

        // Outside a learning run the stored progress is reset to 0, and the bar shows empty when
        // learning is possible and full otherwise, titled "Ability learned" only when an ability
        // is set.
        if (!AbilityLearningStarted)
        {
            curAbilityProgress = 0;
            FootballManager.selectedFootballer.Data.AbilityProgress = 0;

            title.key = "Learn special ability";
            if (AbilityLearnEnabled)
            {
                ProgressLearningAbility.value = 0;
            }
            else
            {
                ProgressLearningAbility.value = 1;
                if(FootballManager.selectedFootballer.Data.Ability != SpecialAbility.None)
                {
                    title.key = "Ability learned";
                }
            }

            // Switching the title object off and on makes its UILocalize apply the new key, since
            // it localizes when enabled.
            title.gameObject.SetActive(false);
            title.gameObject.SetActive(true);
        }

            // The percent label is shown only during a learning run.
            ProgressLearningAbility.SetProgresBarPercentLabelActive( AbilityLearningStarted);
        



        
    }


    /// <summary>
    /// Builds the sprite name from the enum name, so Leader gives "AbilityLeader" and None gives
    /// "AbilityNone"; the name is taken from the selected footballer's ability, which is what the
    /// callers pass.
    /// </summary>
    string GetAbilitySpriteName(SpecialAbility ab)
    {
        if (ab == SpecialAbility.None) return "AbilityNone";
        return "Ability" + FootballManager.selectedFootballer.Data.Ability.ToString();
    }

    void SetRoleProgressBarVisual()
    {
        // Does nothing unless the learnings panel and both learning bars are active.
        if (!GameObjectLearnings.activeSelf)
        {
            return;
        }
        if (ProgressLearningAbility == null || !ProgressLearningAbility.gameObject.activeSelf)
        {
            return;
        }
        if (ProgressLearningPosition == null || !ProgressLearningPosition.gameObject.activeSelf)
        {
            return;
        }

        // With one position the bar has no role to show and takes the no-role colour; otherwise it
        // shows the colour and name of the last position in the list, which is the most recently
        // added role.
        if (FootballManager.selectedFootballer.Data.Positions.Length == 1)
        {
            SpriteLearningPosition.gameObject.SetActive(false);
            if(SpriteLearningPositionNoRole!=null)
            SpriteLearningPositionNoRole.SetActive(true);
            ProgressLearningPosition.foregroundWidget.color = ColorForPositionProgressBarNoRole;
        }
        else
        {
            int lastPosIndex = FootballManager.selectedFootballer.Data.Positions.Length - 1;
            SpriteLearningPosition.gameObject.SetActive(true);
            if(SpriteLearningPositionNoRole != null)
            SpriteLearningPositionNoRole.SetActive(false);
            Color color = FootballManager.selectedFootballer.Data.Positions[lastPosIndex].GetColor();
            SpriteLearningPosition.color = color;
            ProgressLearningPosition.foregroundWidget.color = color;
            LabelLearningPosition.text = FootballManager.selectedFootballer.Data.Positions[lastPosIndex].GetString();
        }


        // Outside a learning run the bar is either empty and ready, or full with "Role learned";
        // the full case also sets PositionProgress to 100.
        if (!RoleLearningStarted)
        {

            if (RoleLearnEnabled)
            {
                ProgressLearningPosition.value = 0;
                curRoleProgress = 0;
                FootballManager.selectedFootballer.Data.PositionProgress = 0;
                ProgressLearningPosition.cachedTransform.FindChild("LabelTitle").GetComponent<UILabel>().text = Localization.Get("Learn a new role");

            }
            else
            {
                ProgressLearningPosition.value = 1;
                curRoleProgress = 1;
                FootballManager.selectedFootballer.Data.PositionProgress = 100;
                ProgressLearningPosition.cachedTransform.FindChild("LabelTitle").GetComponent<UILabel>().text = Localization.Get("Role learned");
            }
        }
        UpdateProgressBarButtonActivity(ProgressLearningPosition, RoleLearnEnabled);

        ProgressLearningPosition.SetProgresBarPercentLabelActive( RoleLearningStarted);
    }

    void UpdateProgressBars(DataFootballer dataFootballer)
    {
        //increase progress bar value
        float increaseProgressValue = 0.2f * Time.deltaTime;
        if (AbilityLearningStarted)
        {
            // Stored progress is the fraction times 100, truncated: 0.995 gives 99, so the run
            // ends one frame after the fraction is clamped to 1 and 100 is stored.
            if (dataFootballer.AbilityProgress < 100)
            {
                curAbilityProgress += increaseProgressValue;

                if (curAbilityProgress > 1) curAbilityProgress = 1;

             
                
                dataFootballer.AbilityProgress = (int)(curAbilityProgress * 100f);
                ProgressLearningAbility.value = curAbilityProgress;
                PointsInChampPB.ProgressBarValue = 1f - curAbilityProgress;
            }
            else
            {
                // Completion resets the run and the stored progress, restores the points bar to
                // the club's real points, and repaints; the ability itself was already set when
                // the run started.
                ProgressLearningAbility.cachedTransform.FindChild("LabelTitle").GetComponent<UILabel>().text = Localization.Get("Ability learned");
                AbilityLearningStarted = false;
                dataFootballer.AbilityProgress = 0;
                PointsInChampPB.RealValueInBar = true;
                if(PointsInChampPB != null) UpdatePointsInChampPB();
                PointsInChampPB.SetProgressBarValueToValue();

                SetAbilityProgressBarVisual();
 
                this.Repaint();
            }
        }

        if (RoleLearningStarted)
        {
            // The role run mirrors the ability run, driving the same points bar as one minus its
            // progress.
            if (dataFootballer.PositionProgress < 100)
            {
                curRoleProgress += increaseProgressValue;

                if (curRoleProgress > 1) curRoleProgress = 1;

                dataFootballer.PositionProgress = (int)(curRoleProgress * 100f);
                ProgressLearningPosition.value = curRoleProgress;
                PointsInChampPB.ProgressBarValue = 1f - curRoleProgress;
            }
            else
            {
                ProgressLearningPosition.cachedTransform.FindChild("LabelTitle").GetComponent<UILabel>().text = Localization.Get("Role learned");
                RoleLearningStarted = false;

                if (PointsInChampPB != null)
                {
                    PointsInChampPB.RealValueInBar = true;
                    UpdatePointsInChampPB();
                    PointsInChampPB.SetProgressBarValueToValue();
                }
 
                // The learned role must be appended before LearningPosition is reset to None,
                // since it is read from there.
                AddRoleToFootballer(dataFootballer.LearningPosition);
                dataFootballer.PositionProgress = 0;
                dataFootballer.LearningPosition = FootballerPositions.None;
                curRoleProgress = 0;
                SetRoleProgressBarVisual();
                
                this.Repaint();
            }


        }
    }

    /// <summary>
    /// True when the club has 100 or more points, the cost of one learning run.
    /// </summary>
    bool EnoughPoints
    {
        get
        {
            return FootballManager.ClubCurrent.PointsInChamp > 99;
        }
    }

    void UpdatePointsInChampPB()
    {
        PointsInChampPB.value = FootballManager.ClubCurrent.PointsInChamp;
        // Besides setting the bar, this sets how many points can be spent, capped at 100.
        trainingPointsToSpend = Mathf.Min(100, FootballManager.ClubCurrent.PointsInChamp);

        PointsInChampPB.SetProgressBarValueToValue();
    }

    /// <summary>
    /// Maps each role to its field in learningPositions; Cb maps to the field named CD, and None or
    /// any unlisted value gives null.
    /// </summary>
    GameObject GetGameObjectOfPosition(FootballerPositions pos)
    {
        switch (pos)
        {
            case FootballerPositions.Am:
                return learningPositions.AM;
            case FootballerPositions.Cb:
                return learningPositions.CD;
            case FootballerPositions.Cm:
                return learningPositions.CM;
            case FootballerPositions.Dm:
                return learningPositions.DM;
            case FootballerPositions.Gk:
                return learningPositions.GK;
            case FootballerPositions.Lb:
                return learningPositions.LB;
            case FootballerPositions.Lm:
                return learningPositions.LM;
            case FootballerPositions.Lw:
                return learningPositions.LW;
            case FootballerPositions.Lwb:
                return learningPositions.LWB;
            case FootballerPositions.Rb:
                return learningPositions.RB;
            case FootballerPositions.Rm:
                return learningPositions.RM;
            case FootballerPositions.Rw:
                return learningPositions.RW;
            case FootballerPositions.Rwb:
                return learningPositions.RWB;
            case FootballerPositions.St:
                return learningPositions.ST;
            default:
                return null;
        }
    }

    void UpdateAvailableRoles()
    {
        // get data
        var data = FootballManager.selectedFootballer.Data;
        // --------------
        List<FootballerPositions> freeRolesPositions = new List<FootballerPositions>();
        // Rebuilds PositionsToLearn from the owned positions: every reachable role not yet owned,
        // once for each owned position that reaches it.
        foreach (var pos in data.Positions)
        {
            foreach (var reachableRole in DataFootballer.AvailableRolesForRole[pos])
            {
                if (!data.Positions.Contains(reachableRole))
                {
                    freeRolesPositions.Add(reachableRole);
                }
            }
        }

        data.PositionsToLearn = freeRolesPositions.ToArray(); 
    }

void OnEnableMock()
    {
        // Runs only when the points bar and both learning bars exist. Both runs are cleared, bars
        // emptied, points and buttons refreshed, and then runs are restarted from the data.
        if(PointsInChampPB!=null && ProgressLearningAbility != null && ProgressLearningPosition != null)
        {
            AbilityLearningStarted = false;
            RoleLearningStarted = false;

            ProgressLearningAbility.value = 0;
            ProgressLearningPosition.value = 0;


            UpdatePointsInChampPB();

            UpdateProgressBarButtonActivity(ProgressLearningPosition, RoleLearnEnabled);
            UpdateProgressBarButtonActivity(ProgressLearningAbility, AbilityLearnEnabled);

            // A pending role run is marked done by setting progress to 100, so the next Update
            // finishes it at once and adds the role; the same holds for any nonzero ability
            // progress.
            if (FootballManager.selectedFootballer.Data.LearningPosition != FootballerPositions.None)
            {
                RoleLearningStarted = true;
                FootballManager.selectedFootballer.Data.PositionProgress = 100;
            }

            if (FootballManager.selectedFootballer.Data.AbilityProgress > 0)
            {
                AbilityLearningStarted = true;
                FootballManager.selectedFootballer.Data.AbilityProgress = 100;
            }

            SetRoleProgressBarVisual();
            SetAbilityProgressBarVisual();
        }

    }

    /// <summary>
    /// Needs 100 spendable points; then 100 club points are taken locally at once and the buttons
    /// rechecked against the reduced total, so 150 points leave 50 and both bars become
    /// unclickable.
    /// </summary>
    void OnAbilityLearningStartedMock(SpecialAbility ability)
    {
        if (trainingPointsToSpend < 100)
        {
            return;
        }

        AbilityLearningStarted = true;

        FootballManager.ClubCurrent.PointsInChamp -= 100;


        UpdateProgressBarButtonActivity(ProgressLearningPosition, RoleLearnEnabled);
        UpdateProgressBarButtonActivity(ProgressLearningAbility, AbilityLearnEnabled);

        PointsInChampPB.RealValueInBar = false;

        FootballManager.selectedFootballer.Data.Ability = ability;
        // Progress starts at 1 rather than 0, so OnEnableMock can tell a started ability run from
        // none by AbilityProgress greater than 0.
        FootballManager.selectedFootballer.Data.AbilityProgress = 1;
        ProgressLearningAbility.cachedTransform.FindChild("LabelTitle").GetComponent<UILabel>().text = Localization.Get("Ability is learning");

        SetAbilityProgressBarVisual();

    }

    /// <summary>
    /// Same steps as the ability start, but for a role: the percent label is shown, 100 points
    /// taken, and LearningPosition set so that completion knows which role to add.
    /// </summary>
    void OnRoleLearningStartedMock(FootballerPositions position)
    {
        if (trainingPointsToSpend < 100)
        {
            return;
        }
        ProgressLearningPosition.SetProgresBarPercentLabelActive(true);

        RoleLearningStarted = true;

        FootballManager.ClubCurrent.PointsInChamp -= 100;

        UpdateProgressBarButtonActivity(ProgressLearningPosition, RoleLearnEnabled);
        UpdateProgressBarButtonActivity(ProgressLearningAbility, AbilityLearnEnabled);

        PointsInChampPB.RealValueInBar = false;

        FootballManager.selectedFootballer.Data.LearningPosition = position;
        FootballManager.selectedFootballer.Data.PositionProgress = 1;
        ProgressLearningPosition.cachedTransform.FindChild("LabelTitle").GetComponent<UILabel>().text = Localization.Get("Role is learning"); 

        SetRoleProgressBarVisual();
    }

    /// <summary>
    /// Adds 255 points only when the club has fewer than 100, so 40 points become 295, then
    /// refreshes the points bar.
    /// </summary>
    void AddPointsInChampMock()
    {
        if (FootballManager.ClubCurrent.PointsInChamp < 100)
        {
            FootballManager.ClubCurrent.PointsInChamp += 255;
        }

        if (PointsInChampPB != null)
        {
            UpdatePointsInChampPB();
        }
    }

    void AddRoleToFootballer(FootballerPositions newRole)
    {
        var data = FootballManager.selectedFootballer.Data;
        // Copies the positions into an array one longer and appends the new role, so [Cm, Dm] plus
        // Am gives [Cm, Dm, Am]; the list of learnable roles is then rebuilt.
        FootballerPositions[] newPositions = new FootballerPositions[data.Positions.Length + 1];
        for (int i = 0; i < data.Positions.Length; i++)
        {
            newPositions[i] = data.Positions[i];
        }
        newPositions[data.Positions.Length] = newRole;
        data.Positions = newPositions;

        UpdateAvailableRoles();
    }

    /// <summary>
    /// True only while the footballer's transfer status is Available; edit, learning and contract
    /// controls depend on it.
    /// </summary>
    bool NotOnTransfer {
        get { return Data.TransferStatus == TransferStatuses.Available; }
    }

    void RepaintContractInfo()
    {
        if (Data == null)
            return;

        var contractYearsLeft = Data.ContractYearsLeft;
        var contractRenewDays = Data.DaysForContractSubscribe;
        var isContractValid = contractYearsLeft > 0;
        // Renew is possible with 0, 1 or 2 years left; firing and both sales need more than 14
        // footballers not on transfer, that is at least 15.
        RenewButton.isEnabled = contractYearsLeft < 3 && NotOnTransfer;
        if (FireButton != null)
        {
            FireButton.isEnabled = DataClub.instance.FootballersWithoutTransferOnes.Count > 14 && NotOnTransfer;
        }
        AuctionButton.isEnabled = DataClub.instance.FootballersWithoutTransferOnes.Count > 14 && NotOnTransfer;
        SimpleSellButton.isEnabled = DataClub.instance.FootballersWithoutTransferOnes.Count > 14 && NotOnTransfer;
        

        // An expired contract shows the days left to sign again, a valid one shows the years left,
        // and both are hidden while the footballer is not Available.
        ContractRenewDaysCaption.SetActive(!isContractValid && NotOnTransfer);
        if (ContractSubscribedPics != null)
        {
            ContractSubscribedPics.SetActive(isContractValid);
        }
        ContractRenewDaysLabel.gameObject.SetActive(!isContractValid && NotOnTransfer);
        ContractYearsCaption.SetActive(isContractValid && NotOnTransfer);
        ContractYearsLabel.gameObject.SetActive(isContractValid && NotOnTransfer);
        ContractRenewDaysLabel.text = contractRenewDays.ToString();
        // The caption reads "Contract over" only when the contract has expired and the footballer
        // is Available.
        ContractCaption.text = (isContractValid || !NotOnTransfer) ? Localization.Get("Contract") : Localization.Get("Contract over");
    }

    public void ShowFireAlertWindow()
    {
        ShowAlertWindow(FootballerTransactionType.Fire);
    }
    public void ShowAuctionAlertWindow()
    {
        ShowAlertWindow(FootballerTransactionType.Auction);
    }
    public void ShowSellAlertWindow()
    {
        ShowAlertWindow(FootballerTransactionType.SellInstantly);
    }
    public void ShowRenewAlertWindow()
    {
        ShowAlertWindow(FootballerTransactionType.Renew);
    }
    public void ShowAlertWindow(FootballerTransactionType type)
    {
        if (LockedForAlertWindow)
        {
            return;
        }
        CurrentTransactionType = type;
        string key = string.Empty;
        int price = 0;
        // Each transaction picks its message key and the price shown; an unknown type leaves an
        // empty key and a price of 0.
        switch (CurrentTransactionType)
        {
            case FootballerTransactionType.Fire:
                key = "Fire alert message";
                price = Data.ContractFirePrice;
                break;
            case FootballerTransactionType.Renew:
                key = "Renew alert message";
                price = Data.ContractRenewPrice;
                break;
            case FootballerTransactionType.Auction:
                key = "Auction alert message";
                price = Data.ContractTransferPrice;
                break;
            case FootballerTransactionType.SellInstantly:
                key = "Sell alert message";
                price = Data.ContractInstantSellPrice;
                break;
            default:
                key = string.Empty;
                break;
        }

        AlertWindow.gameObject.SetActive(true);
        // Handlers are added on each open and removed by OK, Cancel or leaving the page; the lock
        // above stops a second add while the dialog is shown.
        AlertWindow.OnOk += OnAlertWindowOK;
        AlertWindow.OnCancel += OnAlertWindowCancel;
        // In the localized message, {0} is replaced with the footballer's full name and {1} with
        // the price as readable text.
        AlertWindow.Repaint(Localization.Get(key).Replace("{0}", FootballerView.Data.NameFull).Replace("{1}", price.ToHumanReadableString()));
    }

    void OnAlertWindowOK()
    {
        // Sends the request matching the stored type, then detaches both handlers and hides the
        // dialog, so the next open attaches them once again.
        switch (CurrentTransactionType)
        {
            case FootballerTransactionType.Fire:
                ContractFire();
                break;
            case FootballerTransactionType.Renew:
                ContractRenew();
                break;
            case FootballerTransactionType.Auction:
                ContractAuction();
                break;
            case FootballerTransactionType.SellInstantly:
                ContractSell();
                break;
        }
        AlertWindow.OnOk -= OnAlertWindowOK;
        AlertWindow.OnCancel -= OnAlertWindowCancel;
        AlertWindow.gameObject.SetActive(false);
    }

    void OnAlertWindowCancel()
    {
        // Removing a handler that is not attached leaves the delegate unchanged, so this can run
        // when no alert is open, as OnDisable does.
        AlertWindow.OnOk -= OnAlertWindowOK;
        AlertWindow.OnCancel -= OnAlertWindowCancel;
        AlertWindow.gameObject.SetActive(false);
    }

    void GoToShopPage()
    {
        if (ShopPage == null)
        {
            ShopPage = UIGame.instance.tabManager.Pages[7].GetComponent<UIShop>();
        }
        // The shop is told which footballer and which heal type this page wants, then the tab
        // manager moves to page 7.
        ShopPage.RememberFootballerWeWantToHeal(Data.Id, healType,this);
        UIGame.instance.tabManager.GoToPage(7);
    }



    public void OnClickPhysics()
    {
        healType = HealType.Form;
        // Form uses rest packs and condition; with no pack, or with condition already at 100, the
        // user is sent to the shop instead of the heal dialog.
        if (DataClub.instance.restPack < 1 || Data.condition == 100)
        {
            GoToShopPage();
        }
        else
        {
            ShowHealAlertWindow();
        }
    }
    public void OnClickMorale()
    {
        healType = HealType.Morale;
        // Morale follows the same rule with morale packs and the Morale value.
        if (DataClub.instance.moralePack < 1 || Data.Morale == 100)
        {
            GoToShopPage();
        }
        else
        {
            ShowHealAlertWindow();
        }
    }
    public void OnClickHealth()
    {
        healType = HealType.Health;
        // Health follows the same rule with treatment packs and the health value.
        if (DataClub.instance.treatmentPack < 1 || Data.health == 100)
        {
            GoToShopPage();
        }
        else
        {
            ShowHealAlertWindow();
        }
    }
    void ShowHealAlertWindow()
    {
        
        if (LockedForAlertWindow)
        {
            return;
        }
        HealAlertWindow.gameObject.SetActive(true);
        // The Subscribed flag lives on the heal window, so its handlers are attached only once and
        // then stay attached across openings.
        if (!HealAlertWindow.Subscribed)
        {
            HealAlertWindow.OnOk += OnHealAlertWindowOK;
            HealAlertWindow.OnCancel += CloseHealAlertWindow;
            HealAlertWindow.Subscribed = true;
        }
        // Health is set up without a colour; morale and form pass the colour of the matching bar
        // in the footballer view.
        if (healType == HealType.Health)
        {
            HealAlertWindow.SetHealType(healType,Data.Id);
        }
        else
        {
            Color color;
            if(healType==HealType.Morale)
            {
                color = FootballerView.ProgressMorale.foregroundWidget.color;
            }
            else
            {
                color = FootballerView.ProgressForm.foregroundWidget.color;
            }
            HealAlertWindow.SetHealType(healType, Data.Id, color);
        }
        
        HealAlertWindow.RepaintManager();
    }

    public void CloseHealAlertWindow()
    {
        HealAlertWindow.gameObject.SetActive(false);
    }

    void OnHealAlertWindowOK()
    {
        // The medkit count is read before the window closes.
        int med = HealAlertWindow.MedKitsCount;
        CloseHealAlertWindow();
        // Each heal type is checked against its own pack count; && binds tighter than ||, so for
        // Morale with 2 morale packs and 3 chosen the result is false and the user goes to the
        // shop.
        bool enoughPacks = (healType == HealType.Form) && DataClub.instance.restPack >= med ||
        (healType == HealType.Health) && DataClub.instance.treatmentPack >= med ||
        (healType == HealType.Morale) && DataClub.instance.moralePack >= med;
        if (!enoughPacks)
        {
            // The flag makes OnEnable reopen the same heal flow when the user returns to this
            // page.
            RememberHealType();
            GoToShopPage();
            return;
        }
        Data.SendHeal(healType, med);

    }

    internal void RememberHealType()
    {
        NeedShowHealAlertWindow = true;
    }

    void CheckShowHealAlertWindow()
    {
        // Repeats the click for the remembered heal type, which shows the dialog or sends the user
        // to the shop again, then clears the flag so it runs once.
        if(NeedShowHealAlertWindow)
        {
            if(healType==HealType.Form)
            {
                OnClickPhysics();
            }
            else if(healType==HealType.Health)
            {
                OnClickHealth();
            }
            else if(healType==HealType.Morale)
            {
                OnClickMorale();
            }
            NeedShowHealAlertWindow = false;
        }
    }
    // EVENTS
    protected override void OnSubFromServer()
    {
    }
    protected override void OnSubsConfirmationFromServer()
    {
    }
    protected override void OnSchemeConfirmationFromServer()
    {
    }
    protected override void OnTacticsConfirmationFromServer()
    {
    }
    protected override void OnRedCard()
    {
    }
    protected override void OnYellowCard()
    {
    }
    protected override void OnInjure()
    {
    }
    protected override void OnFootballerPositionChangedAfterRedCard()
    {
    }
    protected override void OnFootballerPositionChanged()
    {
    }
    protected override void OnMatchStart()
    {
    }
    protected override void OnMatchEnd()
    {
        // Points may change during a match, so the points bar and spendable count are refreshed
        // when it ends.
        UpdatePointsInChampPB();
    }
}

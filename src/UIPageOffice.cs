/*
 * Drives the office staff view. It places hired staff into eight fixed slots by position, fills a
 * grid with staff available for hire, and shows the selected member's details with a live upgrade
 * countdown. RefreshPersonal rebuilds all of this on enable and selects slot 0.
 * SwitchCurrentSpecialist then fills the detail panel and sets the upgrade times that Update
 * counts down against the server clock. The GoTo methods switch the tab manager to fixed page
 * indices.
 */
using UnityEngine;
using System.Linq;
using System;
using System.Collections.Generic;
using Sfs2X.Entities.Data;


/// <summary>
/// Groups the detail-panel widgets that SwitchCurrentSpecialist fills for the selected staff
/// member.
/// </summary>
[Serializable]
public class SelectedPersonalInfo
{
    public UISprite portrait;
    public UIProgressBar levelProgress;
    public UISprite countryFlag;
    public UILabel nameLabel;
    public UILabel salaryLabel;
    public UILabel levelLabel;
    public UILabel typeLabel;
	public UILabel descriptionLabel;
    public UILabel levelupCost;
    public GameObject upgradeButton;
    public GameObject upgradingLabel;
}

public class UIPageOffice : MonoBehaviour {
    /// <summary>
    /// Eight slots, indexed by position in the order that RefreshPersonal's switch assigns them,
    /// from 0 for assistant manager to 7 for doctor.
    /// </summary>
    public GameObject[] personals = new GameObject[8];

	public UITabManager TabManager;
	public SelectedPersonalInfo selectedPersonalInfo;
	public UIPersonalForHire personalForHirePref;
	public GameObject personalForHireEmptyPref;

	private List<UIPersonalForHire> personalForHireList = new List<UIPersonalForHire>();
	public UIPersonal selectedPersonal;
	public UILabel upgradingTime;
	public UIGrid personalForHireGrid;
	public UIWidget personalDescriptionPlace;
	public UIWidget personalEmptyPlace;

	public static UIPageOffice instance;

    /// <summary>
    /// Remaining upgrade time. Update recomputes it only while it is positive, so the countdown
    /// stops changing once it reaches zero.
    /// </summary>
    private TimeSpan timer;
    private DateTime upgradeStarted;
    private DateTime upgradeEnd;

	void Awake()
	{
		instance = this;
	}

    public void OnEnable()
	{
		TabManager.GoToPage (0);
        RefreshPersonal();
    }

    void Update()
    {
        if (selectedPersonal != null)
        {
            if (selectedPersonal.myself == null)
                return;
            
            if (selectedPersonal.myself.upgrading)
            {
                if (timer.Ticks > 0)
                {
                    timer = upgradeEnd - SmartFoxConnector.ServerTime;
                    float progress = (1f - (float)timer.Ticks / (upgradeEnd.Ticks - upgradeStarted.Ticks));
					upgradingTime.text = Utils.ToReadableString(timer, 4);
                }
            }
        }
    }

    public void RefreshPersonal()
    {
		// Old hire cards are destroyed and the list is cleared so that repeated refreshes do not
		// pile up entries.
		foreach(Transform child in personalForHireGrid.transform)
		{
			Destroy(child.gameObject);
		}
		personalForHireList.Clear();

        int i = 0;
        Debug.Log("COUNT OF STAFF : " + DataClub.instance.allPersonal.Count);
        // ElementAt walks the collection from its start for each index, and the same index is
        // passed to InitPersonalItem so that it reads the same entry.
        for (int index = 0; index < DataClub.instance.allPersonal.Count; index++)
        {
            if (DataClub.instance.allPersonal.ElementAt(index).Value.isHired)
            {
                switch (DataClub.instance.allPersonal.ElementAt(index).Value.type)
                {
                    // Only the assistant manager's slot, slot 0, also gets click(); the same slot
                    // is selected at the end of this method.
                    case PersonalPositions.AssistantManager:
						InitPersonalItem(0, index, true);
                        break;
                    case PersonalPositions.GoalkeeperCoach:
						InitPersonalItem(1, index);
                        break;
                    case PersonalPositions.Coach:
						InitPersonalItem(2, index);
                        break;
                    case PersonalPositions.PhysicalTrainingCoach:
						InitPersonalItem(3, index);
                        break;
                    case PersonalPositions.StadiumManager:
						InitPersonalItem(4, index);
                        break;
                    case PersonalPositions.FinanceManager:
						InitPersonalItem(5, index);
                        break;
                    case PersonalPositions.Scout:
						InitPersonalItem(6, index);
                        break;
                    case PersonalPositions.Doctor:
						InitPersonalItem(7, index);
                        break;
                }
                i++;
            } else {
				// Staff who are not hired get a card built from the prefab and parented to the
				// grid at unit scale.
				UIPersonalForHire forHire = GameObject.Instantiate(personalForHirePref, personalForHireGrid.transform.position, personalForHireGrid.transform.rotation);
				forHire.myself = DataClub.instance.allPersonal.ElementAt(index).Value;
				forHire.name.text = forHire.myself.name;
				forHire.level.text = "" + forHire.myself.level;
				forHire.countryFlag.spriteName = ((int)forHire.myself.country).ToString(Utils.CultureInvariant);
				forHire.salary.text = "" + Utils.ToHumanReadableString(forHire.myself.salary,false);
				forHire.marketValue.text = "" + Utils.ToHumanReadableString(forHire.myself.marketValue,false);
				forHire.portrait.spriteName = forHire.myself.type.ToString();
				forHire.type.text = "" + forHire.myself.type.ToString();
				forHire.transform.parent = personalForHireGrid.transform;
				forHire.transform.localScale = new Vector3(1f,1f,1f);
				personalForHireList.Add(forHire);
			}
        }
		// Pads the grid with empty placeholders up to two entries: zero cards for hire adds two
		// placeholders, one adds one, and three or more adds none.
		for (int j = personalForHireList.Count; j < 2; j++)
		{
			GameObject go = GameObject.Instantiate(personalForHireEmptyPref, personalForHireGrid.transform.position, personalForHireGrid.transform.rotation);
			go.transform.parent = personalForHireGrid.transform;
			go.transform.localScale = new Vector3(1f,1f,1f);
		}
		// Slot 0 is selected after every refresh. If its myself is null, SwitchCurrentSpecialist
		// shows the empty panel instead of details.
		selectedPersonal = personals[0].GetComponent<UIPersonal>();
		SwitchCurrentSpecialist();
		personalForHireGrid.repositionNow = true;
    }

    /// <summary>
    /// slot is the slot index in personals and index is the position in allPersonal.
    /// </summary>
    private void InitPersonalItem(int slot, int index, bool click = false)
    {
		// Binds the entry at index to the slot's UIPersonal and resets its button to the Normal
		// colour state before the optional click.
		UIPersonal item = personals[slot].GetComponent<UIPersonal>();

        item.myself = DataClub.instance.allPersonal.ElementAt(index).Value;
		if(item.myButton != null)
		{
        	item.myButton.SetState(UIButtonColor.State.Normal, false);
    	}
        if (click)
        {
            item.click();
		}
	}

	public void GoToMain()
	{
		TabManager.GoToPage (0);
	}

	public void GoToSponsors()
	{
		TabManager.GoToPage (1);
	}

	public void GoToPersonal()
	{
		TabManager.GoToPage (2);
	}

	public void GoToClub()
	{
		TabManager.GoToPage (3);
	}

	public void GoToTrophy()
	{
		TabManager.GoToPage (4);
	}

	public void GoToFinance()
	{
		TabManager.GoToPage (5);
	}

	public void GetBetterSpecialist()
	{
		// Nothing happens when no staff member is bound to the selected slot.
		if(selectedPersonal.myself == null)
			return;

		// A cost exactly equal to the money on hand still goes on to the confirmation popup.
		if (selectedPersonal.myself.levelUpCost > DataClub.instance.Money) {
			FootballManager.Instance.purchasePopup.SetNoMoney();
		} else {
			// The confirmation text follows the current language, Russian or otherwise English.
			// The staff id is passed as the purchase id with type personalUpgrade.
			FootballManager.Instance.purchasePopup.Set (selectedPersonal.myself.staffId, FootballManager.ClubCurrent.ManagerNameFirst + " " + FootballManager.ClubCurrent.ManagerNameLast, (Localization.language == "Russian" ? "Вы хотите улучшить " : "Do you want to upgrade ") + selectedPersonal.myself.name +
				(Localization.language == "Russian" ? " за " : " for ") + selectedPersonal.myself.levelUpCost + "", string.Empty, PurchaseType.personalUpgrade, string.Empty);
		}
	}

	public void HireSpecialist()
	{
	}

	public void SwitchCurrentSpecialist()
	{
		// An empty slot swaps the detail panel for the empty placeholder and skips all field
		// updates.
		if(selectedPersonal.myself == null)
		{
			personalEmptyPlace.gameObject.SetActive(true);
			personalDescriptionPlace.gameObject.SetActive(false);
			return;
		}
		else
		{
			personalEmptyPlace.gameObject.SetActive(false);
			personalDescriptionPlace.gameObject.SetActive(true);
		}

		string typeName = selectedPersonal.myself.type.ToString();
		selectedPersonalInfo.portrait.spriteName = selectedPersonal.avatarSpriteName;
		selectedPersonalInfo.countryFlag.spriteName = ((int)selectedPersonal.myself.country).ToString(Utils.CultureInvariant);
		selectedPersonalInfo.nameLabel.text = selectedPersonal.myself.name;
		selectedPersonalInfo.salaryLabel.text = "" + Utils.ToHumanReadableString(selectedPersonal.myself.salary,false);
		selectedPersonalInfo.levelLabel.text = "" + selectedPersonal.myself.level;
		selectedPersonalInfo.levelupCost.text = "" + Utils.ToHumanReadableString((long)selectedPersonal.myself.levelUpCost,false);
		selectedPersonalInfo.typeLabel.text = Localization.Get(typeName);
		if(selectedPersonalInfo.descriptionLabel)
		{
			selectedPersonalInfo.descriptionLabel.text = Localization.Get("Description " + typeName);
		}
		// Level fills the bar in tenths, so level 4 shows 0.4.
		selectedPersonalInfo.levelProgress.value = selectedPersonal.myself.level/10f;
		// While an upgrade runs, the cost and button are hidden, and the start and end times are
		// read as Unix timestamps for the countdown in Update.
		if(selectedPersonal.myself.upgrading)
		{
			selectedPersonalInfo.levelupCost.gameObject.SetActive(false);
			selectedPersonalInfo.upgradeButton.SetActive(false);
			selectedPersonalInfo.upgradingLabel.SetActive(true);
			upgradeStarted = Utils.UnixTimeStampToDateTime(selectedPersonal.myself.startTime, true);
			upgradeEnd = Utils.UnixTimeStampToDateTime(selectedPersonal.myself.endTime, true);
			// Setting timer here is what lets the positive-ticks check in Update start counting
			// down.
			timer = upgradeEnd - SmartFoxConnector.ServerTime;
		}
		else
		{
			selectedPersonalInfo.upgradingLabel.SetActive(false);
			selectedPersonalInfo.upgradeButton.SetActive(true);
			selectedPersonalInfo.levelupCost.gameObject.SetActive(true);
		}
	}
}

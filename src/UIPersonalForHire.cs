/*
 * Holds the labels and sprites for a staff member offered for hire. HireSpecialist shows the
 * no-money popup when the market value exceeds the club's money. Otherwise it opens a purchase
 * confirmation for that staff id, with a Russian or English prompt.
 */
using UnityEngine;

public class UIPersonalForHire : MonoBehaviour
{
	public Personal myself;

	public UILabel name;

	public UILabel salary;

	public UILabel level;

	public UILabel marketValue;

	public UILabel type;

	public UISprite portrait;

	public UISprite countryFlag;

	private void Start()
	{
	}

	private void Update()
	{
	}

	public void HireSpecialist()
	{
		// Money exactly equal to the market value is enough to hire.
		if (this.myself.marketValue > DataClub.instance.Money)
		{
			FootballManager.Instance.purchasePopup.SetNoMoney();
		}
		else
		{
			FootballManager.Instance.purchasePopup.Set(this.myself.staffId, FootballManager.ClubCurrent.ManagerNameFirst + " " + FootballManager.ClubCurrent.ManagerNameLast, ((Localization.language == "Russian") ? "Вы хотите нанять " : "Do you want to hire ") + this.myself.name + ((Localization.language == "Russian") ? " за " : " for ") + Utils.ToHumanReadableString(this.myself.marketValue, false), string.Empty, PurchaseType.personalSign, string.Empty);
		}
	}
}

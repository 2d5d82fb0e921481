/*
 * Finance page showing the current club's income, expenses and net totals for the season and for
 * today. It is redrawn each time the page is enabled, after the finance tutorial is opened if
 * there is one. Values are written in their plain string form with no formatting. Each net total
 * and its currency sprite are tinted by sign: green above zero, red below, gray at exactly zero.
 */
using UnityEngine;

// ReSharper disable once CheckNamespace

public class UIPageFinance : MonoBehaviour
{
	public UILabel incomeSeason;
	public UILabel incomeToday;
	public UILabel expanceSeason;
	public UILabel expanceToday;
	public UILabel totalSeason;
	public UILabel totalToday;
	public UISprite euroSeason;
	public UISprite euroToday;
	public static UIPageFinance instance;

	private void Awake()
	{
		instance = this;
	}

	private void OnEnable()
	{
		if (UIGame.instance.tutorial != null)
		{
			UIGame.instance.tutorial.OpenTutorial(false, UIAnimatedTutorial.TutorialType.Finance);
		}

		Repaint();
	}

	public void Repaint()
	{
		incomeSeason.text = string.Empty + FootballManager.ClubCurrent.finances.incomeSeason;
		expanceSeason.text = string.Empty + FootballManager.ClubCurrent.finances.expanceSeason;
		expanceToday.text = string.Empty + FootballManager.ClubCurrent.finances.expanceToday;
		totalSeason.text = string.Empty + FootballManager.ClubCurrent.finances.totalSeason;
		totalToday.text = string.Empty + FootballManager.ClubCurrent.finances.totalToday;
		incomeToday.text = string.Empty + FootballManager.ClubCurrent.finances.incomeToday;

		// For example, a season total of -250 takes the red branch. The label and the sprite
		// always change together, so their colours match.
		if (FootballManager.ClubCurrent.finances.totalSeason > 0)
		{
			totalSeason.color = Color.green;
			euroSeason.color = Color.green;
		}
		else if (FootballManager.ClubCurrent.finances.totalSeason < 0)
		{
			totalSeason.color = Color.red;
			euroSeason.color = Color.red;
		}
		else
		{
			totalSeason.color = Color.gray;
			euroSeason.color = Color.gray;
		}

		if (FootballManager.ClubCurrent.finances.totalToday > 0)
		{
			totalToday.color = Color.green;
			euroToday.color = Color.green;
		}
		else if (FootballManager.ClubCurrent.finances.totalToday < 0)
		{
			totalToday.color = Color.red;
			euroToday.color = Color.red;
		}
		else
		{
			totalToday.color = Color.gray;
			euroToday.color = Color.gray;
		}
	}
}

/*
 * Fills the club summary page from the current club: fans, manager, founding, league position and
 * points, logo and kits, stadium, and a strip of up to five recent results. OnEnable caches the
 * child UIBuilding once and then repaints, and club updates refresh that building. Repaint also
 * writes the computed results back into the club's form array before colouring the strip from it.
 */
using UnityEngine;
using System.Collections;

public class UIPageOfficePageClub : UIClubAndFootballerEventListenerForm
{
	public UITabManager TabManagerMain;

	public UILogo TextureClubLogo;

	public UISprite[] form;

	private UIBuilding Stadium;
	private readonly Color _colorFormBad = new Color(0.8f, 0, 0);
	private readonly Color _colorFormMid = new Color(1.0f, 0.95f, 0);
	private readonly Color _colorFormOk = new Color(0, 0.4f, 0);

	public UILabel LabelClubFans;
	
	public UITexture TextureManagerPhoto;
	public UILabel LabelManagerName;
	
	public UILabel LabelClubName;
	public UILabel LabelClubPlace;
	public UILabel LabelClubSeason;
	public UILabel LabelClubPosition;
	public UILabel LabelClubPoints;
	
	public UILogo TextureClubOpponentLogo;
	public UILabel LabelClubOpponentName;
	public UILabel LabelNextMatchDateTime;
	public UITShirt TextureFormHome;
	public UITShirt TextureFormAway;
	
	public UITexture TextureTrophy;

	public UILabel LabelStadiumName;
	public UILabel LabelStadiumPlace;
	public UILabel LabelStadiumCapacity;
	public UILabel LabelStadiumLevel;

	/// <summary>
	/// Opens the shop tab with its storage view. It returns quietly when tab 7 is missing, and
	/// openStorage is set before navigating so the shop already sees it.
	/// </summary>
	public void GoToShopPage()
	{
		if(UIGame.instance.tabManager.Pages.Length <= 7 || UIGame.instance.tabManager.Pages[7] == null)
			return;

		UIGame.instance.tabManager.Pages[7].GetComponent<UIShop>().openStorage = true;
		UIGame.instance.tabManager.GoToPage(7);
	}

	protected override void OnEnable ()
	{
		base.OnEnable ();
		// Looked up only once, on the first enable.
		if (Stadium == null)
		{
			Stadium = GetComponentInChildren<UIBuilding>();
		}
		Repaint();
	}

	public void Repaint()
	{
		// Nothing is repainted until a current club exists.
		if (FootballManager.ClubCurrent == null)
			return;
		
		LabelClubFans.text = FootballManager.ClubCurrent.FansCount.ToString("N0");
		
		LabelManagerName.text = FootballManager.ClubCurrent.ManagerNameFirst + " " + FootballManager.ClubCurrent.ManagerNameLast;
		
		LabelClubName.text = FootballManager.ClubCurrent.Name;
		LabelClubPlace.text = (Localization.language == "Russian" ? "Основан " : "Established in ") + FootballManager.ClubCurrent.FoundedDate.ToString("dd/MM/yyyy") + (Localization.language == "Russian" ? " в " : " at ") + FootballManager.ClubCurrent.City;
		LabelClubPosition.text = FootballManager.ClubCurrent.PositionInChamp.ToString("N0");
		LabelClubPoints.text = FootballManager.ClubCurrent.PointsInChamp.ToString("N0");
		
		TextureClubLogo.own = true;
		TextureClubLogo.Repaint();

		// TryGetValue writes the looked-up shirt straight into the kit's Data before the repaint.
		DataClub.instance.allMyShirts.TryGetValue(FootballManager.ClubCurrent.ShirtHomeId, out TextureFormHome.Data);
		TextureFormHome.Repaint();

		DataClub.instance.allMyShirts.TryGetValue(FootballManager.ClubCurrent.ShirtAwayId, out TextureFormAway.Data);
		TextureFormAway.Repaint();

		// Stadium labels are written only when the infrastructure has a name; otherwise they keep
		// their earlier text.
		if(DataClub.infrastructure.name != string.Empty){
			LabelStadiumName.text = DataClub.infrastructure.name;
			LabelStadiumLevel.text = "" + DataClub.infrastructure.stadiumLevel;
			LabelStadiumPlace.text = "" + FootballManager.ClubCurrent.City;
			LabelStadiumCapacity.text = "" + DataClub.infrastructure.seats;
		}

		DataClub club = FootballManager.ClubCurrent;
		int finishedCount = 0;
		var matches = new System.Collections.Generic.List<DataMatch>();
		
		for (int i = 0; i < club.matches.Count; i++)
		{
			DataMatch match;
			// Only matches found in DataMatch.All that have an end time are kept as finished.
			if (DataMatch.All.TryGetValue (club.matches [i], out match))
			{
				DataMatch.All.TryGetValue(club.matches[i], out match);
				if (match.DateTimeEnd != null)
				{
					matches.Add(match);
					finishedCount++;
				}
			}
		}
		

		// Bubble sort by end time, latest first. Each pass swaps neighbours that are out of order,
		// and one pass per element is enough to finish.
		for (int pass = 0; pass < matches.Count; pass++)
		{
			for (int i = 1; i < matches.Count; i++)
			{
				if (matches [i].DateTimeEnd > matches [i - 1].DateTimeEnd)
				{
					DataMatch tmpObj = matches[i];
					matches [i] = matches [i-1];
					matches [i-1] = tmpObj;
				}
			}
		}
		
		DataMatch[] lastMatches;
		// Keeps at most the five latest matches.
		if (matches.Count > 5)
			lastMatches = new DataMatch[5];
		else
			lastMatches = new DataMatch[matches.Count];
		
		// The same new array becomes the club's form and is filled below.
		var last = club.form = new int[lastMatches.Length];
		
		for (int i = 0; i < lastMatches.Length; i++) {
			// Copies in reverse, so the oldest kept match comes first and the latest comes last.
			// Sorted latest first as win, loss, draw, the form becomes 0, -1, 1, that is draw,
			// loss, win.
			lastMatches [lastMatches.Length-1 - i] = matches [i];
			Debug.Log(lastMatches [lastMatches.Length - 1 - i].ScoreOwn + ":" + lastMatches [lastMatches.Length -1 - i].ScoreEnemy );
			if (lastMatches [lastMatches.Length -1 - i].ScoreOwn > lastMatches [lastMatches.Length - 1 - i].ScoreEnemy) {
				last [lastMatches.Length-1 - i] = 1; 
			} else
			if (lastMatches [lastMatches.Length -1 - i].ScoreOwn == lastMatches [lastMatches.Length - 1 - i].ScoreEnemy) {
				last [lastMatches.Length-1 - i] = 0; 
			} else
			if (lastMatches [lastMatches.Length -1 - i].ScoreOwn < lastMatches [lastMatches.Length - 1 - i].ScoreEnemy) {
				last [lastMatches.Length-1 - i] = -1; 
			}
		}

		Debug.Log ("Gets the club");
		// The form sprites need at least as many entries as the form array. Losses show red, draws
		// yellow and wins green.
		for (int i = 0; i < FootballManager.ClubCurrent.form.Length; i++) {
			if (FootballManager.ClubCurrent.form [i] < 0) {
				form [i].color = Color.red;	
			} else if (FootballManager.ClubCurrent.form [i] == 0) {
				form [i].color = Color.yellow;	
			} else if	 (FootballManager.ClubCurrent.form [i] > 0) {
				form [i].color = Color.green;	
			}
		}
	}
	
	// ==================================================================================================================================
	
	public void GoToBank()
	{
		TabManagerMain.GoToPage (7);
	}
	
	public void GoToInfrastructure()
	{
		TabManagerMain.GoToPage (5);
	}

	public void GoToTrophies()
	{
		var queue = new System.Collections.Generic.Queue<int>();
		queue.Enqueue(1);
		queue.Enqueue(4);
		TabManagerMain.GoToPage(queue);
	}
	
	public void GoToCalendar()
	{
		var queue = new System.Collections.Generic.Queue<int>();
		queue.Enqueue(3);
		queue.Enqueue(2);
		TabManagerMain.GoToPage(queue);
	}

	// ==================================================================================================================================
	
	protected override void OnClubUpdate()
	{
		// After the base handling, only the stadium building is refreshed; the labels wait for the
		// next Repaint.
		base.OnClubUpdate();
		RefreshStadium();
	}
	
	private void RefreshStadium()
	{
		// Stadium stays null until the first OnEnable, so updates before then are ignored.
		if (Stadium == null)
			return;
		
		Stadium.RefreshBuildings();
	}
}

/*
 * Rebuilds the league table from FootballManager.leaderboard every time the component is enabled.
 * Old rows are destroyed, then one row per entry is instantiated under the grid and filled with
 * match statistics, and the player's own club row is tinted. instance is set in Awake so other
 * code can call Repaint.
 */
using System.Linq;
using UnityEngine;

public class UILeague : MonoBehaviour 
{
	public UIClubLeague clubPref;
	public UIGrid clubsGrid;
	public UILabel leagueLevel;
    [SerializeField] private GameObject RulesPopupWindow;
	public static UILeague instance;

	[SerializeField]
	Color MyClubColor = new Color(0.85f, 0.9f, 0.85f);
	
	void Awake()
	{
		instance = this;
	}

    public void OnEnable()
    {
        Debug.Log("ENABLE");
        Repaint();
    }
    public void Repaint()
	{
		UIClubLeague[] clubLeagues=clubsGrid.GetComponentsInChildren<UIClubLeague>();
		for(int i=0;i<clubLeagues.Length;i++)
		{
			Destroy(clubLeagues[i].gameObject);
		}

		leagueLevel.text=""+FootballManager.leagueLevel;

		for(int i=0;i<FootballManager.leaderboard.Count;i++)
		{
            var club = Instantiate(clubPref, clubsGrid.transform.position, clubsGrid.transform.rotation);
			club.myself=FootballManager.leaderboard.ElementAt(i).Value;
			club.mp.text=""+club.myself.mp;
			club.w.text=""+club.myself.w;
			club.d.text=""+club.myself.d;
			club.l.text=""+club.myself.l;
			club.gf.text=""+club.myself.gf;
			club.ga.text=""+club.myself.ga;
			club.pt.text=""+club.myself.pt;

			club.position.text=""+club.myself.position;
			
			// Goal difference is derived here and written back into the entry; for example, 12
			// scored and 15 conceded gives -3.
			club.myself.gd=club.myself.gf-club.myself.ga;
			club.gd.text=""+club.myself.gd;
			DataClub dc;
			  // A club missing from DataClub.All keeps the prefab's default name and flag.
			  if(DataClub.All.TryGetValue(club.myself.clubId, out dc))
			  {
				  
				  DataClub.All.TryGetValue(club.myself.clubId, out dc);													          	
				  club.clubName.text=dc.Name;
				  club.country.spriteName =  ((int)(dc.Country)).ToString(Utils.CultureInvariant);      
			  }
			
			club.transform.parent = clubsGrid.transform;
			club.transform.localScale=new Vector3(1,1,1);

			if (club.myself.clubId == DataClub.instance.Id)
			{
				club.bg.color = MyClubColor;
			}
		}
		
		// The grid lays out the new rows on its next update instead of immediately.
		clubsGrid.repositionNow = true;
	}

	void Start () 
	{
	}
	void Update () 
	{
	}

	public void ShowRules()
	{
		if (RulesPopupWindow)
		{
			RulesPopupWindow.gameObject.SetActive(true);
		}
	}
}

/*
 * Fills a club info panel from DataClub.All for a club id: logo, name, coach, country flags, age,
 * budget, squad value, last season place, recent form and a row of star icons. RepaintTeam reads
 * every value and then calls RepaintStars, which resizes the star grid by destroying or cloning
 * the Star prefab.
 */
using System.Linq;
using UnityEngine;

public class TeamInfo : MonoBehaviour
{
    [SerializeField]
    private UILogo ClubLogo;
    [SerializeField]
    private UILabel ClubName;
    [SerializeField]
    private UILabel CouchName;
    [SerializeField]
    private UILabel CouchCountryName;

    [SerializeField]
    private UILabel AverageAge;
    [SerializeField]
    private UILabel FoundDate;
    [SerializeField]
    private UILabel Budget;
    [SerializeField]
    private UILabel TeamCost;
    [SerializeField]
    private UILabel LastSeasonResult;

    [SerializeField]
    private UISprite ClubFlag;
    [SerializeField]
    private UISprite CouchFlag;

    [SerializeField]
    private UISprite Stars;
    [SerializeField]
    private UIGrid StarsGrid;
    [SerializeField]
    private GameObject Star;

    [SerializeField]
    private UIMatchResultLabel[] Results = new UIMatchResultLabel[5];

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void RepaintTeam(long clubId)
    {
        int id = (int)clubId;

        // An unknown id leaves every field showing the club drawn before.
        if (!DataClub.All.ContainsKey(id))
        {
            return;
        }

        ClubLogo._club = DataClub.All[id];
        ClubLogo.own = false;
        ClubLogo.Repaint();

        ClubName.text = DataClub.All[id].Name;
        if (DataClub.All[id].myPersonal != null)
        {
            // The first staff entry of type Coach supplies the name and country; without one, or
            // without any staff list, the manager's full name and the club country are used.
            if (DataClub.All[id].myPersonal.Any(p => p.type == PersonalPositions.Coach))
            {
                var coach = DataClub.All[id].myPersonal.Where(p => p.type == PersonalPositions.Coach).First();
                CouchName.text = coach.name;
                CouchCountryName.text = coach.country.ToString();
                // Flag sprites are named by the country enum's integer value.
                CouchFlag.spriteName = ((int)coach.country).ToString();
            }
            else
            {
                CouchName.text = DataClub.All[id].ManagerNameFull;
                CouchCountryName.text = DataClub.All[id].Country.ToString();
                CouchFlag.spriteName = ((int)DataClub.All[id].Country).ToString();
            }
        }
        else
        {
            CouchName.text = DataClub.All[id].ManagerNameFull;
            CouchCountryName.text = DataClub.All[id].Country.ToString();
            CouchFlag.spriteName = ((int)DataClub.All[id].Country).ToString();
        }

        // The age shown is FootballerAvgAge divided by the number of footballers.
        AverageAge.text = (DataClub.All[id].FootballerAvgAge / DataClub.All[id].Footballers.Count).ToString();
        FoundDate.text = DataClub.All[id].FoundedDate.ToString();
        Budget.text = Utils.ToHumanReadableString(DataClub.All[id].Money, false);
        TeamCost.text = Utils.ToHumanReadableString(DataClub.All[id].AllFootballersCost, false);
        LastSeasonResult.text = DataClub.All[id].LastSeasonPlace.ToString();

        ClubFlag.spriteName = ((int)DataClub.All[id].Country).ToString();

        // Shows up to five recent results: a form array of length 3 fills slots 0 to 2 and hides 3
        // and 4. Results needs at least five entries.
        for (int i = 0; i < 5; i++)
        {
            if (DataClub.All[id].form.Length > i)
            {
                Results[i].gameObject.SetActive(true);
                Results[i].SetValue(DataClub.All[id].form[i]);
            }
            else
            {
                Results[i].gameObject.SetActive(false);
            }
        }

        RepaintStars(DataClub.All[id].StarsAverage);
    }

    /// <summary>
    /// Makes the grid hold exactly stars children. With 5 children and 3 stars, children 4 and 3
    /// are destroyed; with 2 children and 4 stars, two clones are added. Clones are reparented with
    /// unit scale so the grid lays them out at prefab size.
    /// </summary>
    void RepaintStars(int stars)
    {
        int childCount = StarsGrid.transform.childCount;
        if (childCount > stars)
        {
            for (int i = childCount - 1; i >= stars; i--)
                GameObject.Destroy(StarsGrid.transform.GetChild(i).gameObject);
        }

        for (int i = childCount; i < stars; i++)
        {
            var createdStar = GameObject.Instantiate(Star).transform;
            createdStar.parent = StarsGrid.transform;
            createdStar.localScale = Vector3.one;
        }

        StarsGrid.Reposition();

        // Logs each club whose StarsAverage is not 4; it does not change the display.
        foreach(var klub in DataClub.All)
        {
            if(klub.Value.StarsAverage != 4)
            {
                Debug.Log(klub.Value.StarsAverage);
            }
        }
    }
}

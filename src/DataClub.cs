/*
 * Holds the client-side state of a football club, filled from SmartFox server objects, and sends
 * edits of it back to the server. ReadData merges whichever keys an incoming object carries into
 * the fields, refreshes any UI pages that are open, and stores the club in the static All
 * dictionary. The first club to run ReadData becomes the static instance, and
 * FootballManager.ClubCurrent is set to that instance at the end of every read. Static handlers
 * take server responses for update, schema, tactic and boost commands, find the club in All
 * (moving it to a new key when the server reports an old id), and raise ClubUpdated. Update,
 * SetScheme and SetTactic build the outgoing requests, and All, infrastructure and the autosub
 * table are static, so every club shares them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Sfs2X.Core;
using Sfs2X.Entities.Data;
using UnityEngine;

public class DataClub : DataItem
{
    /// <summary>
    /// Raised by the static response handlers with (new id, old id, success). The two ids differ
    /// only when HandleClubUpdate moves a club to a new key. Success is false when err is negative
    /// or, for updates, when no club was found under the old id.
    /// </summary>
    public static Action<int, int, bool> ClubUpdated;
    /// <summary>
    /// ReadData assigns this only while it is null, so the first club that reads data keeps it,
    /// even when other clubs read data later.
    /// </summary>
    public static DataClub instance;
    public string Name;
    public string City;
    public Countries Country;
    public string ManagerNameFirst;
    public string ManagerNameLast;
    public DateTime FoundedDate;
    public long Money;
    /// <summary>
    /// Server club id taken from "id". The infrastructure check in ReadData compares it with
    /// FootballManager.ClubCurrent, while the All registry is keyed by the inherited Id instead.
    /// </summary>
    public int clubId;
    public long Tokens;
    public int Seasons;
    public int FansCount;
    public int PositionInChamp;
    public int PointsInChamp;
    public int FootballerAvgAge;
    public long AllFootballersCost;
    public int LastSeasonPlace;

    public List<int> Trophies;

    //challenges
    public int BestPlayer;
    public int BestStriker;
    public int BestAssistant;

    /// <summary>
    /// Squad ids. ReadData replaces this list only when the "footballers" array has more than one
    /// element.
    /// </summary>
    public List<long> Footballers = new List<long>();
    public List<long> Mail = new List<long>();
    public List<long> FootballersWithoutTransferOnes = new List<long>();

    public Finanses finances = new Finanses();

    /// <summary>
    /// Registry of clubs by Id, shared by all instances. The parameterless constructor and ReadData
    /// add to it, and HandleClubUpdate moves entries to a new key.
    /// </summary>
    public static readonly Dictionary<int, DataClub> All = new Dictionary<int, DataClub>();
    public int ShirtHomeId;
    public int ShirtAwayId;
    public int LogoId;
    public int treatmentPack;
    public int moralePack;
    public int restPack;
    public int seasonDay;
    /// <summary>
    /// Backing field for lastMatch. It holds the object registered in DataMatch.All, not
    /// necessarily the object that was assigned.
    /// </summary>
    private DataMatch _lastMatch;
    /// <summary>
    /// Static, so one stadium and buildings record is shared by every club. ReadData fills it only
    /// for the club whose clubId matches FootballManager.ClubCurrent.
    /// </summary>
    public static Infrastructure infrastructure = new Infrastructure();

    //tactics

    public TacticScheme Scheme;
   
    public Mentalities Mentality;
    public PressingStyles PressingStyle;
    public TrackingStyles TrackingStyle;
    public FocusPassings FocusPassing;
    public PassingStyles PassingStyle;
    public MarkingStyles MarkingStyle;
    public bool ForceCounterAttack;
    public bool PlayOffsideTrap;
    public byte Understanding;
    public int[] form = new int[5];
    /// <summary>
    /// ReadData only appends to this list, so results from successive reads accumulate.
    /// </summary>
    public readonly List<MatchResult> MatchResults = new List<MatchResult>();
    public Clinic clinic;
    /// <summary>
    /// Match ids. ReadData appends every received match without clearing the list, so these also
    /// accumulate across reads.
    /// </summary>
    public List<int> matches = new List<int>();
    public List<int> buildingsLevels = new List<int>();
    public List<DataLastMatchesEstimation> Form;

    public List<int> Shirts = new List<int>();
    public List<int> Logos = new List<int>();
    public Logo logo = new Logo();
    public Shirt shirtHome = new Shirt();
    public Shirt shirtAway = new Shirt();

    /// <summary>
    /// Owned logos and shirts by id. After each read, ReadData looks up logo, shirtHome and
    /// shirtAway in these dictionaries.
    /// </summary>
    public Dictionary<int, Logo> allMyLogos = new Dictionary<int, Logo>();
    public Dictionary<int, Shirt> allMyShirts = new Dictionary<int, Shirt>();

    //staff
    public Dictionary<int, Personal> allPersonal = new Dictionary<int, Personal>();

    public Personal[] myPersonal;
    //available staff - can hire all,some or nothing
    public Personal[] availaiblePersonal;
    //end staff
    public long[] Captains;
    /// <summary>
    /// Set-piece roles. ReadData reads all four arrays together, and only when "captains" is
    /// present.
    /// </summary>
    public long[] CornerKickers;
    public long[] FreeKickers;
    public long[] PenaltyTakers;

    public Dictionary<int, TransferLot> allTransferLots = new Dictionary<int, TransferLot>();

    public Dictionary<int, LeaderboardClub> leaderboard = new Dictionary<int, LeaderboardClub>();
    public Dictionary<long, Sponsor> sponsors = new Dictionary<long, Sponsor>();
    public int[] myPersonalIds;
    /// <summary>
    /// Shared across all clubs, with one entry per PositionsForAutosubs value.
    /// InitAutosubsdictionary fills it with -1 the first time any club initializes.
    /// </summary>
    public static Dictionary<PositionsForAutosubs, long> AutosubFootballers = new Dictionary<PositionsForAutosubs, long>();

    public DataClub()
    {
        // When GenerateDummyItemId returns true, construction stops here: the autosub table is not
        // initialized and the club is not added to All.
        if (GenerateDummyItemId(All.Keys, 10))
        {
            return;
        }

        AdditionalInitialization();

        All.Update(Id, this);
    }

    public DataClub(ISFSObject data) : base(data)
    {
        // Runs after the base constructor has finished with data.
        AdditionalInitialization();
    }

    public string ManagerNameFull
    {
        // C# concatenation treats a null part as empty, so a first name "Ann" with a null last
        // name yields "Ann ".
        get { return ManagerNameFirst + " " + ManagerNameLast; }
    }

    public DataMatch lastMatch
    {
        get { return _lastMatch; }
        set
        {
            // A value whose Id is not in DataMatch.All is ignored and the previous match stays.
            // Otherwise the object registered in DataMatch.All is stored.
            if (DataMatch.All.ContainsKey(value.Id))
                _lastMatch = DataMatch.All[value.Id];
        }
    }

    public int StarsAverage
    {
        // Integer mean of the squad's stars: 3, 4 and 4 give 11 / 3 = 3. An empty squad makes the
        // division throw DivideByZeroException.
        get
        {
            int stars = 0;
            foreach (long i in Footballers)
            {
                stars += DataFootballer.All[i].Stars;
            }
            return stars / Footballers.Count;
        }
    }

    /// <summary>
    /// Raised at the very end of ReadData, after the club has been stored in All.
    /// </summary>
    public event Action OnDataUpdate;

    void CallEvent(Action evt)
    {
        // Invokes the delegate only when something is subscribed; a null event does nothing.
        if (evt != null)
        {
            evt();
        }
    }

    public override void ReadData(ISFSObject data)
    {
        // Each section below is read only when its key is present, so a partial update leaves all
        // other fields as they were. Several sections also repaint UI pages that are currently
        // open.
        base.ReadData(data);
        if (instance == null)
        {
            instance = this;
        }

        // Updates may wrap the club in a "club" object. base.ReadData has already received the
        // outer object, and every key below is read from the inner one.
        if (data.ContainsKey("club"))
        {
            data = data.GetSFSObject("club");
        }

        if (data.ContainsKey("id"))
        {
            clubId = data.GetInt("id");
        }

        if (data.ContainsKey("name"))
        {
            Name = data.GetUtfString("name");
        }

        if (data.ContainsKey("city"))
        {
            City = data.GetUtfString("city");
        }

        if (data.ContainsKey("country"))
        {
            Country = data.GetEnum<Countries>("country");
        }

        if (data.ContainsKey("managernamefirst"))
        {
            ManagerNameFirst = data.GetUtfString("managernamefirst");
        }

        if (data.ContainsKey("managernamelast"))
        {
            ManagerNameLast = data.GetUtfString("managernamelast");
        }

        if (data.ContainsKey("founded"))
        {
            FoundedDate = data.GetDateTime("founded");
        }

        if (data.ContainsKey("moneys"))
        {
            Money = data.GetLong("moneys");
        }

        if (data.ContainsKey("tokens"))
        {
            Tokens = data.GetLong("tokens");
            // Tokens go straight into the top bar label. Money is shown later, through
            // RefreshMoney, which runs near the end of every read.
            if (UITopBar.instance)
                UITopBar.instance.LabelClubCoins.text = Tokens.ToString();
        }

        if (data.ContainsKey("seasons"))
        {
            ReadSeasons(data.GetSFSArray("seasons"));
        }

        if (data.ContainsKey("fans"))
        {
            FansCount = data.GetInt("fans");
        }

        if (data.ContainsKey("position"))
        {
            PositionInChamp = data.GetInt("position");
        }

        if (data.ContainsKey("points"))
        {
            PointsInChamp = data.GetInt("points");
        }

        if (data.ContainsKey("lastseasonplace"))
        {
            LastSeasonPlace = data.GetInt("lastseasonplace");
        }

        int[] results = data.GetIntArray("results");

        // A null array adds nothing. Otherwise each int is cast to MatchResult and appended after
        // any earlier results.
        if (results != null)
        {
            foreach (int result in results)
            {
                MatchResults.Add((MatchResult) result);
            }
        }


        if (data.ContainsKey("clinic"))
        {
        }
        if (data.ContainsKey("seasonDay"))
        {
            seasonDay = data.GetInt("seasonDay");
        }
        if (data.ContainsKey("finances"))
        {
            finances = Finanses.FromSFSObject(data.GetSFSObject("finances"));
        }

        if (data.ContainsKey("staff"))
        {
            ISFSArray personalStaff = data.GetSFSArray("staff");
            for (int i = 0; i < personalStaff.Count; i++)
            {
                // Each staff entry is rebuilt from scratch. Start and end times are read only for
                // members being upgraded; for all others they keep their default of 0.
                ISFSObject sf = personalStaff.GetSFSObject(i);
                Personal personal = new Personal();
                personal.staffId = sf.GetLong("staffid");
                personal.country = sf.GetEnum<Countries>("country");
                personal.level = sf.GetInt("level");
                // Server staff type codes 0 to 7 map to these positions; any other code leaves
                // personal.type at its default.
                switch (sf.GetByte("stafftype"))
                {
                    case 0:
                        personal.type = PersonalPositions.AssistantManager;
                        break;
                    case 1:
                        personal.type = PersonalPositions.GoalkeeperCoach;
                        break;
                    case 2:
                        personal.type = PersonalPositions.Coach;
                        break;
                    case 3:
                        personal.type = PersonalPositions.PhysicalTrainingCoach;
                        break;
                    case 4:
                        personal.type = PersonalPositions.StadiumManager;
                        break;
                    case 5:
                        personal.type = PersonalPositions.FinanceManager;
                        break;
                    case 6:
                        personal.type = PersonalPositions.Scout;
                        break;
                    case 7:
                        personal.type = PersonalPositions.Doctor;
                        break;
                }
                personal.salary = sf.GetLong("salary");
                personal.name = sf.GetUtfString("firstname") + " " + sf.GetUtfString("lastname");
                personal.levelUpCost = sf.GetDouble("levelupcost");
                personal.marketValue = sf.GetLong("marketvalue");
                personal.isHired = sf.GetBool("ishired");
                personal.upgrading = sf.GetBool("upgrading");
                if (personal.upgrading)
                {
                    personal.startTime = sf.GetLong("starttime");
                    personal.endTime = sf.GetLong("endtime");
                }
                Personal existingPersonal;
                // A known staff id is overwritten with the new object and an unknown one is added.
                // Either way the long staffId is cast to int for the key.
                if (allPersonal.TryGetValue((int)personal.staffId, out existingPersonal))
                {
                    allPersonal[(int)personal.staffId] = personal;
                }
                else
                {
                    allPersonal.Add((int)personal.staffId, personal);
                }
            }
            // The office page is refreshed once, after the whole staff list has been read.
            if (UIPageOffice.instance != null)
            {
                UIPageOffice.instance.RefreshPersonal();
            }
        }



        if (data.ContainsKey("footballers"))
        {
            // An empty "footballers" array keeps the previous squad and totals unchanged, and so
            // does a one-element array (a single changed footballer, below).
            if (data.GetSFSArray("footballers").Count > 1)
            {

                Footballers = data.GetArrayOfIndexedFootballers<DataFootballer>("footballers");
                FootballersWithoutTransferOnes = Footballers.Where(i => DataFootballer.All[i].TransferStatus == TransferStatuses.Available).ToList();
                FootballersWithoutTransferOnes = Footballers;

                // The totals are reset before summing, so a repeated read does not add onto the
                // previous squad's figures.
                FootballerAvgAge = 0;
                AllFootballersCost = 0;

                if (Footballers != null)
                {
                    int totalFirstTeamfootballers = 0;
                    foreach (int id in Footballers)
                    {
                        DataFootballer footballer;
                        // Ids missing from DataFootballer.All are skipped and add nothing to the
                        // totals or the starter count.
                        if (DataFootballer.All.TryGetValue(id, out footballer))
                        {
                            FootballerAvgAge += footballer.Age;
                            AllFootballersCost += footballer.Cost;
                            // Counts outfield starters: everyone except reserves, substitutes and
                            // the goalkeeper. Anything other than 10 is only logged.
                            if (footballer.PositionCurrent != FootballerPositions.Res && footballer.PositionCurrent != FootballerPositions.Sub
                                && footballer.PositionCurrent != FootballerPositions.Gk)
                            {
                                totalFirstTeamfootballers++;
                            }
                        }
                    }
                    if (totalFirstTeamfootballers != 10)
                    {
                        Debug.LogError("Footballer field count = " + totalFirstTeamfootballers);
                    }
                }
                else
                {
                    Debug.LogWarning("No footballers");
                }

                // The training page repaints only after a full squad update, not after a
                // single-footballer change.
                if (UIPageTraining.instance != null)
                {
                    UIPageTraining.instance.Repaint();
                }
            }

            // A one-element array is treated as a single changed footballer; the squad above is
            // left as it was.
            if (data.GetSFSArray("footballers").Count == 1)
            {
                List<long> changedFootballer = data.GetArrayOfIndexedFootballers<DataFootballer>("footballers");

                if (UIPageTeamPageFootballer.instance != null)
                {
                    // The footballer view repaints whenever the team footballer page is open. The
                    // whole page repaints, and the selected footballer's Data is swapped for the
                    // registered object, only when the changed id is the selected footballer's.
                    UIPageTeamPageFootballer.instance.FootballerView.Repaint();
                    if (changedFootballer[0] == FootballManager.selectedFootballer.Data.Id)
                    {
                        if (DataFootballer.All.ContainsKey(changedFootballer[0]))
                        {
                            FootballManager.selectedFootballer.Data = DataFootballer.All[changedFootballer[0]];
                        }
                        UIPageTeamPageFootballer.instance.Repaint();
                    }
                }
            }
        }

        // When GetSFSObject returns null, every tactic field stays unchanged. When the object is
        // present, all nine settings are overwritten together.
        ISFSObject tactic = data.GetSFSObject("tactic");

        if (tactic != null)
        {
            Scheme = tactic.GetEnum<TacticScheme>("schema");
            Mentality = tactic.GetEnum<Mentalities>("mentality");
            PressingStyle = tactic.GetEnum<PressingStyles>("pressing");
            TrackingStyle = tactic.GetEnum<TrackingStyles>("tracking");
            FocusPassing = tactic.GetEnum<FocusPassings>("focuspassing");
            PassingStyle = tactic.GetEnum<PassingStyles>("passingstyle");
            MarkingStyle = tactic.GetEnum<MarkingStyles>("marking");
            PlayOffsideTrap = tactic.GetBool("playtrap");
            ForceCounterAttack = tactic.GetBool("forceatack");
        }

        if (data.ContainsKey("teamwork"))
        {
            Understanding = data.GetByte("teamwork");
        }

        if (data.ContainsKey("matches"))
        {
            Debug.LogError("Matches1: " + data.GetSFSArray("matches").GetDump());
            ISFSArray matches = data.GetSFSArray("matches");
            // lastMatchEndTime is never changed inside the loop, so it stays at default(DateTime)
            // and the start-time test passes for any later start. The last match in array order
            // that has an end time and is in DataMatch.All therefore becomes lastMatch.
            DateTime lastMatchEndTime = new DateTime();
            for (int i = 0; i < matches.Count; i++)
            {
                DataMatch match = new DataMatch(matches.GetSFSObject(i));
                this.matches.Add(match.Id);
                // A match more than 90 seconds past its start gets an end time of start plus 90 s.
                // For example, a start of 12:00:00 and a server time of 12:02:00 give 120 s, so
                // the end becomes 12:01:30.
                var secondsSinceStart = (SmartFoxConnector.ServerTime - match.DateTimeStart).TotalSeconds;
                if (secondsSinceStart > 90)
                {
                    match.DateTimeEnd = match.DateTimeStart;
                    match.DateTimeEnd = match.DateTimeEnd.Value.AddSeconds(90);
                }
                if (match.DateTimeEnd != null && match.DateTimeStart > lastMatchEndTime && DataMatch.All.ContainsKey(match.Id))
                {
                    lastMatch = DataMatch.All[match.Id];
                }
            }
        }

        if (data.ContainsKey("messages"))
        {
            // The received ids replace the previous mail list entirely rather than merging with
            // it.
            Mail = data.GetArrayOfIndexedObjectsLongId<DataMail>("messages");
        }

        if (data.ContainsKey("leaderboard"))
        {
            // Rows are stored under their club id. The dictionary is not cleared first, so clubs
            // absent from this array keep their earlier rows.
            ISFSArray leaderboardList = data.GetSFSArray("leaderboard");
            for (int i = 0; i < leaderboardList.Count; i++)
            {
                ISFSObject sf = leaderboardList.GetSFSObject(i);
                LeaderboardClub leaderboardClub = new LeaderboardClub();
                leaderboardClub.clubId = sf.GetInt("club_id");
                leaderboardClub.position = sf.GetInt("position");
                leaderboardClub.mp = sf.GetInt("played");
                leaderboardClub.w = sf.GetInt("wins");
                leaderboardClub.d = sf.GetInt("draws");
                leaderboardClub.l = sf.GetInt("looses");
                leaderboardClub.gf = sf.GetInt("goalsfor");
                leaderboardClub.ga = sf.GetInt("goalsagainst");
                leaderboardClub.pt = sf.GetInt("points");
                leaderboard.Update(leaderboardClub.clubId, leaderboardClub);
            }
        }

        if (data.ContainsKey("shirts"))
        {
            ISFSArray shirts = data.GetSFSArray("shirts");
            // The home and away ids come from "shirthome" and "shirtguest". They are resolved
            // against the shirt dictionary only after every shirt in the array has been stored.
            ShirtHomeId = data.GetInt("shirthome");
            ShirtAwayId = data.GetInt("shirtguest");
            Debug.Log("shirts count: " + shirts.Count);
            for (int i = 0; i < shirts.Count; i++)
            {
                ISFSObject sf = shirts.GetSFSObject(i);
                Shirt shirt = new Shirt();
                shirt.id = sf.GetInt("id");
                // Premium shirts carry only a premium id. Plain shirts carry a pattern byte and
                // two colours parsed from strings.
                if (sf.GetBool("isPremium"))
                {
                    shirt.isPremium = true;
                    shirt.premiumId = sf.GetInt("premiumid");
                }
                else
                {
                    shirt.isPremium = false;
                    shirt.pattern = sf.GetByte("pattern");
                    shirt.color1 = NGUIText.ParseColor(sf.GetUtfString("color1"), 0);
                    shirt.color2 = NGUIText.ParseColor(sf.GetUtfString("color2"), 0);
                }
                allMyShirts.Update(shirt.id, shirt);
            }
            // TryGetValue sets the out field to null when the id is not among the stored shirts,
            // so an unknown home or away id clears shirtHome or shirtAway.
            allMyShirts.TryGetValue(ShirtAwayId, out shirtAway);
            allMyShirts.TryGetValue(ShirtHomeId, out shirtHome);
        }
        if (data.ContainsKey("treatmentpack"))
        {
            treatmentPack = data.GetInt("treatmentpack");
        }
        if (data.ContainsKey("restpack"))
        {
            restPack = data.GetInt("restpack");
        }
        if (data.ContainsKey("moralepack"))
        {
            moralePack = data.GetInt("moralepack");
        }

        if (data.ContainsKey("lots"))
        {
        }

        if (data.ContainsKey("sponsorship"))
        {
            var sponsorArray = data.GetSFSArray("sponsorship");
            // The parsed sponsors go into the existing sponsors dictionary, and the sponsors page
            // repaints if it is open.
            Sponsor.FromSFSArray(sponsorArray, sponsors);
            if (UIPageSponsors.instance != null)
            {
                UIPageSponsors.instance.Repaint();
            }
        }

        // This check runs before ClubCurrent is reassigned at the end of ReadData, so it compares
        // against the club that was current before this read. Because infrastructure is static,
        // only that club's data is written to it.
        if (FootballManager.ClubCurrent != null && FootballManager.ClubCurrent.clubId == clubId)
        {
            ISFSObject infrastructureData = data.GetSFSObject("infrastructure");
            if (infrastructureData != null)
            {
                infrastructure.seats = infrastructureData.GetInt("seats");
                infrastructure.name = infrastructureData.GetUtfString("name");
                infrastructure.hospitalLevel = infrastructureData.GetInt("hospitallevel");
                infrastructure.parkingLevel = infrastructureData.GetInt("parkinglevel");
                infrastructure.foodLevel = infrastructureData.GetInt("foodlevel");
                infrastructure.schoolLevel = infrastructureData.GetInt("schoollevel");
                infrastructure.stadiumLevel = infrastructureData.GetInt("stadiumlevel");
                infrastructure.shopLevel = infrastructureData.GetInt("shoplevel");
                infrastructure.trainingRoomLevel = infrastructureData.GetInt("traininglevel");
                bool isBuildingNow = infrastructureData.GetBool("isbuildingnow");
                // The alert fires when a running build is reported finished. buildingType still
                // holds the value from the last read where building was true, because the building
                // fields are read only while building.
                if (isBuildingNow == false && infrastructure.isBuildingNow == true)
                {
                    FootballManager.ShowAlert().AlertBuildingDone(infrastructure.buildingType);
                }
                infrastructure.isBuildingNow = isBuildingNow;
                if (infrastructure.isBuildingNow)
                {
                    infrastructure.buildingType = infrastructureData.GetByte("building");
                    infrastructure.buildingStarted = infrastructureData.GetLong("buildingstarted");
                    infrastructure.buildingEnd = infrastructureData.GetLong("buildingend");
                }
                if (UIPageBuild.instance != null)
                {
                    UIPageBuild.instance.RefreshAllBuildings();
                }
            }
            else
            {
                Debug.Log("No infra here");
            }
        }

        if (data.ContainsKey("captains"))
        {
            // All four set-piece lists are read whenever "captains" is present. The penalty key is
            // read as "penaltytackers".
            Captains = data.GetLongArray("captains");
            CornerKickers = data.GetLongArray("cornerkickers");
            FreeKickers = data.GetLongArray("freekickers");
            PenaltyTakers = data.GetLongArray("penaltytackers");
        }

        if (UITopBar.instance != null)
        {
            // Runs on every read, whether or not "moneys" was present.
            UITopBar.instance.RefreshMoney();
        }

        if (data.ContainsKey("best_player"))
        {
            // The three challenge values are read together, and only when "best_player" is
            // present.
            BestPlayer = data.GetInt("best_player");
            BestStriker = data.GetInt("best_striker");
            BestAssistant = data.GetInt("best_assist");
        }
        if (data.ContainsKey("logo"))
        {
            LogoId = data.GetInt("logo");
        }
        // Logos are parsed only once LogoId is non-zero, whether it came from this read or an
        // earlier one. TryGetValue leaves logo null when that id is not among the parsed logos.
        if (data.ContainsKey("logos") && LogoId != 0)
        {

            Logo.FromISFSArray(data.GetSFSArray("logos"), ref allMyLogos);
            allMyLogos.TryGetValue(LogoId, out logo);
        }

        // Tests the static instance, not this club, so any club's read calls OnLogoCreated(true)
        // while the first club has a logo.
        if (DataClub.instance.LogoId != 0)
        {
            FootballManager.Instance.WndRegister.OnLogoCreated(true);
        }

        // ClubCurrent becomes instance, the first club that read data, which is not necessarily
        // the club being read now.
        FootballManager.ClubCurrent = instance;
        if (UITopBar.instance != null)
        {
            UITopBar.instance.Repaint();
        }

        // Stores this club in All under the inherited Id before the OnDataUpdate listeners run.
        All.Update(Id, this);
        CallEvent(OnDataUpdate);
    }

    void ReadSeasons(ISFSArray dataSeasons)
    {
        for (int i = 0; i < dataSeasons.Count; i++)
        {
            ISFSObject data = dataSeasons.GetSFSObject(i);
        }
    }

    public class Season
    {
        public int number;
        public int position;

        Season(int _number, int _position)
        {

        }

    }

    public override void BuildData(ISFSObject data)
    {
        // Writes the editable profile fields (name, city, country and the manager's names) after
        // the base fields.
        base.BuildData(data);
        data.PutUtfString("name", Name);
        data.PutUtfString("city", City);
        data.PutEnum("country", Country);
        data.PutUtfString("managernamefirst", ManagerNameFirst);
        data.PutUtfString("managernamelast", ManagerNameLast);
        Debug.LogWarning("country " + Country + " " + Id + " " + data.GetByte("country"));
        Debug.LogWarning(Name + " " + City + " " + ManagerNameFirst + " " + ManagerNameLast);
    }

    public void Update()
    {
        // Builds the payload through BuildData and sends it as "club.update".
        ISFSObject objOut = new SFSObject();
        BuildData(objOut);
        Debug.Log("SFS Message dump: SEND club.update: " + objOut.GetDump());
        SmartFoxConnector.Send("club.update", objOut);
    }

    public void SetScheme(Dictionary<DataFootballer, FootballerPositions> footballersOnField, Dictionary<DataFootballer, FootballerPositions> footballersSubstitution)
    {
        // Sends the line-up as two parallel arrays of ids and position bytes: starters first, then
        // substitutes, each in dictionary order. For example, 11 starters and 7 substitutes give
        // 18 entries, with the starters at indices 0 to 10. A starter count other than 11 is only
        // logged, and the request is still sent. Each footballer's PositionCurrent is also set
        // locally before the request goes out.
        if (footballersOnField.Count != 11)
        {
            Debug.LogError("We send wrong scheme to server: footballers count is " + footballersOnField.Count);
        }
        ISFSObject data = new SFSObject();
        data.PutInt("id", Id);
        data.PutByte("schema", (byte)Scheme);

        var footballersCount = footballersOnField.Count + footballersSubstitution.Count;
        long[] footballers = new long[footballersCount];
        byte[] positions = new byte[footballersCount];
        var count = 0;
        foreach (var footballerPose in footballersOnField)
        {
            footballerPose.Key.PositionCurrent = footballerPose.Value;
            footballers[count] = footballerPose.Key.Id;
            positions[count] = (byte)footballerPose.Value;
            count++;
        }
        foreach (var footballerPose in footballersSubstitution)
        {
            footballerPose.Key.PositionCurrent = footballerPose.Value;
            footballers[count] = footballerPose.Key.Id;
            positions[count] = (byte)footballerPose.Value;
            count++;
        }

        data.PutLongArray("footballers", footballers);
        data.PutByteArray("positions", new Sfs2X.Util.ByteArray(positions));

        SmartFoxConnector.Send("club.schema", data);
    }

    public void SetTactic()
    {
        // Sends the current scheme and all nine tactic settings as "club.tactic", using the same
        // keys that ReadData reads from a "tactic" object, plus the club id.
        ISFSObject data = new SFSObject();
        data.PutInt("id", Id);
        data.PutEnum("schema", Scheme);
        data.PutEnum("mentality", Mentality);
        data.PutEnum("pressing", PressingStyle);
        data.PutEnum("tracking", TrackingStyle);
        data.PutEnum("focuspassing", FocusPassing);
        data.PutEnum("passingstyle", PassingStyle);
        data.PutEnum("marking", MarkingStyle);
        data.PutBool("playtrap", PlayOffsideTrap);
        data.PutBool("forceatack", ForceCounterAttack);
        SmartFoxConnector.Send("club.tactic", data);
        Debug.Log("_____ send tactic _________");
    }

    public override string ToString()
    {
        return $"id:{Id} name:{Name} country:{Country} city:{City} money:{Money}";
    }

    public static void HandleServerExtensionResponce(string cmd, int err, ISFSObject data)
    {
        Debug.Log("____ club updated _____");
        // Responses flagged "temp" are ignored entirely. "boost" is handled the same way as an
        // update, and any other command is dropped.
        bool temp = false;
        if (data.ContainsKey("temp"))
        {
            temp = data.GetBool("temp");
        }
        if (temp)
        {

        }
        else
        {
            switch (cmd)
            {
                case "update":
                    HandleClubUpdate(data, err);
                    break;
                case "schema":
                    HandleScheme(data, err);
                    break;
                case "tactic":
                    HandleTactic(data, err);
                    break;
                case "boost":
                    HandleClubUpdate(data, err);
                    break;
            }
        }
    }

    public static void HandleClubUpdate(ISFSObject data, int err)
    {
        Debug.Log("SFS Message dump: RECEIVED club.update: " + data.GetDump());

        int id = data.GetInt("id");
        int oldId = id;
        bool oldIdExist = false;
        bool success = (err >= 0);

        // With "id_old", the club is looked up under the old id and moved to the new one. For
        // example, "id_old" 10 and "id" 55 remove All[10] and store the club under 55 before
        // ReadData runs. Without "id_old", a wrapped "club" object supplies the id.
        if (data.ContainsKey("id_old"))
        {
            oldId = data.GetInt("id_old");
            oldIdExist = true;
            Debug.LogWarning("OLD ID " + oldId);
        }
        else if (data.ContainsKey("club"))
        {
            ISFSObject clubData = data.GetSFSObject("club");
            id = clubData.GetInt("id");
            oldId = id;
        }

        DataClub club;
        if (All.TryGetValue(oldId, out club))
        {
            if (oldIdExist)
            {
                All.Remove(oldId);
                All.Update(id, club);
            }

            club.ReadData(data);
            Debug.LogWarning(club.ToString());
        }
        else
        {
            Debug.LogWarning("no any club with id " + id);
            success = false;
        }

        // Listeners are notified even when the update failed, with success set to false.
        if (ClubUpdated != null)
        {
            ClubUpdated(id, oldId, success);
        }

        Debug.Log("____ club updated _____");
    }

    public static void HandleScheme(ISFSObject data, int err)
    {
        // Only a successful response for a known club changes anything: Understanding is taken
        // from "teamwork", and ClubUpdated fires with the same id for both arguments. Unlike
        // HandleClubUpdate, failures raise no event.
        bool success = (err >= 0);
        int id = data.GetInt("id");
        if (!success)
        {
            return;
        }
        DataClub club;
        if (!All.TryGetValue(id, out club))
        {
            return;
        }

        club.Understanding = data.GetByte("teamwork");

        if (ClubUpdated != null)
        {
            ClubUpdated(id, id, success);
        }
    }

    public static void HandleTactic(ISFSObject data, int err)
    {
        // Changes no club state. On success for a known club, it only raises ClubUpdated.
        bool success = (err >= 0);
        int id = data.GetInt("id");
        if (!success)
        {
            return;
        }
        DataClub club;
        if (!All.TryGetValue(id, out club))
        {
            return;
        }
        if (ClubUpdated != null)
        {
            ClubUpdated(id, id, success);
        }
    }

    private void AdditionalInitialization()
    {
        InitAutosubsdictionary();
    }

    void InitAutosubsdictionary()
    {
        // The table is static, so this check stops a second club from calling Add on keys that
        // already exist, which would throw ArgumentException. Every PositionsForAutosubs value
        // starts mapped to -1.
        if (AutosubFootballers.Count > 0)
        {
            return;
        }

        IEnumerable<PositionsForAutosubs> values = (PositionsForAutosubs[])Enum.GetValues(typeof(PositionsForAutosubs));
        foreach (var value in values)
        {
            AutosubFootballers.Add(value, -1);
        }
    }
}

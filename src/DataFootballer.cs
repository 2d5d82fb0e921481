/*
 * Holds footballer data decoded from SmartFox ISFSObject messages, values derived from it, and the
 * requests sent back to the server. ReadData fills the fields and carries some values over from
 * the instance already kept in the static All map under the same Id. It then passes this instance
 * to All.Update and raises OnUpdate. The static comparers order footballers by pitch line for
 * sorting lists. AvailableRolesForRole is built once by InitRoleDictionary during static
 * initialisation. FootballerStatistics separately holds four sets of per-competition counters.
 */
using Sfs2X.Entities.Data;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class FootballerStatistics
{
    public class Stats
    {
        public int MatchesPlayed;

        public int ManOfTheMatch;

        public int Goals;

        public int Assistances;

        public int YellowCards;

        public int RedCards;

        public Stats()
        {
        }

        /// <summary>
        /// Reads all six counters as ints from one nested stats object.
        /// </summary>
        public Stats(ISFSObject data)
        {
            MatchesPlayed = data.GetInt("matchesplayed");
            ManOfTheMatch = data.GetInt("manofthematch");
            Goals = data.GetInt("goals");
            Assistances = data.GetInt("assistances");
            YellowCards = data.GetInt("yellowcards");
            RedCards = data.GetInt("redcards");
        }
    }

    public Stats SeasonChampionshipStats;

    public Stats SeasonChampionLeagueStats;

    public Stats SeasonCupStats;

    public Stats AllStats;
}

public class DataFootballer {
    public string NameFirst;
    public string NameLast;
    public int Age;
    public int Height;
    public float Weight;
    public int Level;
    public Countries Country;
    public InjureTypes Injure;
    public DateTime InjuredTime;
    public DateTime InjureEnds;
    public long Id;
    public int ClubId;
    public long Cost;
    public long Salary;
    public int Number;
    public int score;
    public CardState Card;
    public float Attack;
    public float Defence;
    public float Psycho;
    public FootballerPositions PositionCurrent;
    public FootballerPositions PrevPosition;
    public FootballerPositions LearningPosition;
    public FootballerPositions[] Positions;
    public FootballerPositions[] PositionsToLearn;
    public int PositionProgress;
    public int PositionCost;
    public SpecialAbility Ability;
    public int AbilityProgress;
    public int AbilityCost;
    public TransferStatuses TransferStatus;
    public DateTime ContractStarted;
    public DateTime ContractEndTime;
    public int condition;
    public float conditionFloat;
    public int health;
    public int Morale;
    public float LastTrainingPoints;

    public int Matches;
    public int Passes;
    public int Goals;

    public int RedCards;
    public int YellowCards;

    public int SkillProgress;
    public int Gain;
    public int SkillPoints;

    public string QualitySprite;
    public FootballerGroups[] Groups;

    public int TrainingPoints;
    public string Status;

    public float ScoresForLastTraining;
    public HitLegs HitLeg = HitLegs.Right;

    /// <summary>
    /// Shared cache of footballers keyed by Id. ReadData reads the previous entry from here and
    /// then registers the new instance.
    /// </summary>
    public static Dictionary<long, DataFootballer> All = new Dictionary<long, DataFootballer>();

    /// <summary>
    /// Raised at the end of each ReadData call, after the instance has been registered in All.
    /// </summary>
    public event Action OnUpdate;

    /// <summary>
    /// Set only by ReadData, as first and last name joined by a space.
    /// </summary>
    public string NameFull {
        get;
        private set;
    }

	public DataFootballer()
	{
        AdditionalInit();
    }

	/// <summary>
	/// AdditionalInit runs before ReadData, so anything it sets can be overwritten by the server
	/// data.
	/// </summary>
	public DataFootballer(ISFSObject data)
	{
        AdditionalInit();
        ReadData(data);
    }
    /// <summary>
    /// Builds the championship, champion league, cup and all-time stats, each from its own nested
    /// object in data.
    /// </summary>
    protected FootballerStatistics ReadFootballerStatistics(ISFSObject data)
    {
        FootballerStatistics stats = new FootballerStatistics();

        stats.SeasonChampionshipStats = new FootballerStatistics.Stats(data.GetSFSObject("statseasonchampionship"));
        stats.SeasonChampionLeagueStats = new FootballerStatistics.Stats(data.GetSFSObject("statseasonchampionleague"));
        stats.SeasonCupStats = new FootballerStatistics.Stats(data.GetSFSObject("statseasoncup"));
        stats.AllStats = new FootballerStatistics.Stats(data.GetSFSObject("statall"));

        return stats;
    }

    public void ReadData(ISFSObject data)
    {
        // Logs when subscribers are already attached on entry, which is the case when an existing
        // instance is refreshed.
        if (OnUpdate != null)
        {
            Debug.Log("Event is not null!!!");
        }

        Id = data.GetLong("id");
        ClubId = data.GetInt("club_id");

        NameFirst = data.GetUtfString("namefirst");
        NameLast = data.GetUtfString("namelast");
        NameFull = string.Format("{0} {1}", NameFirst, NameLast);

        Age = data.GetInt("age");
        Height = data.GetInt("height");
        Weight = data.GetFloat("weight");
        Number = data.GetInt("num");

        HitLeg = data.GetEnum<HitLegs>("hitleg");

        Injure = data.GetEnum<InjureTypes>("injure");
        // Injury dates are read only for an injured player. Otherwise they keep their previous or
        // default values.
        if (Injure != InjureTypes.None)
        {
            InjuredTime = data.GetDateTime("injurestarts");
            InjureEnds = data.GetDateTime("injureends");
        }

        if (data.ContainsKey("form"))
        {
            // condition keeps the form value truncated toward zero, for example 87.9 becomes 87,
            // while conditionFloat keeps it exact.
            condition = (int)data.GetFloat("form");
            conditionFloat = data.GetFloat("form");
        }

        if (data.ContainsKey("yellowcard") && data.GetBool("yellowcard"))
        {
            Card = CardState.Yellow;
        }
        // Red is checked after yellow, so when both flags are true the card ends up Red. If
        // neither key is present or true, Card keeps its previous value.
        if (data.ContainsKey("redcard") && data.GetBool("redcard"))
        {
            Card = CardState.Red;
        }

        Country = data.GetEnum<Countries>("country");

        // When the atack key is present it is used directly, and a drop below the cached
        // instance's value is logged. When it is absent, the value is copied from the cached
        // instance; if none exists, Attack stays as it was.
        if(data.ContainsKey("atack"))
        {
            Attack = data.GetFloat("atack");

            if (All.ContainsKey(Id))
            {
                if (Attack < All[Id].Attack)
                {
                    Debug.LogError("NEW attack value is lover than old!!!");
                }
            }
        }
        else
        {
            if (All.ContainsKey(Id))
            {
                Attack = All[Id].Attack;
            }
        }
        Defence = data.GetFloat("defence");
        Psycho = data.GetFloat("psycho");

        score = data.GetInt("score");
        TransferStatus = data.GetEnum<TransferStatuses>("transfer");

        ContractStarted = data.GetDateTime("contractstart");
        ContractEndTime = data.GetDateTime("contractend");

        PrevPosition = data.GetEnum<FootballerPositions>("positionlast");
        PositionCurrent = data.GetEnum<FootballerPositions>("position");
        LearningPosition = data.GetEnum<FootballerPositions>("positionlearn");

        if (LearningPosition != FootballerPositions.None)
        {
            PositionProgress = data.GetInt("positionprogress");
            PositionCost = data.GetInt("positioncost");
        }

        // Each byte of the positions array is cast to one FootballerPositions value, in order.
        byte[] positionsData = data.GetByteArray("positions").Bytes;
        Positions = new FootballerPositions[positionsData.Length];
        for (int i = 0; i < Positions.Length; ++i)
            Positions[i] = (FootballerPositions)positionsData[i];

        // Union removes duplicates, so each learnable position appears once even when several
        // known positions offer it.
        PositionsToLearn = new FootballerPositions[0];
        foreach (FootballerPositions position in Positions)
        {
            PositionsToLearn = PositionsToLearn.Union(position.AvailablePositionsToLearn()).ToArray();
        }

        Groups = PositionCurrent.GetGroups();

        Ability = data.GetEnum<SpecialAbility>("ability");
        if (Ability != SpecialAbility.None)
        {
            // Progress is read only while an ability is set, but the cost is read every time.
            AbilityProgress = data.GetInt("abilityprogress");
        }
        AbilityCost = data.GetInt("abilitycost");

        SkillPoints = data.GetInt("skillpoints");
        if(data.ContainsKey("health")) {
            health = data.GetInt("health");
        }
        Cost = data.GetLong("cost");
        if (data.ContainsKey("morale"))
        {
            Morale = data.GetInt("morale");
        }
        // The salary arrives as a double and is truncated toward zero to a long.
        Salary = (long)data.GetDouble("salary");
        Level = data.GetInt("level");

        // Career counters are optional keys. When a key is absent, its field keeps its previous
        // value.
        if (data.ContainsKey("Matches"))
        {
            Matches = data.GetInt("Matches");
        }
        if (data.ContainsKey("Goals"))
        {
            Goals = data.GetInt("Goals");
        }
        if (data.ContainsKey("Passes"))
        {
            Passes = data.GetInt("Passes");
        }
        if (data.ContainsKey("RedCards"))
        {
            RedCards = data.GetInt("RedCards");
        }
        if (data.ContainsKey("YellowCards"))
        {
            YellowCards = data.GetInt("YellowCards");
        }

        // LastTrainingPoints is not sent by the server, so it is carried over from the cached
        // instance. This must happen before this instance is passed to All.Update under the same
        // Id.
        if (All.ContainsKey(Id))
        {
            LastTrainingPoints = All[Id].LastTrainingPoints;
        }

        All.Update(Id, this);

		if (OnUpdate != null)
		{
			OnUpdate();
		}
    }

    /// <summary>
    /// Returns 0 for a non-field position or one the player already knows. It returns 0.15 when the
    /// target's direction group is among the flank groups of the known positions. It returns 0.30
    /// when the target's flank group is among their direction groups, and 0.5 otherwise. The checks
    /// run in that order, so the smaller penalty wins.
    /// </summary>
    public float PositionPenalty(FootballerPositions position)
    {
        if (!position.IsFieldPos())
            return 0;

        if (Positions.Contains(position))
            return 0;

        FootballerGroups[] flank = Positions.GetFlankGroups();
        if (flank.Contains(position.GetDirectionGroup()))
            return 0.15f;

        FootballerGroups[] direction = Positions.GetDirectionGroups();
        if (direction.Contains(position.GetFlankGroup()))
            return 0.30f;
            
        return 0.5f;
    }    

    public int LevelAverage {
        get {
            // Integer mean of the three skills, truncated: 60, 70 and 81 give 70.33, which becomes
            // 70.
            return (int)((Attack + Defence + Psycho) / 3f);
        }
    }

    public static Dictionary<FootballerPositions, List<FootballerPositions>> AvailableRolesForRole = InitRoleDictionary();

    public bool Healty {
        get {
            return Injure == InjureTypes.None;
        }
    }

    public int Stars {
        get {
            // Uses integer division of Level by 5, then clamps to 1–10. For Level 23 and league
            // level 3 the result is 4 - 3 + 2 = 3.
            return Mathf.Clamp(Level / 5 - FootballManager.leagueLevel + 2, 1, 10);
        }
    }

    public int ContractYearsLeft {
        get {
            // Counts a contract year as 30 days of server time. For 45 days left, 45 / 30 + 1 =
            // 2.5, which truncates to 2. A contract that has already ended gives 0.
            double daysLeft = (ContractEndTime - SmartFoxConnector.ServerTime).TotalDays;

            if (daysLeft > 0)
                return (int)(daysLeft / 30 + 1);
            else
                return 0;
        }
    }

    public int DaysForContractSubscribe {
        get {
            // After the contract has ended, this counts down from 10: 3.5 days past the end gives
            // 6.5, which truncates to 6. Before the end it always returns 10.
            double daysLeft = (ContractEndTime - SmartFoxConnector.ServerTime).TotalDays;

            if (daysLeft < 0)
                return (int)(daysLeft + 10);
            else
                return 10;
        }
    }

    public int ContractRenewPrice {
        get {
            // With 1 year left, ContractRenewYears is 2, so a salary of 1000 costs 1000 × 1.1 × 2
            // = 2200.
            return (int)(Salary * 1.1f * ContractRenewYears);
        }
    }

    public int ContractRenewYears{
        get{
            // Tops the contract back up to 3 years. It becomes 3 once ContractYearsLeft is 0.
            return 3 - ContractYearsLeft;
        }
    }

    public int ContractFirePrice {
        get {
            // For Level 10 and Age 27: (500 - 200) × (0.25 + 1.0) × 1000 = 375000. The level term
            // 5L(L - 4) is zero at level 4 and negative below it. The age factor turns negative
            // from age 40.
            return (int)((5 * (Level * Level) - 20 * Level) * (0.25 + ((37 - Age) * 0.1)) * 1000);
        }
    }

    public int ContractTransferPrice {
        get {
            return (int)Cost;
        }
    }

    public int ContractInstantSellPrice {
        get {
            // Halved with long integer division before narrowing to int, so a Cost of 1001 gives
            // 500.
            return (int)(Cost / 2);
        }
    }

    public bool IsOnTransfer {
        get {
            return false;
        }
    }

    private void AdditionalInit()
    {
    }

    /// <summary>
    /// Sends the heal request keyed by this footballer's Id. The heal type goes as its byte value.
    /// </summary>
    public void SendHeal(HealType hType, int medKitsCount)
    {
        ISFSObject data = new SFSObject();
        data.PutLong("footballerId", Id);
        data.PutInt("kitsCount", medKitsCount);
        data.PutByte("healType", (byte)hType);

        SmartFoxConnector.Send("footballer.heal", data);
    }

    /// <summary>
    /// The request carries this instance's Id together with the new name, number and country.
    /// </summary>
    public void UpdateFootballerInfo(int footballerId, string firstName, string lastName, Countries country, int number)
    {
        ISFSObject data = new SFSObject();
        data.PutLong("id", Id);
        data.PutUtfString("namefirst", firstName);
        data.PutUtfString("namelast", lastName);
        data.PutInt("number", number);
        data.PutEnum("country", country);

        SmartFoxConnector.Send("footballerupdateinfo", data);
    }

    public void RenewContract()
    {
        ISFSObject data = new SFSObject();
        data.PutLong("id", Id);

        SmartFoxConnector.Send("footballerrenewcontract", data);
    }

    public void SackFootballer()
    {
        ISFSObject data = new SFSObject();
        data.PutLong("id", Id);

        SmartFoxConnector.Send("footballersack", data);
    }

    public void StartLearningSpecialAbility(SpecialAbility specialAbility)
    {
        ISFSObject data = new SFSObject();
        data.PutLong("id", Id);
        data.PutByte("ability", (byte)specialAbility);

        SmartFoxConnector.Send("footballer.learnability", data);
    }

    public void StartLearningPosition(FootballerPositions position)
    {
        ISFSObject data = new SFSObject();
        data.PutLong("id", Id);
        data.PutByte("position", (byte)position);

        SmartFoxConnector.Send("footballer.learnrole", data);
    }

    public void HandleApplyMoraleBoosters(ISFSObject data)
    {

    }

    public void HandleApplyRest(ISFSObject data)
    {

    }

    public void HandleApplyTreatment(ISFSObject data)
    {

    }    

    public void HandleChangeFootballerInfo(ISFSObject data)
    {
        
    }

    public void HandleRenewContract(ISFSObject data)
    {
        
    }

    public void HandleSackFootballer(ISFSObject data)
    {
        
    }

    public void HandleStartLearningPosition(ISFSObject data)
    {
        
    }

    public static void HandleFootballerPosition(ISFSObject data)
    {
        // The id arrives as an int and is widened to long to match the keys in All. Ids not in All
        // are ignored.
        long id = data.GetInt("id");

        if(All.ContainsKey(id))
        {
            All[id].PositionCurrent = data.GetEnum<FootballerPositions>("position");

            // Tells the manager about the change, passing whether the moved footballer holds a red
            // card.
            FootballManager.Instance.ChangeFootballerPosition(All[id].Card == CardState.Red);
        }
    }

    public static int SortFootballersByCurrentPosition(UIFootballerTraining x, UIFootballerTraining y)
    {
        // Delegates to the overload that matches the type of each row's data field.
        return SortFootballersByCurrentPosition(x.data, y.data);
    }

    public static int SortFootballersByCurrentPosition(long x, long y)
    {
        // Uses the Dictionary indexer, so an id missing from All throws KeyNotFoundException.
        return SortFootballersByCurrentPosition(All[x], All[y]);
    }

    /// <summary>
    /// A Comparison where a negative result puts x first. Field positions come before non-field
    /// ones. Among field positions the order is goalkeeper, defenders, midfielders, then attackers.
    /// Among non-field positions, Sub comes before Res, and None goes last. Pairs on the same line
    /// compare as 0.
    /// </summary>
    public static int SortFootballersByCurrentPosition(DataFootballer x, DataFootballer y)
    {
        if (x.PositionCurrent.IsNonFieldPosition() && y.PositionCurrent.IsFieldPos())
            return 1;
        if (x.PositionCurrent.IsFieldPos() && y.PositionCurrent.IsNonFieldPosition())
            return -1;

        if (x.PositionCurrent.IsFieldPos() && y.PositionCurrent.IsFieldPos())
        {
            if (x.PositionCurrent.IsGoalkeeperLine() && !y.PositionCurrent.IsGoalkeeperLine())
                return -1;
            if (!x.PositionCurrent.IsGoalkeeperLine() && y.PositionCurrent.IsGoalkeeperLine())
                return 1;

            if (!x.PositionCurrent.IsGoalkeeperLine() && !y.PositionCurrent.IsGoalkeeperLine())
            {
                if (x.PositionCurrent.IsDefendersLine() && !y.PositionCurrent.IsDefendersLine())
                    return -1;
                if (!x.PositionCurrent.IsDefendersLine() && y.PositionCurrent.IsDefendersLine())
                    return 1;

                if (!x.PositionCurrent.IsDefendersLine() && !y.PositionCurrent.IsDefendersLine())
                {
                    if (x.PositionCurrent.IsMiddlesLine() && !y.PositionCurrent.IsMiddlesLine())
                        return -1;
                    if (!x.PositionCurrent.IsMiddlesLine() && y.PositionCurrent.IsMiddlesLine())
                        return 1;

                    if (!x.PositionCurrent.IsMiddlesLine() && !y.PositionCurrent.IsMiddlesLine())
                    {
                        if (x.PositionCurrent.IsAttackersLine() && !y.PositionCurrent.IsAttackersLine())
                            return -1;
                        if (!x.PositionCurrent.IsAttackersLine() && y.PositionCurrent.IsAttackersLine())
                            return 1;
                        // Both players are on a field line outside all four checked lines, so they
                        // count as equal.
                        if (!x.PositionCurrent.IsAttackersLine() && !y.PositionCurrent.IsAttackersLine())
                            return 0;
                    }
                }
            }
        }

        if (x.PositionCurrent.IsNonFieldPosition() && y.PositionCurrent.IsNonFieldPosition())
        {
            if (x.PositionCurrent.IsRes() && y.PositionCurrent.IsSub())
                return 1;
            if (x.PositionCurrent.IsSub() && y.PositionCurrent.IsRes())
                return -1;
        }

        if (x.PositionCurrent.IsNone() && !y.PositionCurrent.IsNone())
            return 1;
        if (!x.PositionCurrent.IsNone() && y.PositionCurrent.IsNone())
            return -1;

        return 0;
    }

    /// <summary>
    /// Applies the same ordering as SortFootballersByCurrentPosition to each player's first learned
    /// position. Both Positions arrays must be non-empty, or indexing [0] throws.
    /// </summary>
    public static int SortFootballersByLearnedPosition(DataFootballer x, DataFootballer y)
    {
        if (x.Positions[0].IsNonFieldPosition() && y.Positions[0].IsFieldPos())
            return 1;
        if (x.Positions[0].IsFieldPos() && y.Positions[0].IsNonFieldPosition())
            return -1;

        if (x.Positions[0].IsFieldPos() && y.Positions[0].IsFieldPos())
        {
            if (x.Positions[0].IsGoalkeeperLine() && !y.Positions[0].IsGoalkeeperLine())
                return -1;
            if (!x.Positions[0].IsGoalkeeperLine() && y.Positions[0].IsGoalkeeperLine())
                return 1;

            if (!x.Positions[0].IsGoalkeeperLine() && !y.Positions[0].IsGoalkeeperLine())
            {
                if (x.Positions[0].IsDefendersLine() && !y.Positions[0].IsDefendersLine())
                    return -1;
                if (!x.Positions[0].IsDefendersLine() && y.Positions[0].IsDefendersLine())
                    return 1;

                if (!x.Positions[0].IsDefendersLine() && !y.Positions[0].IsDefendersLine())
                {
                    if (x.Positions[0].IsMiddlesLine() && !y.Positions[0].IsMiddlesLine())
                        return -1;
                    if (!x.Positions[0].IsMiddlesLine() && y.Positions[0].IsMiddlesLine())
                        return 1;

                    if (!x.Positions[0].IsMiddlesLine() && !y.Positions[0].IsMiddlesLine())
                    {
                        if (x.Positions[0].IsAttackersLine() && !y.Positions[0].IsAttackersLine())
                            return -1;
                        if (!x.Positions[0].IsAttackersLine() && y.Positions[0].IsAttackersLine())
                            return 1;
                        if (!x.Positions[0].IsAttackersLine() && !y.Positions[0].IsAttackersLine())
                            return 0;
                    }
                }
            }
        }

        if (x.Positions[0].IsNonFieldPosition() && y.Positions[0].IsNonFieldPosition())
        {
            if (x.Positions[0].IsRes() && y.Positions[0].IsSub())
                return 1;
            if (x.Positions[0].IsSub() && y.Positions[0].IsRes())
                return -1;
        }

        if (x.Positions[0].IsNone() && !y.Positions[0].IsNone())
            return 1;
        if (!x.Positions[0].IsNone() && y.Positions[0].IsNone())
            return -1;

        return 0;
    }

    /// <summary>
    /// Runs from the static field initializer, when AvailableRolesForRole is still null, so the
    /// guard passes on that first call. It returns null if called after the map is populated.
    /// </summary>
    static Dictionary<FootballerPositions, List<FootballerPositions>> InitRoleDictionary()
    {
        if (AvailableRolesForRole != null && AvailableRolesForRole.Count > 0)
            return null;

        Dictionary<FootballerPositions, List<FootballerPositions>> dic = new Dictionary<FootballerPositions, List<FootballerPositions>>();
        IEnumerable<FootballerPositions> roles = Enum.GetValues(typeof(FootballerPositions)).Cast<FootballerPositions>();
        // Every enum value gets an empty list first. A lookup for any position therefore finds an
        // entry, even one with no neighbours added below.
        foreach (FootballerPositions role in roles)
        {
            dic.Add(role, new List<FootballerPositions>());
        }
        dic[FootballerPositions.Am].Add(FootballerPositions.St);
        dic[FootballerPositions.Am].Add(FootballerPositions.Cm);
        dic[FootballerPositions.Am].Add(FootballerPositions.Lw);
        dic[FootballerPositions.Am].Add(FootballerPositions.Rw);
        dic[FootballerPositions.Cb].Add(FootballerPositions.Rb);
        dic[FootballerPositions.Cb].Add(FootballerPositions.Lb);
        dic[FootballerPositions.Cb].Add(FootballerPositions.Dm);
        dic[FootballerPositions.Cm].Add(FootballerPositions.Am);
        dic[FootballerPositions.Cm].Add(FootballerPositions.Dm);
        dic[FootballerPositions.Cm].Add(FootballerPositions.Lm);
        dic[FootballerPositions.Cm].Add(FootballerPositions.Rm);
        dic[FootballerPositions.Dm].Add(FootballerPositions.Cb);
        dic[FootballerPositions.Dm].Add(FootballerPositions.Cm);
        dic[FootballerPositions.Dm].Add(FootballerPositions.Lwb);
        dic[FootballerPositions.Dm].Add(FootballerPositions.Rwb);
        // Gk lists only itself. Every other role lists neighbouring roles, for example Am lists
        // St, Cm, Lw and Rw.
        dic[FootballerPositions.Gk].Add(FootballerPositions.Gk);
        dic[FootballerPositions.Lb].Add(FootballerPositions.Lwb);
        dic[FootballerPositions.Lb].Add(FootballerPositions.Cb);
        dic[FootballerPositions.Lm].Add(FootballerPositions.Lw);
        dic[FootballerPositions.Lm].Add(FootballerPositions.Cm);
        dic[FootballerPositions.Lm].Add(FootballerPositions.Lwb);
        dic[FootballerPositions.Lw].Add(FootballerPositions.Lm);
        dic[FootballerPositions.Lw].Add(FootballerPositions.Am);
        dic[FootballerPositions.Lwb].Add(FootballerPositions.Dm);
        dic[FootballerPositions.Lwb].Add(FootballerPositions.Lb);
        dic[FootballerPositions.Lwb].Add(FootballerPositions.Lm);
        dic[FootballerPositions.Rb].Add(FootballerPositions.Rwb);
        dic[FootballerPositions.Rb].Add(FootballerPositions.Cb);
        dic[FootballerPositions.Rm].Add(FootballerPositions.Rw);
        dic[FootballerPositions.Rm].Add(FootballerPositions.Rwb);
        dic[FootballerPositions.Rm].Add(FootballerPositions.Cm);
        dic[FootballerPositions.Rw].Add(FootballerPositions.Am);
        dic[FootballerPositions.Rw].Add(FootballerPositions.Rm);
        dic[FootballerPositions.Rwb].Add(FootballerPositions.Rm);
        dic[FootballerPositions.Rwb].Add(FootballerPositions.Rb);
        dic[FootballerPositions.Rwb].Add(FootballerPositions.Dm);
        dic[FootballerPositions.St].Add(FootballerPositions.Am);
        return dic;
    }
}

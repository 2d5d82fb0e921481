/*
 * Holds one match's state as sent by the server, along with a static registry of matches keyed by
 * id and the static handlers for server match commands. ReadData merges a partial server object
 * into an instance: only keys that are present overwrite fields, while start time, end time and
 * the guest flag otherwise fall back to the match already registered under the same id. Event
 * arrays become DataMatchEvent and DataMatchComment entries pushed onto stacks, and rating arrays
 * update per-player lineup snapshots. Time checks (IsMatchCurrent, IsMatchInFuture, Tick,
 * NextMatch) compare DateTimeStart with SmartFoxConnector.ServerTime, and
 * DataClub.instance.lastMatch marks the running match.
 */
using System.Collections.Generic;
using System.Linq;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using System;
using UnityEngine;

/// <summary>
/// Данные матча
/// </summary>
public class DataMatch
{
    public int Id;
    public Weathers Weather;
    public int ClubEnemy;
    /// <summary>
    /// Full enemy club object; ClubEnemy holds only its id, and ReadData sets both together when
    /// "clubenemy" is present.
    /// </summary>
    public DataClub clubEnemy;
    public int ClubOwn;
    public DataClub clubOwn;
    public int ScoreOwn;
    public int ScoreEnemy;
    public int Minute;
    public DateTime DateTimeStart;
    /// <summary>
    /// Null until the match has ended; any non-null value makes IsOld true and makes IsMatchCurrent
    /// and IsMatchInFuture false.
    /// </summary>
    public DateTime? DateTimeEnd;
    public byte Possession;							//Владение мячом
    public byte AccuracyPass;						//Точность передач
    public byte AccuracyShot;						//Точность ударов по воротам
    /// <summary>
    /// The newest entry is on top; Match_Start and Match_End events are left out here but still get
    /// an entry in Comments.
    /// </summary>
    public Stack<DataMatchEvent> Events = new Stack<DataMatchEvent>();
    public Stack<DataMatchComment> Comments = new Stack<DataMatchComment>();
    /// <summary>
    /// When true, the end-of-match comment writes the enemy score first, e.g. own 2, enemy 1 gives
    /// "1-2".
    /// </summary>
    public bool isGuestArena;					//Признак (не) гостевой игры
    /// <summary>
    /// HandleMatchStart replaces this with a fresh instance and calls Init; ApplyNewRating reads
    /// positions from its footballersOnField.
    /// </summary>
    public TeamTactics CurrentTactics = new TeamTactics();
    public TacticScheme SchemeOwn;
	public TacticScheme SchemeEnemy;
	/// <summary>
	/// Lineup snapshot for one side; ApplyNewRating and CheckCards find entries by the player's
	/// Name, not by key identity.
	/// </summary>
	public Dictionary<FootballerHistorical, FootballerPositions> PositionsHistoricalOwn = new Dictionary<FootballerHistorical, FootballerPositions>();
	public Dictionary<FootballerHistorical, FootballerPositions> PositionsHistoricalEnemy = new Dictionary<FootballerHistorical, FootballerPositions>();
	
	/// <summary>
	/// ReadData runs before the match is registered, so All still holds any earlier instance with
	/// this id, and missing start time, end time and guest flag are copied from it.
	/// </summary>
	public DataMatch(ISFSObject data)
    {
        Id = data.GetInt("id");
        ReadData(data);
        // HandleMatchStart reads All[match.Id] right after this constructor, so the registry is
        // expected to hold the new instance from here on.
        All.Update(Id, this);
    }

    public static readonly Dictionary<int, DataMatch> All = new Dictionary<int, DataMatch>();
    public static event Action<DataMatch> MatchUpdatedEvent;
    public static event Action<bool> AnswerOnSubstitutionRequest;

    /// <summary>
    /// Refreshes Minute on every registered match; Tick leaves matches that are not current
    /// unchanged.
    /// </summary>
    public static void TickAll()
    {
        foreach (var pair in All)
        {
            pair.Value.Tick();
        }

    }

    /// <summary>
    /// Returns null when no registered match passes IsMatchCurrent.
    /// </summary>
    public static DataMatch GetCurrentMatch()
    {
        return All.Where(pair => pair.Value.IsMatchCurrent()).Select(pair => pair.Value).FirstOrDefault();
    }

    public void ReadData(ISFSObject data)
    {
        var id = data.GetInt("id");
        if (data.ContainsKey("weather"))
            Weather = data.GetEnum<Weathers>("weather");
        if (data.ContainsKey("scoreown"))
            ScoreOwn = data.GetInt("scoreown");
        if (data.ContainsKey("scoreenemy"))
            ScoreEnemy = data.GetInt("scoreenemy");
        if (data.ContainsKey("minute"))
            Minute = data.GetInt("minute");
        // Without the key, the value of the registered match with this id is kept; on a first read
        // it stays default.
        if (data.ContainsKey("datetimestart"))
            DateTimeStart = data.GetDateTime("datetimestart");
        else if (All.ContainsKey(id)) DateTimeStart = All[id].DateTimeStart;
        if (data.ContainsKey("datetimeend"))
            DateTimeEnd = data.GetDateTime("datetimeend");
        else if (All.ContainsKey(id)) DateTimeEnd = All[id].DateTimeEnd;
        if (data.ContainsKey("clubenemy"))
        {
            clubEnemy = new DataClub(data.GetSFSObject("clubenemy"));
            ClubEnemy = clubEnemy.Id;
            if (clubEnemy.Scheme == TacticScheme.None) Debug.Log("Enemy Scheme None");
        }
        if (data.ContainsKey("clubown"))
		{
			clubOwn = new DataClub(data.GetSFSObject("clubown"));
            ClubOwn = clubOwn.Id;
            if (clubOwn.Scheme == TacticScheme.None) Debug.Log("Own Scheme None");
        }
        // A new match without this key keeps false and only logs an error.
        if (data.ContainsKey("isGuestArena"))
            isGuestArena = data.GetBool("isGuestArena");
        else if (All.ContainsKey(id)) isGuestArena = All[id].isGuestArena;
        else
            Debug.LogError("new match without guest arena field");

        if (data.ContainsKey("schema")) SchemeOwn = (TacticScheme)data.GetByte("schema");
        if (data.ContainsKey("enemySchema")) SchemeEnemy = (TacticScheme)data.GetByte("enemySchema");
        // ReadTeam clears the side's lineup first, so each "team" array replaces it completely.
        if (data.ContainsKey("team")) ReadTeam(data.GetSFSArray("team"), true);
        // Enemy-team reading falls back to clubEnemy.Country, which relies on "clubenemy" having
        // been read above in this same call.
        if (data.ContainsKey("enemyTeam")) ReadTeam(data.GetSFSArray("enemyTeam"), false);
        // The int is narrowed to a byte without a check, so 300 would become 44.
        if (data.ContainsKey("possession")) Possession = (byte)data.GetInt("possession");
        if (data.ContainsKey("passaccuracy")) AccuracyPass = (byte)data.GetInt("passaccuracy");
        if (data.ContainsKey("shotsaccuracy")) AccuracyShot = (byte)data.GetInt("shotsaccuracy");
        if (data.ContainsKey("events"))
        {
            var events = data.GetSFSArray("events");
            var count = events.Count;
            for (var i = 0; i < count; i++)
            {
                var dataMatchEvent = new DataMatchEvent(events.GetSFSObject(i));
                // Sounds play only for the match FootballManager is showing; a goal by the current
                // club plays "MatchGoal", any other goal "MatchDanger".
                if (this == FootballManager.Instance.curMatch)
                {
                    switch (dataMatchEvent.EventType)
                    {
                        case MatchEventTypes.Goal:
                            MusicController.instance.Play(dataMatchEvent.ClubId == FootballManager.ClubCurrent.Id ? "MatchGoal" : "MatchDanger");
                            break;
                        case MatchEventTypes.CardRed:
                            MusicController.instance.Play("MatchRed");
                            break;
                        case MatchEventTypes.CardYellow:
                            MusicController.instance.Play("MatchYellow");
                            break;
                        case MatchEventTypes.Injure:
                            MusicController.instance.Play("MatchInjure");
                            break;
                    }
                }
                if (dataMatchEvent.EventType != MatchEventTypes.Match_Start &&
                    dataMatchEvent.EventType != MatchEventTypes.Match_End)
                {
                    Events.Push(dataMatchEvent);
                }
                DataMatchComment matchComment;
                // The end comment uses ScoreOwn and ScoreEnemy, which must already have been read
                // earlier in this call, and needs clubEnemy to be set.
                if (dataMatchEvent.EventType == MatchEventTypes.Match_End)
                {
                    matchComment = new DataMatchComment(dataMatchEvent, ScoreOwn, ScoreEnemy, clubEnemy.Name, isGuestArena);
					// Runs only when the Match_End event arrives, after all its yellow-card events
					// are on the Events stack.
					CheckCards();
                }
                else
                {
                    matchComment = new DataMatchComment(dataMatchEvent);
                }
                Comments.Push(matchComment);
            }
        }

        // Each rating is applied to the own lineup, then MatchEventController is told once for the
        // whole array.
        if (data.ContainsKey("rating"))
        {
            var ratings = data.GetSFSArray("rating");
            foreach (ISFSObject playerRating in ratings)
            {
                var footballerId = playerRating.GetLong("footballerId");
                var footballerRating = playerRating.GetInt("footballerRating");
                ApplyNewRating(footballerId, footballerRating, true);
            }
            MatchEventController.ApplyRatingFromServer(true);
        }
        if (data.ContainsKey("ratingEnemy"))
        {
            var ratings = data.GetSFSArray("ratingEnemy");
            foreach (ISFSObject playerRating in ratings)
            {
                var footballerId = playerRating.GetLong("footballerId");
                var footballerRating = playerRating.GetInt("footballerRating");
                ApplyNewRating(footballerId, footballerRating, false);
            }
            MatchEventController.ApplyRatingFromServer(false);
        }
    }
	
	//Проверяем, что у игроков, получивших жёлтую карточку, она есть и в данных состава
	private void CheckCards()
	{
		// Collects the footballer ids of yellow-card events, turns them into full names through
		// DataFootballer.All (unknown ids are skipped) and logs a warning for each matching own
		// lineup entry whose Card is not Yellow.
		List<long> yellowCardSentHere = Events
				.Where(e => e.EventType == MatchEventTypes.CardYellow)
				.Select(e => e.FootballerId).ToList();
		List<string> names = new List<string>();
		foreach(long id in yellowCardSentHere)
		{
			if(DataFootballer.All.ContainsKey(id))
				names.Add(DataFootballer.All[id].NameFull);
		}
		List<CardState> lineupCards = PositionsHistoricalOwn
					.Where(f => names.Contains(f.Key.Name))
					.Select(f => f.Key.Card).ToList();
		foreach(CardState card in lineupCards)
		{
			if(card != CardState.Yellow)
				Debug.LogWarning("Footballer got yellow card, but his data contains no card");
		}
	}
	
	//Устанавливает новый рейтинг игроку и таким образом апдейтит тоже
	private void ApplyNewRating(long footballerId, int rating, bool own)
	{
		// The dictionary indexer throws KeyNotFoundException if the footballer id is not in
		// DataFootballer.All.
		string name = DataFootballer.All[footballerId].NameFull;
		Dictionary<FootballerHistorical,FootballerPositions> target;
		if(own)
			target = PositionsHistoricalOwn;
		else
			target = PositionsHistoricalEnemy;
        bool isNewPlayer = true;
		// Every entry with this name gets the rating, so duplicate names are all updated.
		foreach(var pair in target)
		{
			if(pair.Key.Name == name)
			{
				pair.Key.Rating = rating;
                isNewPlayer = false;
			}
		}
        // A player not yet in the lineup gets a new entry built from DataFootballer, with the
        // position taken from CurrentTactics when he is listed on the field and from
        // PositionCurrent otherwise.
        if (isNewPlayer)
        {
            // Тут игрок, которого не предобавляли в начале игры, выходит на поле
            FootballerHistorical historical = new FootballerHistorical();
            DataFootballer footballer = DataFootballer.All[footballerId];
            historical.Card = footballer.Card;
            historical.Country = footballer.Country;
            historical.Injure = footballer.Injure;
            if (historical.Injure != InjureTypes.None) Debug.Log(historical.Injure);
            historical.Name = footballer.NameFull;
            historical.Number = footballer.Number;
            historical.Rating = rating;
            if (DataClub.instance.Captains != null)
                historical.IsCaptain = DataClub.instance.Captains.Contains(footballer.Id);
            // Ten entries already present only logs a warning; the player is still added as an
            // eleventh.
            if (target.Count == 10)
            {
                Debug.LogWarning("Goalkeeper coming!");
            }
            if (footballer.PositionCurrent == FootballerPositions.Sub) Debug.LogError("Data of sub player");
            if (CurrentTactics.footballersOnField.ContainsKey(footballer))
                target.Add(historical, CurrentTactics.footballersOnField[footballer]);
            else target.Add(historical, footballer.PositionCurrent);
        }
	}

    /// <summary>
    /// Read football players who play in this match
    /// </summary>
    private void ReadTeam(ISFSArray data, bool own)
    {
		Dictionary<FootballerHistorical,FootballerPositions> target;
		Countries country;
		if(own)
		{
			target = PositionsHistoricalOwn;
			country = DataClub.instance.Country;
		}
		else
		{
			target = PositionsHistoricalEnemy;
			country = clubEnemy.Country;
		}
		// Clearing first means a repeated team array never leaves stale players behind.
		target.Clear();
		if(data.Count == 0) Debug.LogError("Empty team!!!");
        foreach (ISFSObject footballer in data)
        {
			FootballerHistorical historical = new FootballerHistorical();
			historical.Name = footballer.GetUtfString("name");
			if (footballer.ContainsKey("number"))
				historical.Number = footballer.GetInt("number");
			if (footballer.ContainsKey("cardState"))
				historical.Card = (CardState)footballer.GetInt("cardState");
			if (footballer.ContainsKey("injure"))
				historical.Injure = (InjureTypes)footballer.GetInt("injure");
            // A footballer without "country" gets the club's country: DataClub.instance.Country
            // for the own side, clubEnemy.Country for the enemy side.
            if (historical.Injure != InjureTypes.None) Debug.Log(historical.Injure);
            if (footballer.ContainsKey("country"))
				historical.Country = (Countries)footballer.GetInt("country");
			else if(own)
				historical.Country = country;
			else
				historical.Country = clubEnemy.Country;//Такого быть вроде не должно, сервер фиксит (по идее)
			
			if (footballer.ContainsKey("rating"))
			{
				historical.Rating = footballer.GetInt("rating");
                // While this match is current, MatchEventController is notified once for each
                // player that carries a rating.
                if (IsMatchCurrent()) MatchEventController.ApplyRatingFromServer(own);
			}
			if (footballer.ContainsKey("captain"))
				historical.IsCaptain = footballer.GetBool("captain");
			target.Add(historical, (FootballerPositions)footballer.GetByte("position"));
		}
    }

    /// <summary>
    /// True only when the match has not ended, DataClub.instance.lastMatch is set and is this
    /// instance or has the same id, and the start time has been reached; a start of 18:00 against
    /// server time 17:59 gives false.
    /// </summary>
    public bool IsMatchCurrent()
    {
        if (DateTimeEnd != null) return false;
        if (DataClub.instance.lastMatch == null) return false;
        if (this == DataClub.instance.lastMatch) return DateTimeStart <= SmartFoxConnector.ServerTime;
        if (Id == DataClub.instance.lastMatch.Id)
        {
            Debug.LogError("Current match isn't current!");
            return DateTimeStart <= SmartFoxConnector.ServerTime;
        }
        return false;
    }

    /// <summary>
    /// A match starting exactly at the current server time counts as not future.
    /// </summary>
    public bool IsMatchInFuture()
    {
        if (DateTimeEnd != null) return false;
        return DateTimeStart > SmartFoxConnector.ServerTime;
    }

    public bool IsOld()
    {
        if (DateTimeEnd != null)
            return true;
        return false;
    }

    /// <summary>
    /// Посылает запрос на старт матча
    /// </summary>
    public static void StartMatch()
    {
        var data = new SFSObject();
        SmartFoxConnector.Send("match.start", data);
    }

    public override string ToString()
    {
        return string.Format("[DataMatch {0}: ]",
            Id.ToString(Utils.CultureInvariant)
            );
    }

    /// <summary>
    /// Routes server replies by command name; unknown commands are ignored.
    /// </summary>
    public static void HandleServerExtensionResponce(string cmd, int err, ISFSObject data)
    {
        switch (cmd)
        {
            case "start":
                Debug.Log("____ DUMP: " + DateTime.Now.Second + "  " + DateTime.Now.Millisecond);
                Debug.Log(data.GetDump());
                HandleMatchStart(data, err);
                break;
            case "update":
                HandleMatchUpdate(data, err);
                break;
            case "finish":
                HandleMatchFinish(data, err);
                break;
            case "substitution":
                HandleMatchSubstitution(data, err);
                break;
        }
    }

    /// <summary>
    /// Negative error codes are dropped; the new match becomes lastMatch with fresh tactics only
    /// when the enemy club was sent, and only then does FootballManager start it.
    /// </summary>
    public static void HandleMatchStart(ISFSObject data, int err)
    {
        if (err < 0) return;
        var match = new DataMatch(data);
        if (match.clubEnemy != null)
        {
            DataClub.instance.lastMatch = All[match.Id];
            DataClub.instance.lastMatch.CurrentTactics = new TeamTactics();
            DataClub.instance.lastMatch.CurrentTactics.Init();
            FootballManager.Instance.MatchStart(match.Id);
        }
    }

    /// <summary>
    /// Updates for an id not yet in the registry are dropped; the error code is not checked.
    /// </summary>
    public static void HandleMatchUpdate(ISFSObject data, int err)
    {
        var id = data.GetInt("id");
        Debug.Log("      Match update:  " + id);
        Debug.LogWarning(string.Format("match update for {0}", id.ToString(Utils.CultureInvariant)));
        DataMatch match;
        if (All.TryGetValue(id, out match))
        {
            match.ReadData(data);
            if (MatchUpdatedEvent != null) MatchUpdatedEvent(match);
        }
    }

    /// <summary>
    /// Setting DateTimeEnd on lastMatch makes it old, so IsMatchCurrent turns false before the
    /// alert, the tutorial step, OnMatchFinish and MatchFinish run.
    /// </summary>
    public static void HandleMatchFinish(ISFSObject data, int err)
    {
        if (err < 0)
            return;
        if (FootballManager.ClubCurrent.lastMatch == null)
            return;
        var alert = FootballManager.ShowAlert();
        FootballManager.ClubCurrent.lastMatch.DateTimeEnd = data.GetDateTime("datetimeend");
        if (data.ContainsKey("Award"))
            alert.AlertEndMatch(FootballManager.ClubCurrent.lastMatch,data.GetSFSObject("Award"));
        else
            alert.AlertEndMatch(FootballManager.ClubCurrent.lastMatch, null);
        alert.AlertVisitMatchClose();
        if (UIGame.instance.tutorial != null)
        {
            if (UIGame.instance.tutorial.animatedTutorial.lastStep > 0)
                UIGame.instance.tutorial.animatedTutorial.GoToNextStep();
        }

        if (FootballManager.Instance.OnMatchFinish != null)
            FootballManager.Instance.OnMatchFinish();

        FootballManager.Instance.MatchFinish();
    }


    public static void HandleMatchSubstitution(ISFSObject data, int err)
    {
        Debug.Log("_____________ Handle match subs ____________");
        // A reply with neither "Success" nor "Error" raises no answer.
        if (data.ContainsKey("Success"))
        {
            AnswerOnSubstitutionRequest(true);
        }
        else if (data.ContainsKey("Error"))
        {
            AnswerOnSubstitutionRequest(false);
        }
    }

    public static void HandleSubOK(ISFSObject data, int err)
    {
    }

    public static void HandleSubError(ISFSObject data, int err)
    {
    }

    /// <summary>
    /// Minute is the whole number of elapsed minutes, so 23 min 59 s gives 23.
    /// </summary>
    public void Tick()
    {
        if (!IsMatchCurrent()) return;
        var elapsed = SmartFoxConnector.ServerTime - DateTimeStart;
        Minute = (int)elapsed.TotalMinutes;
    }

    /// <summary>
    /// Returns null for any weather without a sprite.
    /// </summary>
    public string GetSpriteNameWeather()
    {
        switch (Weather)
        {
            case Weathers.Rainy:
                return "MatchWeatherRainy";
            case Weathers.Sunny:
                return "MatchWeatherSunny";
            case Weathers.Snowy:
                return "MatchWeatherSnowy";
        }
        return null;
    }

	private static DataMatch _nextMatch;
	/// <summary>
	/// Caches the earliest future match and searches again only when the cache is null or no longer
	/// in the future; First throws on an empty result, which is caught and returned as null while
	/// the cache keeps its previous value.
	/// </summary>
	public static DataMatch NextMatch
	{
		get
		{
			if(_nextMatch == null || !_nextMatch.IsMatchInFuture())
			{
				try
				{
					_nextMatch = All
						.Where(match => match.Value.IsMatchInFuture())
						.Select(match => match.Value)
						.OrderBy(match => match.DateTimeStart).First();	
				}
				catch
				{
					return null;
				}
				
			}
			return _nextMatch;
		}
	}
    /// <summary>
    /// True when the next future match starts in under 15 seconds, e.g. 14.5 s left gives true.
    /// </summary>
    public static bool MatchWillStartSoon
    {
        get {
            return NextMatch != null && (NextMatch.DateTimeStart - SmartFoxConnector.ServerTime).TotalSeconds < 15;
        }
    }
}

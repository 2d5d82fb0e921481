/*
 * Builds the display line for one match event: a localized text is looked up by a key made from an
 * event-type prefix plus the event's variation number, and the placeholders {0}, {1} and so on are
 * replaced by player names, club names or a score. The constructor that takes an event looks
 * players up in DataFootballer.All and takes end scores from DataClub.instance.lastMatch. The
 * constructor with explicit scores serves DataMatch.ReadData for Match_End. The raw server
 * constructor fills only minute, club and footballer and leaves Text null.
 */
using System.Collections.Generic;
using Sfs2X.Entities.Data;
using Sfs2X.Logging;

public class DataMatchComment
{
    public int Minute;
    public int ClubId;
    public long FootballerId;
    public string Text;

    public DataMatchComment(ISFSObject data)
    {
        // A null object leaves every field at its default and Text null.
        if (data == null) return;
        Minute = data.GetInt("minute");
        ClubId = data.GetInt("club");
        FootballerId = data.GetInt("footballer");
    }

    public DataMatchComment(DataMatchEvent evt)
    {
        if (evt == null) return;
        Minute = evt.Minute;
        ClubId = evt.ClubId;
        FootballerId = evt.FootballerId;
        DataFootballer footballer;
        // TryGetValue leaves the variable null for unknown ids; each player-based case below then
        // logs an error and leaves Text null.
        DataFootballer.All.TryGetValue(evt.FootballerId, out footballer);
        DataFootballer footballerOther;
        DataFootballer.All.TryGetValue(evt.FootballerIdOther, out footballerOther);
        switch (evt.EventType)
        {
            case MatchEventTypes.CardRed:
                if (footballer == null)
                {
                    UnityEngine.Debug.LogError("Null footballer: footballer id is " + evt.FootballerId.ToString());
                    break;
                }
                Text = GetText(GetKey(evt.CommentKey, evt.EventType), footballer.NameFull);
                break;
            case MatchEventTypes.CardYellow:
                if (footballer == null)
                {
                    UnityEngine.Debug.LogError("Null footballer: footballer id is " + evt.FootballerId.ToString());
                    break;
                }
                Text = GetText(GetKey(evt.CommentKey, evt.EventType), footballer.NameFull);
                break;
            case MatchEventTypes.Goal:
                if (footballer == null)
                {
                    UnityEngine.Debug.LogError("Null footballer: footballer id is " + evt.FootballerId.ToString());
                    break;
                }
                Text = GetText(GetKey(evt.CommentKey, evt.EventType), footballer.NameFull);
                break;
            case MatchEventTypes.Injure:
                if (footballer == null)
                {
                    UnityEngine.Debug.LogError("Null footballer: footballer id is " + evt.FootballerId.ToString());
                    break;
                }
                Text = GetText(GetKey(evt.CommentKey, evt.EventType), footballer.NameFull);
                break;
            case MatchEventTypes.Substitution:
                if (footballer == null)
                {
                    UnityEngine.Debug.LogError("Null footballer: footballer id is " + evt.FootballerId.ToString());
                    break;
                }
                if (footballerOther == null)
                {
                    UnityEngine.Debug.LogError("Null footballer: footballer id is " + evt.FootballerIdOther.ToString());
                    break;
                }
                // The club must be known.
                Text = GetText(GetKey(evt.CommentKey, evt.EventType), footballer.NameFull, footballerOther.NameFull, DataClub.All[ClubId].Name);
                break;
            case MatchEventTypes.Penalty:
                if (footballer == null)
                {
                    UnityEngine.Debug.LogError("Null footballer: footballer id is " + evt.FootballerId.ToString());
                    break;
                }
                Text = GetText(GetKey(evt.CommentKey, evt.EventType), footballer.NameFull);
                break;
            case MatchEventTypes.Match_Start:
                Text = GetText(GetKey(evt.CommentKey, evt.EventType), DataClub.instance.Name);
                break;
            case MatchEventTypes.Match_End:
                var score = string.Empty;
                // Scores come from DataClub.instance.lastMatch, not from the event; an away match
                // puts the enemy score first, e.g. own 2, enemy 1 gives "1-2".
                if (DataClub.instance.lastMatch.isGuestArena)
                {
                        score = DataClub.instance.lastMatch.ScoreEnemy +"-"+ DataClub.instance.lastMatch.ScoreOwn;
                }
                else
                {
                        score = DataClub.instance.lastMatch.ScoreOwn +"-"+ DataClub.instance.lastMatch.ScoreEnemy;
                }
                Text = GetText(GetKey(evt.CommentKey, evt.EventType), score, DataClub.instance.Name, DataClub.instance.lastMatch.clubEnemy.Name);
                break;
        }
    }

    /// <summary>
    /// Uses the scores and enemy name passed in instead of global state; for any event other than
    /// Match_End, Text stays null, and FootballerId is never set here.
    /// </summary>
    public DataMatchComment(DataMatchEvent evt, int scoreOwn, int scoreEnemy, string clubEnemyName, bool guestArena)
    {
        if (evt == null) return;
        Minute = evt.Minute;
        ClubId = evt.ClubId;
        if (evt.EventType == MatchEventTypes.Match_End)
        {
            string score = string.Empty;
            if (guestArena)
            {
                score = scoreEnemy + "-" + scoreOwn;
            }
            else
            {
                score = scoreOwn + "-" + scoreEnemy;
            }
            Text = GetText(GetKey(evt.CommentKey, evt.EventType), score, DataClub.instance.Name, clubEnemyName);
        }
    }

    /// <summary>
    /// Starts empty; InitPhrases adds no entries.
    /// </summary>
    public static Dictionary<string, string> Phrases = InitPhrases();

    public static Dictionary<string, string> InitPhrases()
    {
        var phrases = new Dictionary<string, string>();
        return phrases;
    }

    /// <summary>
    /// Replaces each "{i}" with values[i] in order; placeholders with no matching value stay
    /// literal, e.g. "{1} won {0}" with ("2-1", "Club") gives "Club won 2-1".
    /// </summary>
    private string GetText(string key, params string[] values)
    {
        var text = Localization.Get(key);
        for (var i = 0; i < values.Length; i++)
        {
            var search = "{" + i + "}";
            text = text.Replace(search, values[i]);
        }
        return text;
    }

    /// <summary>
    /// Builds the key as prefix plus number, e.g. Goal with variation 3 gives "comm_goal3"; any
    /// other event type gives an empty key.
    /// </summary>
    private string GetKey(int key, MatchEventTypes evType)
    {
        switch(evType)
        {
            case MatchEventTypes.CardRed:
                return "comm_red" + key;
            case MatchEventTypes.CardYellow:
                return "comm_yellow" + key;
            case MatchEventTypes.Goal:
                return "comm_goal" + key;
            case MatchEventTypes.Injure:
                return "comm_trauma" + key;
            case MatchEventTypes.Substitution:
                return "comm_asub" + key;
            case MatchEventTypes.Penalty:
                return "comm_penalty" + key;
            case MatchEventTypes.Match_Start:
                return "comm_begin" + key;
            case MatchEventTypes.Match_End:
                return "comm_end" + key;
            default:
                return string.Empty;
        }
    }
}

/*
 * Holds one match event read from the server and its icon name. Reading an event from the server
 * also applies its effect at once through FootballManager.Instance: substitutions, red and yellow
 * cards, and injuries. Creating one is therefore not side-effect free, and DataMatch.ReadData
 * relies on this while it walks an event array.
 */
using Sfs2X.Entities.Data;
using System;
using UnityEngine;

public class DataMatchEvent : IComparable<DataMatchEvent>
{
    public MatchEventTypes EventType;
    public int Minute;
    public int ClubId;
    public long FootballerId;
    public long FootballerIdOther;
    public int CommentKey;

    /// <summary>
    /// Fills fixed sample values; club and footballer come from FootballManager.ClubCurrent when it
    /// is set.
    /// </summary>
    public DataMatchEvent()
    {
        EventType = MatchEventTypes.Goal;
        Minute = 10;
        ClubId = FootballManager.ClubCurrent == null ? 3 : FootballManager.ClubCurrent.Id;
        FootballerId = FootballManager.ClubCurrent == null ? 3 : FootballManager.ClubCurrent.Footballers[0];
    }

    public DataMatchEvent(ISFSObject data)
    {
        // A null object leaves all fields at their defaults and applies nothing.
        if (data == null) return;
        EventType = data.GetEnum<MatchEventTypes>("type");
        Minute = data.GetInt("minute");
        ClubId = data.GetInt("club");
        FootballerId = data.GetLong("footballer");
        CommentKey = data.GetInt("commentVariationId");
        switch (EventType)
        {
            case MatchEventTypes.Substitution:
                FootballerIdOther = data.GetLong("footballerother");
                // The incoming player id from "footballerother" is passed first and the event's
                // main footballer second.
                FootballManager.Instance.ApplySingleSubstitution(FootballerIdOther, FootballerId);
                break;
            case MatchEventTypes.CardRed:
                FootballManager.Instance.ApplyRedCard(FootballerId);
                break;
            case MatchEventTypes.CardYellow:
                    FootballManager.Instance.ApplyYellowCard(FootballerId);
                break;
            case MatchEventTypes.Injure:
                FootballManager.Instance.ApplyInjure(FootballerId);
                break;
        }
    }

    public static event Action<long, long> OnAutoSubstitutionEvent;

    /// <summary>
    /// Returns null for Match_Start, Match_End and any other type without an icon.
    /// </summary>
    public string GetSpriteName()
    {
        switch (EventType)
        {
            case MatchEventTypes.CardRed:
                return "MatchEventCardRed";
            case MatchEventTypes.CardYellow:
                return "MatchEventCardYellow";
            case MatchEventTypes.Goal:
                return "MatchEventGoal";
            case MatchEventTypes.Penalty:
                return "MatchEventPenalty";
            case MatchEventTypes.Injure:
                return "MatchEventInjure";
            case MatchEventTypes.Substitution:
                return "MatchEventSubstitution";
        }
        return null;
    }

    public int CompareTo(DataMatchEvent other)
    {
        return 0;
    }
}

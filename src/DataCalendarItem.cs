/*
 * Holds one scheduled or played match between a home and a guest club, read from a SmartFox
 * object. It adds display strings for its dates and an ordering by start time. Statistics, match
 * events and line-up ids are read only when the server marks the match finished, so they stay
 * unset for upcoming matches.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Sfs2X.Entities.Data;
using UnityEngine;

public class DataCalendarItem : DataItem, IComparable<DataCalendarItem>
{


	public StatisticBuilder StatisticsBuildHost;
	public StatisticBuilder StatisticsBuildGuest;
	public List<long> FootballersIdsHost;
	public List<long> FootballersIdsGuest;
	public long HostClubId;
	public long GuestClubId;
	public string HostManagerName;
	public string GuestManagerName;
	public int HomeTshirtId;
	public int AwayTshirtId;
	public Texture2D HostTshirtSmall;
	public Texture2D GuestTshirtSmall;
	public Texture2D OpponentTextureLarge;
	public Texture2D OpponentTextureLargest;
	public Texture2D OpponentTextureMedium;
	public Texture2D OpponentTextureSmall;
	public Texture2D HostTextureLarge;
	public Texture2D HostTextureLargest;
	public Texture2D HostTextureMedium;
	public Texture2D HostTextureSmall;
	public Texture2D GuestTextureLarge;
	public Texture2D GuestTextureLargest;
	public Texture2D GuestTextureMedium;
	public Texture2D GuestTextureSmall;

	public List<DataFootballer> HostRating = new List<DataFootballer>();
	public List<DataFootballer> GuestRating = new List<DataFootballer>();
	public List<DataFootballer> HostFootballers = new List<DataFootballer>();
	public List<DataFootballer> GuestFootballers = new List<DataFootballer>();

	public List<DataMatchEvent> MatchEvents = new List<DataMatchEvent>();
	public List<DataMatchEvent> MatchHighlights = new List<DataMatchEvent>();

	public string FullMatchDate;
	public string OpponentName;
	public string StadiumName;
	public int StadiumSeats;
	public int StadiumTakenSeats;

	public string MatchType;
	public Color MatchColor;
	public long IdHome;
	public long IdGuest;
	public string NameHome;
	public string NameGuest;
	public string Score;
	public int ScoreHome;
	public int ScoreGuest;

	private DateTime _matchEndDate;
	private DateTime _matchDate;
	public string MatchTimeText;
	public string MatchDateText;
	public string MatchDateEndText;

	public bool ChangeTime;
	public int LogoHomeId;
	public int LogoAwayId;
	public Texture2D HostNation;
	public Texture2D GuestNation;

	public int CurrentMinute;
	public float CurMinuteSlider;
	public int MaximumTime;
	public string MatchPeriod;

	public int PossessionHome;

	public string CountDown;

	/// <summary>
	/// The setter also refreshes MatchDateEndText as day plus full month name, formatted with the
	/// invariant culture.
	/// </summary>
	public DateTime MatchEndTime
	{
		get { return _matchEndDate; }
		set
		{
			_matchEndDate = value;
			var date = value.ToString( "dd MMMM", CultureInfo.InvariantCulture );
			MatchDateEndText = date;
		}
	}

	/// <summary>
	/// The setter refreshes three display strings together. For example, a start at 9:05 gives
	/// MatchTimeText "09:05", and FullMatchDate ends in "09:05" after the "dd.MM" day and month.
	/// </summary>
	public DateTime MatchStartTime
	{
		get { return _matchDate; }
		set
		{
			_matchDate = value;
			var date = value.ToString( "dd MMMM", CultureInfo.InvariantCulture );
			var fullDate = value.ToString( "dd.MM HH:mm", CultureInfo.InvariantCulture );
			var time = string.Format( "{0:00}:{1:00}", value.Hour, value.Minute );
			MatchDateText = date;
			MatchTimeText = time;
			FullMatchDate = fullDate;
		}
	}

	public TacticScheme GuestTactic;
	public TacticScheme HostTactic;

	public bool IsFinished;
	public DateTime MatchEndedTime;
	public bool Notified;
	public Countries GuestCountry;
	public Countries HostCountry;

	public DataCalendarItem()
	{
	}

	public DataCalendarItem( ISFSObject data ) : base( data ) { }

	public override void ReadData( ISFSObject data )
	{
		base.ReadData( data );
		IdHome = data.GetLong( "homeid" );
		HostManagerName = data.GetUtfString( "homemanagername" );
		NameHome = data.GetUtfString( "homename" );
		LogoHomeId = new DataLogo( data.GetSFSObject( "homelogo" ) ).Id;
		HomeTshirtId = new DataShirt( data.GetSFSObject( "homeshirt" ) ).Id;
		IdGuest = data.GetInt( "guestid" );
		GuestManagerName = data.GetUtfString( "guestmanagername" );
		NameGuest = data.GetUtfString( "guestname" );
		LogoAwayId = new DataLogo( data.GetSFSObject( "guestlogo" ) ).Id;
		AwayTshirtId = new DataShirt( data.GetSFSObject( "guestshirt" ) ).Id;
		IsFinished = data.GetBool( "ismatchfinished" );
		Debug.Log( "Match finished: " + IsFinished );
		// Only finished matches carry statistics, events and line-ups, so these fields keep their
		// defaults otherwise.
		if( IsFinished )
		{
			StatisticsBuildHost = new StatisticBuilder( data.GetSFSObject( "stathome" ) );
			StatisticsBuildGuest = new StatisticBuilder( data.GetSFSObject( "statguest" ) );
			ISFSArray arr = data.GetSFSArray( "items" );
			int count = arr.Count;
			Debug.Log( "Events: " + count );
			for( int i = 0; i < count; i++ )
			{
				MatchEvents.Add( new DataMatchEvent( arr.GetSFSObject( i ) ) );
			}

			FootballersIdsHost = data.GetArrayOfIndexedFootballers<DataFootballer>( "footballershome" );
			FootballersIdsGuest = data.GetArrayOfIndexedFootballers<DataFootballer>( "footballersguest" );
		}
	}

	/// <summary>
	/// Orders by MatchStartTime ascending, so sorting a list of these gives chronological order.
	/// Equal start times compare as 0.
	/// </summary>
	public int CompareTo( DataCalendarItem other )
	{
		if( MatchStartTime > other.MatchStartTime )
		{
			return 1;
		}
		if( MatchStartTime < other.MatchStartTime )
		{
			return -1;
		}
		return 0;
	}

}

/*
 * Reads one tournament match: its id, its start time and its list of events, parsed in array
 * order.
 */
using System;
using System.Collections.Generic;
using Sfs2X.Entities.Data;
using UnityEngine;

public class MatchTournament
{
	public long Id;
	public DateTime StartTime;
	public List<DataMatchEvent> Events;

	public MatchTournament( ISFSObject data )
	{
		Id = data.GetLong( "id" );
		StartTime = data.GetDateTime( "timestart" );
		ISFSArray matchEventsArr = data.GetSFSArray( "events" );
		int count = matchEventsArr.Count;
		Debug.Log( "Events count: " + count );
		Events = new List<DataMatchEvent>();
		for( int j = 0; j < count; j++ )
		{
			Events.Add( new DataMatchEvent( matchEventsArr.GetSFSObject( j ) ) );
		}
	}

}

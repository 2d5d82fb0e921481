/*
 * Reads one tournament round: its number and its matches, each parsed into a MatchTournament in
 * array order.
 */
using System.Collections.Generic;
using Sfs2X.Entities.Data;

public class Tour
{
	public Tour( ISFSObject data )
	{
		Number = data.GetInt( "number" );
		ISFSArray matchesArr = data.GetSFSArray( "matches" );
		Matches = new List<MatchTournament>();
		for( int j = 0, l = matchesArr.Count; j < l; j++ )
		{
			Matches.Add( new MatchTournament( matchesArr.GetSFSObject( j ) ) );
		}
	}

	public List<MatchTournament> Matches { get; set; }

	public int Number { get; set; }
}

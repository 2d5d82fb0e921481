/*
 * Holds one club's row in a championship table, read from a SmartFox object, with colours chosen
 * for its table position and its recent results. After ReadData, SetTexture loads the country flag
 * that matches the parsed country.
 */
using System.Collections.Generic;
using Sfs2X.Entities.Data;
using UnityEngine;

public class DataChampionshipClub : DataItem
{
	public int Position;
	public string Name;
	public int MatchesPlayed;
	public int MatchesWon;
	public int MatchesDraw;
	public int MatchesLost;
	public int GoalsFor;
	public int GoalsAgainst;
	public int GoalsDifference;
	public int Points;
	public Color PlaceColor;
	public Countries CountryEnum;
	public Texture2D CountryTexture;

	public List<DataLastMatchesEstimation> Form = new List<DataLastMatchesEstimation>();
	public DataChampionshipClub() { }

	public DataChampionshipClub( ISFSObject data ) : base( data ) { }

	public override void ReadData( ISFSObject data )
	{
		base.ReadData( data );
		Position = data.GetInt( "position" );
		// Positions 1 to 4 are blue and 5 to 7 green. Every other value, including 0 or negatives,
		// falls to gray.
		switch( Position )
		{
			case 1:
			case 2:
			case 3:
			case 4:
				PlaceColor = GameColor.BlueTournament;
				break;
			case 5:
			case 6:
			case 7:
				PlaceColor = GameColor.GreenTournament;
				break;
			default:
				PlaceColor = GameColor.GrayTournament;
				break;
		}
		Name = data.GetUtfString( "name" );
		CountryEnum = data.GetEnum<Countries>( "country" );
		MatchesPlayed = data.GetInt( "matchesplayed" );
		MatchesWon = data.GetInt( "matcheswon" );
		MatchesDraw = data.GetInt( "matchesdraw" );
		MatchesLost = data.GetInt( "matcheslost" );
		GoalsFor = data.GetInt( "goalsfor" );
		GoalsAgainst = data.GetInt( "goalsagainst" );
		GoalsDifference = data.GetInt( "goalsdiff" );
		Points = data.GetInt( "points" );
		var results = data.GetSFSArray( "results" );
		for( int i = 0; i < results.Count; i++ )
		{
			ISFSObject result = results.GetSFSObject( i );
			var lastMatch = new DataLastMatchesEstimation();
			lastMatch.Result = (MatchResult)result.GetInt( "result" );
			// Result codes outside Win, Loose and Draw get a fully transparent colour.
			switch (lastMatch.Result)
			{
			case MatchResult.Win:
				lastMatch.FormColor = GameColor.Green;
				break;
			case MatchResult.Loose:
				lastMatch.FormColor = GameColor.Red;
				break;
			case MatchResult.Draw:
				lastMatch.FormColor = GameColor.Orange;
				break;
			default:
				lastMatch.FormColor = new Color(0, 0, 0, 0);
				break;
			}
			Form.Add( lastMatch );
		}
	}

	public void SetTexture()
	{
		// The resource name is built from the enum's name, so it depends on CountryEnum being read
		// first.
		CountryTexture = Resources.Load<Texture2D>( "Textures/Countries/24/" + CountryEnum );
	}
}

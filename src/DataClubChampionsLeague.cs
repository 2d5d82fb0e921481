/*
 * Parses one club's Champions League group row from a server object into plain properties. The
 * logo and shirt ids come from DataLogo and DataShirt objects built from nested entries.
 */
using Sfs2X.Entities.Data;
using UnityEngine;

public class DataClubChampionsLeague
{
	public DataClubChampionsLeague(ISFSObject data)
	{
		Id = data.GetLong("id");
		// The group is the first character of the "group" string.
		Group = data.GetUtfString("group")[0];
        Position = data.GetInt("position");
		Name = data.GetUtfString("name");
		Logo = new DataLogo(data.GetSFSObject("logo")).Id;
		HomeShirt = new DataShirt(data.GetSFSObject("shirthome")).Id;
		AwayShirt = new DataShirt(data.GetSFSObject("shirtaway")).Id;
		Country = data.GetEnum<Countries>("country");
		IsBot = data.GetBool("isbot");
		Wins = data.GetInt("wins");
		Draws = data.GetInt("draws");
		Looses = data.GetInt("looses");
		Goals = data.GetInt("goals");
		Points = data.GetInt("points");
		// The game count is derived from the results rather than read: 5 wins, 2 draws and 1 loss
		// give 8.
		AllGames = Wins + Draws + Looses;
	}

    public int Position { get; set; }
	public char Group { get; set; }
	public long Id { get; set; }
	public string Name { get; set; }
	public int Logo { get; set; }
	public int HomeShirt { get; set; }
	public int AwayShirt { get; set; }
	public bool IsBot { get; set; }
	public Countries Country { get; set; }

	/// <summary>
	/// The constructor does not set these textures.
	/// </summary>
	public Texture2D HomeShirtTex { get; set; }
	public Texture2D AwayShirtTex { get; set; }
	public Texture2D LogoTex { get; set; }
	public Texture2D CountryFlag { get; set; }

	public int Wins { get; set; }
	public int Draws { get; set; }
	public int Looses { get; set; }
	public int Goals { get; set; }
	public int Points { get; set; }
	public int AllGames { get; set; }
}

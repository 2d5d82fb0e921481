/// <summary>
/// One row of the league table: matches played, won, drawn, lost, goals for/against, goal
/// difference (worked out by the table) and points.
/// </summary>
public class LeaderboardClub
{
	public int clubId;
	public int position;
	public int mp;
	public int w;
	public int d;
	public int l;
	public int gf;
	public int ga;
	public int gd;
	public int pt;
}

/// <summary>
/// Club staff member, hired or on offer; filled from the club's "staff" array.
/// </summary>
public class Personal
{
	public long staffId;
	public PersonalPositions type;
	public string name;
	public Countries country;
	public int level;
	public long salary;
	public long marketValue;
	public double levelUpCost;
	public bool isHired;
	/// <summary>
	/// While upgrading, startTime and endTime are the upgrade's unix seconds.
	/// </summary>
	public bool upgrading;
	public long startTime;
	public long endTime;
}

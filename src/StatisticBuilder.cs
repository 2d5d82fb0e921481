using Sfs2X.Entities.Data;

/// <summary>
/// One side's statistics of a finished match, in percent.
/// </summary>
public class StatisticBuilder
{
	public int Possession;
	public int AccuracyPass;
	public int AccuracyShot;

	public StatisticBuilder(ISFSObject data)
	{
		if (data == null)
			return;
		Possession = data.GetInt("possession");
		AccuracyPass = data.GetInt("passaccuracy");
		AccuracyShot = data.GetInt("shotsaccuracy");
	}
}

/// <summary>
/// A footballer's match statistics: matches, goals, passes and cards.
/// </summary>
public class UIStatsTable : UnityEngine.MonoBehaviour
{
	public UILabel LabelMatches;
	public UILabel LabelGoals;
	public UILabel LabelPasses;
	public UILabel LabelYellowCards;
	public UILabel LabelRedCards;

	/// <summary>
	/// An unknown footballer leaves the table as it is.
	/// </summary>
	public void Repaint(long footballerId)
	{
		DataFootballer data;
		if (!DataFootballer.All.TryGetValue(footballerId, out data))
			return;
		LabelMatches.SetValueIfNotNull(data.Matches.ToString(Utils.CultureInvariant));
		LabelGoals.SetValueIfNotNull(data.Goals.ToString(Utils.CultureInvariant));
		LabelPasses.SetValueIfNotNull(data.Passes.ToString(Utils.CultureInvariant));
		LabelYellowCards.SetValueIfNotNull(data.YellowCards.ToString(Utils.CultureInvariant));
		LabelRedCards.SetValueIfNotNull(data.RedCards.ToString(Utils.CultureInvariant));
	}
}

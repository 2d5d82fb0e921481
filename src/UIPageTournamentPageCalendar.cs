using System.Linq;
using UnityEngine;

/// <summary>
/// Calendar page of the tournament tab (page 2): marks the days of the club's matches on the calendar and lists
/// the matches, oldest first, as rows that show the score or the start time and open the match.
/// </summary>
public class UIPageTournamentPageCalendar : MonoBehaviour
{
	public UICalendar Calendar;
	public UIGrid GridMatches;
	public GameObject PrefabMatch;
	public Color MarkColor = Color.green;

	void OnEnable()
	{
		foreach (Transform child in GridMatches.GetChildList())
		{
			NGUITools.Destroy(child.gameObject);
		}
		foreach (DataMatch match in DataMatch.All.Values.OrderBy(m => m.DateTimeStart))
		{
			Calendar.AddMark(match.DateTimeStart.ToLocalTime().Date, MarkColor);
			UIMatchInCalendar row = Instantiate(PrefabMatch).GetComponent<UIMatchInCalendar>();
			GridMatches.AddChild(row.transform);
			row.transform.localScale = Vector3.one;
			row.Data = match;
		}
		GridMatches.Reposition();
	}
}

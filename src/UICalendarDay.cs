/*
 * A single day cell in the calendar grid. Setting date writes the day number and picks a text
 * colour. Every frame, Update shows or hides the marker sprite from the selected and marked flags.
 */
using System;
using UnityEngine;

[ExecuteInEditMode]
public class UICalendarDay : MonoBehaviour
{
	#region NEW!!! Public members
	public UILabel label;
	public Color regularColor;
	public Color weekendColor;
	public Color inactiveColor;

	public UISprite marker;
	public string markerSpriteName;
	public string selectedSpriteName;

	public bool marked;
	public bool selected;

	public DateTime date
	{
		get { return _date;}
		set {
			_date = value;
			label.text = value.Day.ToString(Utils.CultureInvariant);
			// Checks run in order: days before the server's date always use inactiveColor, even on
			// weekends. Saturday and Sunday use weekendColor, and all other days use regularColor.
			if (value.Date < SmartFoxConnector.ServerTime.Date)
			{
				label.color = inactiveColor;
				// гасит 
			}
			else if (value.DayOfWeek == DayOfWeek.Sunday || value.DayOfWeek == DayOfWeek.Saturday)
			{
				label.color = weekendColor;
			}
			else
			{
				label.color = regularColor;
			}
		}
	}

	private void Start()
	{
	}

	/// <summary>
	/// Selected wins over marked. Fields are written only when they differ, to avoid needless
	/// widget updates. Because of ExecuteInEditMode, this also runs in the editor.
	/// </summary>
	private void Update()
	{
		if (selected)
		{
			if (!marker.enabled)
				marker.enabled = true;
			if (marker.spriteName != selectedSpriteName)
				marker.spriteName = selectedSpriteName;

		}
		else if (marked)
		{
			if (!marker.enabled)
				marker.enabled = true;
			if (marker.spriteName != markerSpriteName)
				marker.spriteName = markerSpriteName;
		}
		else if(marker.enabled)
		{
			marker.enabled = false;
		}
	}

	#endregion

	#region NEW!!! Private members
	private DateTime _date;

	#endregion
}

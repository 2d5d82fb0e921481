/*
 * A three-view date picker for NGUI: a 42-cell day grid, a 12-month grid and an 11-year grid, each
 * on its own widget. SetDate stores the selected date and mode, then rebuilds the matching grid.
 * Each rebuild refills _buttons, which maps every cell object to its date, so click handlers can
 * turn the clicked object back into a date. The selectors and click handlers play the outgoing
 * widget's tweens backward and the incoming widget's tweens forward before switching mode. The
 * tween-finished callbacks then hide every widget that no longer matches the mode.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using Random = UnityEngine.Random;

/// <summary>
/// Events are raised after the internal date and grid have been updated, so handlers see the new
/// state.
/// </summary>
public class UICalendar : MonoBehaviour
{
	#region NEW!!! Nested types

	public enum Mode
	{
		Days,
		Month,
		Year
	}

	#endregion
	
	#region NEW!!! Public members

	public Font TrueTypeFont;
	public UIAtlas Atlas;
	public UIWidget WidgetDays;
	public UILabel LabelDaysTitle;
	public UILabel[] LabelsWeekDays;
	public UIGrid GridDays;
	public UIWidget WidgetMonths;
	public UILabel LabelMonthsTitle;
	public UIGrid GridMonths;
	public UIWidget WidgetYears;
	public UILabel LabelYearsTitle;
	public UIGrid GridYears;
	public GameObject dayPrefab;
	public event Action<DateTime> DayClickEvent;
	public event Action<DateTime> MonthClickEvent;
	public event Action<DateTime> YearClickEvent;
	public event Action OnDayClickEvent;
	/// <summary>
	/// Keys are compared as exact DateTime values, and grid cells are always at midnight, so a mark
	/// whose key has a time part never lights a cell.
	/// </summary>
	public readonly Dictionary<DateTime, Color> Marks = new Dictionary<DateTime, Color>();

	private void Awake()
	{
	}

	private void Start()
	{
		// Snaps the current mode's tweens to their end so that widget starts fully shown without
		// animating. _mode is Days unless set before Start.
		switch (_mode) {
			case Mode.Days:
				foreach (var tween in WidgetDays.GetComponents<UITweener>()) {
					tween.tweenFactor = 1.0f;
				}
				break;
			case Mode.Month:
				foreach (var tween in WidgetMonths.GetComponents<UITweener>()) {
					tween.tweenFactor = 1.0f;
				}
				break;
			case Mode.Year:
				foreach (var tween in WidgetYears.GetComponents<UITweener>()) {
					tween.tweenFactor = 1.0f;
				}
				break;
		}

		SetDate(DateTime.Today, _mode);

		// The initial selection is reported only to handlers subscribed before Start runs.
		if (DayClickEvent != null && _mode == Mode.Days)
		{
			DayClickEvent(_date);
			if (OnDayClickEvent != null) {
				OnDayClickEvent();
			}
		}
	}

	private void OnEnable ()
	{
		_currenTime = DateTime.Today;
	}

	/// <summary>
	/// Also the entry point for outside callers. Only the grid for the new mode is rebuilt, and
	/// _buttons then refers to that grid alone.
	/// </summary>
	public void SetDate(DateTime dateTime, Mode mode)
	{
		_date = dateTime;
		_mode = mode;
		switch (_mode) {
			case Mode.Days:
				ShowDays();
				break;
			case Mode.Month:
				ShowMonths();
				break;
			case Mode.Year:
				ShowYears();
				break;
		}
	}

	public void AddMark(DateTime date, Color color)
	{
		Marks.Update(date, color);
		if (_mode == Mode.Days)
		{
			// Every visible cell is touched, leading and trailing days of other months included.
			if (_buttons.ContainsValue(date))
			{
				foreach (var button in _buttons)
				{
					if (button.Value != date)
						continue;
					var day = button.Key.GetComponent<UICalendarDay>();
					day.marked = true;
				}
			}
		}
	}

	public void RemoveMark(DateTime date)
	{
		if (Marks.ContainsKey(date))
		{
			Marks.Remove(date);
		}
		// The Marks entry is removed in every mode, but cells are only updated when the day grid
		// is showing.
		if (_mode == Mode.Days)
		{
			if (_buttons.ContainsValue(date))
			{
				foreach (var button in _buttons)
				{
					if (button.Value != date)
						continue;
					var day = button.Key.GetComponent<UICalendarDay>();
					day.marked = false;
				}
			}
		}
	}

	#endregion

	#region NEW!!! Private members

	private DateTime _date;
	private Mode _mode;

	/// <summary>
	/// Builds six full weeks starting on the culture's first day of week. Titles and weekday names
	/// use ru-RU.
	/// </summary>
	private void ShowDays()
	{
		var beginOfMonth = new DateTime(_date.Year, _date.Month, 1);
		var russianCulture = new CultureInfo("ru-RU");
		
		var firstDayOfWeek = russianCulture.DateTimeFormat.FirstDayOfWeek;
		LabelDaysTitle.text = beginOfMonth.ToString("yyyy MMMM", russianCulture).ToUpper(russianCulture);
		var dayOfWeek = (int)firstDayOfWeek;
		foreach (var label in LabelsWeekDays)
		{
			// Wraps the weekday index into 0..6. For example, a start of 1 over seven labels gives
			// 1,2,3,4,5,6,0.
			if (dayOfWeek > 6) dayOfWeek -= 7;

			label.text = russianCulture.DateTimeFormat.GetAbbreviatedDayName((DayOfWeek)dayOfWeek);
			dayOfWeek++;
		}

		var firstFullDay = beginOfMonth;
		// A full leading week is added here, so the grid always begins with at least one day of
		// the previous month.
		if (beginOfMonth.DayOfWeek == firstDayOfWeek)
		{
			// month begins on the first day of week - go back 1 week
			firstFullDay = firstFullDay.AddDays(-7);
		}
		else
		{
			// go back to the first day of week
			var fill = (int)beginOfMonth.DayOfWeek - (int)firstDayOfWeek;
			// Example: the week starts on Monday (1) and the month starts on Sunday (0). fill is
			// -1, which becomes 6, so the grid starts six days back on a Monday.
			if (fill < 0) fill = fill + 7;
			firstFullDay = firstFullDay.AddDays(-fill);
		}

		// Old cells are destroyed and the map is cleared before refilling, so _buttons never holds
		// stale objects.
		foreach (Transform child in GridDays.GetChildList()) {
			NGUITools.Destroy(child.gameObject);
		}
		_buttons.Clear();

		var date = firstFullDay;

		// 42 = 6 rows of 7, enough for any month after the leading offset of up to 7 days.
		for (var i = 0; i < 42; i++)
		{
			Color color;
			var day = CreateDay(date, Marks.TryGetValue(date, out color));
			_buttons.Add(day.gameObject, date);
			date = date.AddDays(1);
		}
		GridDays.Reposition();
	}

	private void ShowMonths()
	{
		LabelMonthsTitle.text = _date.ToString("yyyy").ToUpper();
		foreach (Transform child in GridMonths.GetChildList())
		{
			NGUITools.Destroy(child.gameObject);
		}
		_buttons.Clear();
		for (var i = 1; i < 13; i++)
		{
			var dt = new DateTime(_date.Year, i, 1);
			_buttons.Add(CreateMonth(dt), dt);
		}
		GridMonths.Reposition();
	}

	/// <summary>
	/// The range is inclusive, so the grid shows 11 years starting at the selected year.
	/// </summary>
	private void ShowYears()
	{
		var firstYear = _date.Year;
		var lastYear = firstYear + 10;
		LabelYearsTitle.text = string.Format("{0} -- {1}", 
		                                     firstYear.ToString(Utils.CultureInvariant),
		                                     lastYear.ToString(Utils.CultureInvariant)).ToUpper();
		foreach (Transform child in GridYears.GetChildList())
		{
			NGUITools.Destroy(child.gameObject);
		}

		_buttons.Clear();
		for (var i = firstYear; i <= lastYear; i++)
		{
			var dt = new DateTime(i, 1, 1);
			_buttons.Add(CreateYear(dt), dt);
		}
		GridYears.Reposition();

	}

	public void GotoNext()
	{
		switch (_mode) {
			case Mode.Days:
				SetDate(_date.AddMonths(1), _mode);
				break;
			case Mode.Month:
				SetDate(_date.AddYears(1), _mode);
				break;
			case Mode.Year:
				// Paging in year view moves by the 11 years the grid shows.
				SetDate(_date.AddYears(11), _mode);
				break;
		}
	}

	public void GotoPrev()
	{
		switch (_mode) {
			case Mode.Days:
				SetDate(_date.AddMonths(-1), _mode);
				break;
		case Mode.Month:
			SetDate(_date.AddYears(-1), _mode);
			break;
		case Mode.Year:
			SetDate(_date.AddYears(-11), _mode);
			break;
		}
	}

	public void GotoMonthSelector()
	{
		// Days leaves and months enter. SetDate runs last, so the month grid is built while its
		// tween is playing.
		foreach (var tween in WidgetDays.GetComponents<UITweener>()) {
			tween.Play(false);
		}
		NGUITools.SetActive(WidgetMonths.gameObject, true);
		foreach (var tween in WidgetMonths.GetComponents<UITweener>()) {
			tween.Play(true);
		}
		SetDate(_date, Mode.Month);
	}

	public void GotoYearSelector()
	{
		foreach (var tween in WidgetMonths.GetComponents<UITweener>()) {
			tween.Play(false);
		}
		NGUITools.SetActive(WidgetYears.gameObject, true);
		foreach (var tween in WidgetYears.GetComponents<UITweener>()) {
			tween.Play(true);
		}
		SetDate(_date, Mode.Year);
	}

	/// <summary>
	/// The prefab must carry UICalendarDay, UIEventTrigger and UIWidget. A cell is selected only
	/// when its date exactly equals _date.
	/// </summary>
	private UICalendarDay CreateDay(DateTime date, bool marked = false)
	{
		var go = Instantiate(dayPrefab);
		GridDays.AddChild(go.transform);
		go.transform.localScale = Vector3.one;
		var day = go.GetComponent<UICalendarDay>();
		var trigger = go.GetComponent<UIEventTrigger>();
		var widget = go.GetComponent<UIWidget>();

		trigger.onClick.Add(new EventDelegate(OnDayClick));
		day.date = date;
		day.selected = date == _date;
		day.marked = marked;
		// Sizes each cell to the grid cell so the layout from Reposition lines up.
		widget.width = (int)GridDays.cellWidth;
		widget.height = (int)GridDays.cellHeight;
		return day;
	}
		// ReSharper disable once UnusedMember.Local
	private UISprite CreateMark(UIWidget w, Color clr, string spriteName = "CalendarCircleCheckmark")
	{
		// Depth is two above the target widget so the sprite draws over it.
		var markerGo = new GameObject("mark") { layer = 8 };
		var mt = markerGo.transform;
		mt.parent = w.transform;
		mt.localScale = Vector3.one;
		mt.localPosition = Vector3.zero;
		var mark = markerGo.AddComponent<UISprite>();
		mark.width = w.width;
		mark.height = w.height;
		mark.depth = w.depth + 2;
		mark.atlas = Atlas;
		mark.spriteName = spriteName;
		mark.color = clr;
		return mark;
	}

	private GameObject CreateMonth(DateTime d)
	{
		var go = new GameObject("month") { layer = 8 };
		var gt = go.transform;
		var widget = go.AddComponent<UIWidget>();
		widget.pivot = UIWidget.Pivot.TopLeft;
		widget.width = (int)GridMonths.cellWidth;
		widget.height = (int)GridMonths.cellHeight;
		widget.depth = 2;
		NGUITools.UpdateWidgetCollider(go.AddComponent<BoxCollider2D>(), false);
		var labelGo = new GameObject("label") { layer = 8 };
		var label = labelGo.AddComponent<UILabel>();
		label.pivot = UIWidget.Pivot.Center;
		label.width = widget.width;
		label.height = widget.height;
		label.depth = widget.depth + 1;
		label.trueTypeFont = TrueTypeFont;
		label.keepCrispWhenShrunk = UILabel.Crispness.Always;
		label.fontSize = 49;
		// Month names come from Utils.CultureInvariant, not the ru-RU culture used in the day
		// view.
		label.text = Utils.CultureInvariant.DateTimeFormat.GetAbbreviatedMonthName(d.Month);
		label.color = new Color(56/255.0f, 56/255.0f, 56/255.0f);
		labelGo.transform.parent = gt;
		// The widget pivot is top-left, so half the width and minus half the height put the
		// centred label in the middle of the cell.
		labelGo.transform.localPosition = new Vector3(widget.width / 2, -widget.height / 2, 0);

		var trigger = go.AddComponent<UIEventTrigger>();
		trigger.onClick.Add(new EventDelegate(OnMonthClick));

		GridMonths.AddChild(gt);
		gt.localScale = Vector3.one;
		return go;
	}

	private GameObject CreateYear(DateTime d)
	{
		var go = new GameObject("year") { layer = 8 };
		var gt = go.transform;
		var widget = go.AddComponent<UIWidget>();
		widget.pivot = UIWidget.Pivot.TopLeft;
		widget.width = (int)GridYears.cellWidth;
		widget.height = (int)GridYears.cellHeight;
		widget.depth = 2;
		NGUITools.UpdateWidgetCollider(go.AddComponent<BoxCollider2D>(), false);
		var labelGo = new GameObject("label") {layer = 8};
		var label = labelGo.AddComponent<UILabel>();
		label.pivot = UIWidget.Pivot.Center;
		label.width = widget.width;
		label.height = widget.height;
		label.depth = widget.depth + 1;
		label.trueTypeFont = TrueTypeFont;
		label.keepCrispWhenShrunk = UILabel.Crispness.Always;
		label.fontSize = 49;
		label.text = d.Year.ToString(Utils.CultureInvariant);
		label.color = new Color(56 / 255.0f, 56 / 255.0f, 56 / 255.0f);
		labelGo.transform.parent = gt;
		labelGo.transform.localPosition = new Vector3(widget.width / 2, -widget.height / 2, 0);
		var trigger = go.AddComponent<UIEventTrigger>();
		trigger.onClick.Add(new EventDelegate(OnYearClick));

		GridYears.AddChild(gt);
		gt.localScale = Vector3.one;
		return go;
	}
	
	public void OnDayClick()
	{
		// The clicked cell is found through UIEventTrigger.current. A cell missing from _buttons
		// is ignored.
		var go = UIEventTrigger.current.gameObject;
		DateTime d;
		if (!_buttons.TryGetValue(go, out d)) return;

		// A date in another month rebuilds the whole grid around it. A date in the same month only
		// moves the selection flags.
		if (_date.Year != d.Year || _date.Month != d.Month)
		{
			// another month pushed
			SetDate(d, _mode);
		}
		else
		{
			//same month  - recalculate days
			_date = d;
			if (_mode == Mode.Days)
			{
				foreach (var button in _buttons)
				{
					var day = button.Key.GetComponent<UICalendarDay>();
					day.selected = button.Value == _date;
				}
			}
		}

		if (DayClickEvent != null) DayClickEvent(_date);
		if (OnDayClickEvent != null) OnDayClickEvent();
	}

	public void OnMonthClick()
	{
		foreach (var tween in WidgetMonths.GetComponents<UITweener>()) {
			tween.Play(false);
		}
		NGUITools.SetActive(WidgetDays.gameObject, true);
		foreach (var tween in WidgetDays.GetComponents<UITweener>()) {
			tween.Play(true);
		}
		


		var go = UIEventTrigger.current.gameObject;
		DateTime d;
		if (!_buttons.TryGetValue(go, out d)) return;

		// another month pushed
		var newDate = new DateTime(d.Year, d.Month, 1);
		// Clamps the kept day to the new month's length. For example, Jan 31 and a click on
		// February in a non-leap year gives min(28,31)-1 = 27, so Feb 1 + 27 days = Feb 28.
		newDate = newDate.AddDays((Math.Min(DateTime.DaysInMonth(d.Year, d.Month), _date.Day) - 1));
		_date = newDate;
		
		SetDate(_date, Mode.Days);

		if (MonthClickEvent != null) MonthClickEvent(_date);
	}

	public void OnYearClick()
	{
		foreach (var tween in WidgetYears.GetComponents<UITweener>()) {
			tween.Play(false);
		}
		NGUITools.SetActive(WidgetMonths.gameObject, true);
		foreach (var tween in WidgetMonths.GetComponents<UITweener>()) {
			tween.Play(true);
		}


		var go = UIEventTrigger.current.gameObject;
		DateTime d;
		if (!_buttons.TryGetValue(go, out d)) return;

		// another year pushed
		var newDate = new DateTime(d.Year, _date.Month, 1);
		// Keeps the month and clamps the day the same way. For example, Feb 29 2024 and a click on
		// 2025 gives min(28,29)-1 = 27, which is Feb 28 2025.
		newDate = newDate.AddDays((Math.Min(DateTime.DaysInMonth(d.Year, _date.Month), _date.Day) - 1));
		_date = newDate;

		SetDate(_date, Mode.Month);

		if (YearClickEvent != null) YearClickEvent(_date);
	}

	public void OnDaysTweenersFinished()
	{
		// The mode has already changed by the time the outgoing tween ends. So here the day widget
		// is hidden after it animates out, and it stays visible when Days is current.
		if (_mode != Mode.Days) {
			NGUITools.SetActive(WidgetDays.gameObject, false);
		}
	}

	public void OnMonthsTweenersFinished()
	{
		if (_mode != Mode.Month) {
			NGUITools.SetActive(WidgetMonths.gameObject, false);
		}
	}

	public void OnYearsTweenersFinished()
	{
		if (_mode != Mode.Year) {
			NGUITools.SetActive(WidgetYears.gameObject, false);
		}
	}

	#endregion

	#region NEW!!! Private fields

	private DateTime _currenTime = DateTime.Today;

	/// <summary>
	/// Maps each cell GameObject of the current grid to the date it stands for.
	/// </summary>
	private readonly Dictionary<GameObject, DateTime> _buttons = new Dictionary<GameObject, DateTime>();

	#endregion
}

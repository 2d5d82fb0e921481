using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

/// <summary>
/// Shared helpers: number and time formatting, dictionary add-or-replace, building names.
/// </summary>
public static class Utils
{
	public static readonly CultureInfo CultureInvariant = CultureInfo.InvariantCulture;

	private const string RandomChars = "abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789";

	#region Числа и строки

	/// <summary>
	/// Short money text: 950, 8.5 K, 1.2 M, 3 B; with currency the euro sign goes first ("€ 8 K").
	/// </summary>
	public static string ToHumanReadableString(this long value, bool currency = true)
	{
		long abs = Math.Abs(value);
		string text;
		if (abs >= 1000000000)
			text = (value / 1e9).ToString("0.#", CultureInvariant) + " B";
		else if (abs >= 1000000)
			text = (value / 1e6).ToString("0.#", CultureInvariant) + " M";
		else if (abs >= 1000)
			text = (value / 1e3).ToString("0.#", CultureInvariant) + " K";
		else
			text = value.ToString(CultureInvariant);
		return currency ? "€ " + text : text;
	}

	public static string ToHumanReadableString(this int value, bool currency = true)
	{
		return ToHumanReadableString((long)value, currency);
	}

	/// <summary>
	/// Cuts s to maxLength characters and appends the ellipsis; shorter text is returned as is.
	/// </summary>
	public static string Crop(string s, int maxLength, string ellipsis)
	{
		if (string.IsNullOrEmpty(s) || s.Length <= maxLength)
			return s;
		return s.Substring(0, maxLength) + ellipsis;
	}

	/// <summary>
	/// Latin letters and digits, used for generated guest logins.
	/// </summary>
	public static string GenerateRandomString(int length)
	{
		var sb = new StringBuilder(length);
		for (int i = 0; i < length; i++)
			sb.Append(RandomChars[UnityEngine.Random.Range(0, RandomChars.Length)]);
		return sb.ToString();
	}

	/// <summary>
	/// Adds the key or replaces its value.
	/// </summary>
	public static void Update<TKey, TValue>(this Dictionary<TKey, TValue> dict, TKey key, TValue value)
	{
		dict[key] = value;
	}
	#endregion

	#region Время

	/// <summary>
	/// Unix seconds to DateTime; with utc the result stays in UTC (as ServerTime is), otherwise it
	/// is turned into local time.
	/// </summary>
	public static DateTime UnixTimeStampToDateTime(long unixTimeStamp, bool utc)
	{
		DateTime dt = DateTimeOffset.FromUnixTimeSeconds(unixTimeStamp).UtcDateTime;
		return utc ? dt : dt.ToLocalTime();
	}

	/// <summary>
	/// At most "parts" units from the largest non-zero one, e.g. "2d 3h 15m" for parts 3.
	/// </summary>
	public static string ToReadableString(TimeSpan span, int parts)
	{
		string[] units = { Localization.Get("d"), Localization.Get("h"), Localization.Get("m"), Localization.Get("s") };
		var result = new List<string>();
		int[] values = SpanParts(span);
		int first = FirstPart(values);
		for (int i = first; i < values.Length && result.Count < parts; i++)
			result.Add(values[i].ToString(CultureInvariant) + units[i]);
		return string.Join(" ", result.ToArray());
	}

	/// <summary>
	/// Clock style with spaces, e.g. "02 : 15 : 09"; days are shown only when there are any, and
	/// at most "parts" fields are written.
	/// </summary>
	public static string ToStringWithSpaces(TimeSpan span, int parts)
	{
		var result = new List<string>();
		int[] values = SpanParts(span);
		for (int i = values[0] > 0 ? 0 : 1; i < values.Length && result.Count < parts; i++)
			result.Add(values[i].ToString("00", CultureInvariant));
		return string.Join(" : ", result.ToArray());
	}

	private static int[] SpanParts(TimeSpan span)
	{
		if (span.Ticks < 0)
			span = TimeSpan.Zero;
		return new[] { span.Days, span.Hours, span.Minutes, span.Seconds };
	}

	private static int FirstPart(int[] values)
	{
		int i = 0;
		while (i < values.Length - 1 && values[i] == 0)
			i++;
		return i;
	}
	#endregion

	#region Игровые названия

	/// <summary>
	/// Localized name of a staff position; the key is the position name.
	/// </summary>
	public static string GetAssistantPositionName(PersonalPositions position)
	{
		return Localization.Get(position.ToString());
	}

	/// <summary>
	/// Server building codes: 1 hospital, 2 parking, 3 restaurant, 4 school, 5 stadium, 6 shop,
	/// 7 training; the keys are the titles UIBuilding shows.
	/// </summary>
	public static string BuildingTypeToLocalizedString(byte building)
	{
		switch (building)
		{
			case 1: return Localization.Get("Hospital");
			case 2: return Localization.Get("Parking");
			case 3: return Localization.Get("Restaurant");
			case 4: return Localization.Get("School");
			case 5: return Localization.Get("Stadium");
			case 6: return Localization.Get("Shop");
			case 7: return Localization.Get("Training");
			default: return string.Empty;
		}
	}

	/// <summary>
	/// Current level of the building with that server code.
	/// </summary>
	public static int BuildingTypeToLevel(byte building)
	{
		Infrastructure inf = DataClub.infrastructure;
		switch (building)
		{
			case 1: return inf.hospitalLevel;
			case 2: return inf.parkingLevel;
			case 3: return inf.foodLevel;
			case 4: return inf.schoolLevel;
			case 5: return inf.stadiumLevel;
			case 6: return inf.shopLevel;
			case 7: return inf.trainingRoomLevel;
			default: return 0;
		}
	}
	#endregion
}

using System;
using System.Collections.Generic;
using Sfs2X.Entities.Data;

/// <summary>
/// Wire helpers for server objects: enums as bytes, dates as unix milliseconds (UTC), and arrays
/// of objects read into their type's registry.
/// </summary>
public static class SFSObjectExtensions
{
	public static T GetEnum<T>(this ISFSObject data, string key) where T : struct
	{
		return (T)Enum.ToObject(typeof(T), data.GetByte(key));
	}

	public static void PutEnum(this ISFSObject data, string key, Enum value)
	{
		data.PutByte(key, (byte)Convert.ToInt32(value));
	}

	public static DateTime GetDateTime(this ISFSObject data, string key)
	{
		return DateTimeOffset.FromUnixTimeMilliseconds(data.GetLong(key)).UtcDateTime;
	}

	/// <summary>
	/// Local times are turned into UTC first; unspecified ones are taken as UTC.
	/// </summary>
	public static void PutDateTime(this ISFSObject data, string key, DateTime value)
	{
		if (value.Kind == DateTimeKind.Local)
			value = value.ToUniversalTime();
		data.PutLong(key, new DateTimeOffset(DateTime.SpecifyKind(value, DateTimeKind.Utc)).ToUnixTimeMilliseconds());
	}

	public static TimeSpan GetTimeSpan(this ISFSObject data, string key)
	{
		return TimeSpan.FromMilliseconds(data.GetLong(key));
	}

	/// <summary>
	/// Each element is read through T's ISFSObject constructor, which registers it in
	/// DataFootballer.All; the ids come back in array order.
	/// </summary>
	public static List<long> GetArrayOfIndexedFootballers<T>(this ISFSObject data, string key) where T : DataFootballer
	{
		var ids = new List<long>();
		foreach (ISFSObject item in Items(data, key))
			ids.Add(((T)Activator.CreateInstance(typeof(T), item)).Id);
		return ids;
	}

	public static List<int> GetArrayOfIndexedObjects<T>(this ISFSObject data, string key) where T : DataItem
	{
		var ids = new List<int>();
		foreach (ISFSObject item in Items(data, key))
			ids.Add(((T)Activator.CreateInstance(typeof(T), item)).Id);
		return ids;
	}

	public static List<long> GetArrayOfIndexedObjectsLongId<T>(this ISFSObject data, string key) where T : DataItemLongId
	{
		var ids = new List<long>();
		foreach (ISFSObject item in Items(data, key))
			ids.Add(((T)Activator.CreateInstance(typeof(T), item)).Id);
		return ids;
	}

	private static IEnumerable<ISFSObject> Items(ISFSObject data, string key)
	{
		ISFSArray array = data.GetSFSArray(key);
		if (array == null)
			yield break;
		for (int i = 0; i < array.Count; i++)
			yield return array.GetSFSObject(i);
	}
}

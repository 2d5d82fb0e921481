/*
 * Models one club building whose upgrades run on a server timer, and keeps every known building in
 * the static All map keyed by Id. Upgrade, SpeedUpBuilding and CheckState send "building.*"
 * requests. HandleServerExtensionResponce routes the replies to HandleUpgrade, which refreshes the
 * fields and raises the events. Tick, called for every building through TickAll, counts the
 * remaining time down against the server clock. When it reaches zero, Tick asks the server for the
 * state once. The _isChecking flag ties these together: CheckState sets it, HandleUpgrade clears
 * it, and while it is set, further checks and speed-ups are suppressed.
 */
using System;
using System.Collections.Generic;
using Sfs2X.Entities.Data;
using UnityEngine;
using Random = UnityEngine.Random;

public class DataBuilding : DataItem
{


	public static readonly Dictionary<int, DataBuilding> All = new Dictionary<int, DataBuilding>();
	public static readonly string[] Titles = {
      "Hospital",
      "Parking",
      "Restaurant",
      "School",
      "Stadium",
      "Store",
      "Training field"
     };
	/// <summary>
	/// Russian descriptions that line up with Titles by index, plus one extra trailing entry.
	/// </summary>
	public static readonly string[] Descriptions = {
      "Ускоряет восстановление игроков после травмы. Чем выше уровень постройки, тем быстрее игрок сможет вновь принимать участие в матчах.",
      
      "Увеличение дохода после игр. Чем больше парковочных мест, тем выше посещаемость, а, следовательно, и доход от матча.",

      "Увеличение дохода после игр. Чем выше уровень ресторана, тем выше доход от матча.",

      "В школе воспитываются молодые игроки. Каждый сезон 2 молодых игрока из школы переходят вам в команду. Чем выше уровень школы, тем выше мастерством этих игроков.",

      "На стадионе команда принимает домашние матчи. Чем больше посещаемость у стадиона, тем больше болельщиков он может вместить.",

      "Увеличение дохода после игр. В магазине болельщики могут приобрести атрибутику любимой команды, соответственно пополнить ее бюджет.",

      "Необходимая составляющая результативных тренировок. Чем выше уровень тренировочного поля команды, тем эффективнее она может развиваться.",
      "NON-INITIALIZED"
     };

	public static event Action<DataBuilding> LevelUpEvent;

	public BuildingTypes BuildingType = BuildingTypes.None;

	public int Level;

	public int Capacity;

	public bool IsBuilding;

	public DateTime BuildStartedAt;

	public DateTime BuildEndsAt;

	public long SpeedUpCostMoney;

	public long SpeedUpCostToken;

	public long UpgradeCost;

	public TimeSpan UpgradeTime;

	public TimeSpan UpgradeTimeCurrent;

	/// <summary>
	/// Fills a locally generated building. Id is the current count of All. The type cycles through
	/// values 0 to 6 via Mathf.Repeat, so Id 9 gives type value 2 and level 10. About half of these
	/// start a ten-second build from the current server time.
	/// </summary>
	public DataBuilding()
	{
		Id = All.Count;
		BuildingType = (BuildingTypes)(int)Mathf.Repeat(Id, 7);
		Level = 1 + Id;
		UpgradeCost = 1183130;
		UpgradeTime = TimeSpan.FromSeconds(10);
		IsBuilding = Random.Range(0, 2) == 1;
		SpeedUpCostMoney = Random.Range(1000, 100000);
		SpeedUpCostToken = Random.Range(100, 1000);
		if (IsBuilding)
		{
			BuildStartedAt = SmartFoxConnector.ServerTime;
			BuildEndsAt = BuildStartedAt + UpgradeTime;
			UpgradeTimeCurrent = UpgradeTime;
		}
		// Registers the new building in All under its Id.
		Utils.Update(All, Id, this);
	}

	public event Action<int> BuildingUpdated;

	public DataBuilding(ISFSObject data) : base(data) { }

	public static void TickAll()
	{
		foreach (var building in All)
		{
			building.Value.Tick();
		}
	}

	public override void ReadData(ISFSObject data)
	{
		base.ReadData(data);
		BuildingType = data.GetEnum<BuildingTypes>("type");
		Level = data.GetInt("level");
		Capacity = data.GetInt("capacity");
		IsBuilding = data.GetBool("isbuilding");
		UpgradeCost = data.GetLong("updatecost");
		UpgradeTime = data.GetTimeSpan("updatetime");
		SpeedUpCostMoney = data.GetLong("speedupcostmoney");
		SpeedUpCostToken = data.GetLong("speedupcosttoken");
		// Remaining time is measured from the server clock rather than the local clock, and can
		// already be negative if the build has run out.
		if (IsBuilding)
		{
			BuildStartedAt = data.GetDateTime("buildstart");
			BuildEndsAt = BuildStartedAt + UpgradeTime;
			UpgradeTimeCurrent = BuildEndsAt - SmartFoxConnector.ServerTime;
		}
	}

	private bool _isChecking;

	public void Tick()
	{
		if (!IsBuilding)
		{
			return;
		}
		// Once the remaining time reaches zero or less, the countdown stops updating and one state
		// check is sent. Repeat ticks return early until the reply clears _isChecking.
		if (UpgradeTimeCurrent.Ticks > 0)
		{
			UpgradeTimeCurrent = BuildEndsAt - SmartFoxConnector.ServerTime;
		}
		else
		{
			if (_isChecking)
			{
				return;
			}
			CheckState();
		}
	}

	public void Upgrade()
	{
		if (IsBuilding)
		{
			return;
		}
		// Local state is set before the request goes out, so the countdown starts at once.
		// BuildingUpdated(0) reports it as a success code.
		IsBuilding = true;
		BuildStartedAt = SmartFoxConnector.ServerTime;
		BuildEndsAt = BuildStartedAt + UpgradeTime;
		UpgradeTimeCurrent = UpgradeTime;
		ISFSObject data = new SFSObject();
		data.PutInt("id", Id);
		SmartFoxConnector.Send("building.upgrade", data);
		if (BuildingUpdated != null)
		{
			BuildingUpdated(0);
		}
	}

	public void SpeedUpBuilding()
	{
		if (!IsBuilding)
		{
			return;
		}
		if (_isChecking)
		{
			return;
		}
		var data = new SFSObject();
		data.PutInt("id", Id);
		SmartFoxConnector.Send("building.speedup", data);
	}
	
	public void CheckState()
	{
		if (_isChecking)
		{
			return;
		}
		_isChecking = true;
		var data = new SFSObject();
		data.PutInt("id", Id);
		SmartFoxConnector.Send("building.checkstate", data);
	}

	/// <summary>
	/// Commands arrive without the "building." prefix used when sending. Replies for an unknown id,
	/// or without an id, are dropped silently.
	/// </summary>
	public static void HandleServerExtensionResponce(string cmd, int err, ISFSObject data)
	{
		if (data == null)
		{
			return;
		}
		DataBuilding building = null;
		var buildingId = data.GetInt("id");
		if (data.ContainsKey("id"))
		{
			All.TryGetValue(buildingId, out building);
		}
		switch (cmd)
		{
			case "checkstate":
			case "upgrade":
			case "speedup":
				if (building != null)
				{
					building.HandleUpgrade(err, data);
				}
				break;
			default:
				Debug.LogWarning("building : unknown command " + cmd + " err code " + err);
				break;
		}
	}

	private void HandleUpgrade(int err, ISFSObject data)
	{
		// Clearing the flag lets Tick and SpeedUpBuilding send requests again.
		_isChecking = false;
		int levelOld = Level;
		Level = data.GetInt("level");
		Capacity = data.GetInt("capacity");
		SpeedUpCostMoney = data.GetLong("speedupcostmoney");
		SpeedUpCostToken = data.GetLong("speedupcosttoken");
		UpgradeCost = data.GetLong("updatecost");
		UpgradeTime = data.GetTimeSpan("updatetime");
		IsBuilding = data.GetBool("isbuilding");
		if (IsBuilding)
		{
			BuildStartedAt = data.GetDateTime("buildstart");
			BuildEndsAt = BuildStartedAt + UpgradeTime;
			UpgradeTimeCurrent = BuildEndsAt - SmartFoxConnector.ServerTime;
		}
		if (BuildingUpdated != null)
		{
			BuildingUpdated(err);
		}
		// LevelUpEvent fires only when the server reports a higher level than before, and it fires
		// after BuildingUpdated.
		if (levelOld < Level && LevelUpEvent != null)
		{
			LevelUpEvent(this);
		}
	}

}

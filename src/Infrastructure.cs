using Sfs2X.Entities.Data;

/// <summary>
/// The current club's stadium and buildings, filled from the club's "infrastructure" object.
/// Building codes: 1 hospital, 2 parking, 3 food, 4 school, 5 stadium, 6 shop, 7 training.
/// Only one building is built at a time; buildingStarted/buildingEnd are unix seconds.
/// </summary>
public class Infrastructure
{
	public string name = string.Empty;
	public int seats;

	public int hospitalLevel = 1;
	public int parkingLevel = 1;
	public int foodLevel = 1;
	public int schoolLevel = 1;
	public int stadiumLevel = 1;
	public int shopLevel = 1;
	public int trainingRoomLevel = 1;

	public bool isBuildingNow;
	public byte buildingType;
	public long buildingStarted;
	public long buildingEnd;

	/// <summary>
	/// Cost of the upgrade from level i + 1 to level i + 2 (levels run 1..10); the club payload
	/// does not carry it, so the table is the game's fixed price list.
	/// </summary>
	public long[] upgradeCost = { 100000, 200000, 400000, 700000, 1100000, 1600000, 2200000, 2900000, 3700000 };

	/// <summary>
	/// Asks the server to start upgrading the building; the club update that follows starts the
	/// countdown.
	/// </summary>
	public void StartUpgrade(byte buildingType, int clubId)
	{
		ISFSObject data = new SFSObject();
		data.PutInt("id", clubId);
		data.PutByte("building", buildingType);
		SmartFoxConnector.Send("building.upgrade", data);
	}

	/// <summary>
	/// Asks the server to finish the running build at once (paid in tokens there); its club update
	/// carries the finished state, which raises the building-done alert.
	/// </summary>
	public void Boost(int clubId)
	{
		ISFSObject data = new SFSObject();
		data.PutInt("id", clubId);
		SmartFoxConnector.Send("building.speedup", data);
	}
}

/// <summary>
/// Card a footballer holds in the current match.
/// </summary>
public enum CardState
{
	None = 0,
	Yellow = 1,
	Red = 2,
}

/// <summary>
/// Sponsor contract kind as the server sends it in "contractType".
/// </summary>
public enum ContractType
{
	TV = 0,
	SHIRT = 1,
}

/// <summary>
/// Sponsor contract kind of the older DataSponsor model ("contract").
/// </summary>
public enum ContractTypes
{
	Tv = 0,
	Shirt = 1,
}

/// <summary>
/// Club buildings by server building code.
/// </summary>
public enum BuildingTypes
{
	None = 0,
	Hospital = 1,
	Parking = 2,
	Food = 3,
	School = 4,
	Stadium = 5,
	Shop = 6,
	Training = 7,
}

/// <summary>
/// Building shown by a UIBuilding panel; the names are also the icon folders Buildings/&lt;name&gt;.
/// </summary>
public enum Buildings
{
	Hospital = 1,
	Parking = 2,
	Food = 3,
	School = 4,
	Stadium = 5,
	Shop = 6,
	Training = 7,
}

/// <summary>
/// Outcome of the club's bids on a lot: no bid, leading, still in play, out.
/// </summary>
public enum BidResult
{
	None,
	Win,
	Part,
	Lost,
}

/// <summary>
/// Confirmation dialog kinds.
/// </summary>
public enum ConfirmType
{
	FootballerSell,
	FootballerSack,
	FootballerRenew,
	FootballerSave,
	TacticsSave,
	TrainingAutoAssign,
}

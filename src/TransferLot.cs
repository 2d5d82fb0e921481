using System.Linq;
using Sfs2X.Entities.Data;

/// <summary>
/// Footballer on the transfer market. Bidding runs in rounds; roundStarts/roundEnds are the
/// current round's unix seconds, and bids are ordered highest offer first.
/// </summary>
public class TransferLot
{
	public long lotId;
	public DataFootballer footballer;
	public int curRound;
	public long nextOffer;
	public long roundStarts;
	public long roundEnds;
	public Bid[] bids = new Bid[0];
	/// <summary>
	/// The server closed the lot (no more rounds).
	/// </summary>
	public bool isLotEnds;

	/// <summary>
	/// The current round is over by server time.
	/// </summary>
	public bool RoundFinished
	{
		get { return Utils.UnixTimeStampToDateTime(roundEnds, true) <= SmartFoxConnector.ServerTime; }
	}

	public static TransferLot[] FromSFSArray(ISFSArray data)
	{
		return Enumerable.Range(0, data.Count).Select(i => FromSFSObject(data.GetSFSObject(i))).ToArray();
	}

	/// <summary>
	/// The footballer is read into DataFootballer.All, as any footballer payload is.
	/// </summary>
	private static TransferLot FromSFSObject(ISFSObject from)
	{
		TransferLot lot = new TransferLot();
		lot.lotId = from.GetLong("lotid");
		lot.footballer = new DataFootballer(from.GetSFSObject("footballer"));
		lot.curRound = from.GetInt("round");
		lot.nextOffer = from.GetLong("nextoffer");
		lot.roundStarts = from.GetLong("roundstarts");
		lot.roundEnds = from.GetLong("roundends");
		lot.isLotEnds = from.GetBool("isfinished");
		if (from.ContainsKey("bids"))
			lot.bids = Bid.FromSFSArray(from.GetSFSArray("bids"));
		return lot;
	}
}

/*
 * Holds one bid on an auction lot, read from a SmartFoxServer object, and gives three ascending
 * orderings of bids: by offer through CompareTo or BidComparerOffer, and by round through
 * BidComparerRound.
 */
using System;
using Sfs2X.Entities.Data;

public class DataAuctionBid : DataItem, IComparable<DataAuctionBid> 
{
    public DataAuctionLot Lot;

    public int RoundNumber;
    public DataClubOther Club;
    public string ManagerFirstName;
    public string ManagerLastName;
    public string ManagerName;

    public long Offer;



    /// <summary>
    /// The base constructor runs before this body, so Lot is still unset while the base constructor
    /// executes.
    /// </summary>
    public DataAuctionBid(ISFSObject data, DataAuctionLot lot) : base(data)
    {
        Lot = lot;
    }

    

    public override void ReadData(ISFSObject data)
    {
        // Base fields are read first, then the bid fields from the keys managernamefirst,
        // managernamelast, offer and round.
        base.ReadData(data);

        ManagerFirstName = data.GetUtfString("managernamefirst");
        ManagerLastName = data.GetUtfString("managernamelast");
        Offer = data.GetLong("offer");
        RoundNumber = data.GetInt("round");
    }

    public int CompareTo(DataAuctionBid other)
    {
        // Ascending, so sorting puts the lowest offer first; equal offers give 0.
        return Offer.CompareTo(other.Offer);
    }

    
}

public class BidComparerOffer : System.Collections.Generic.IComparer<DataAuctionBid>
{
    public int Compare(DataAuctionBid x, DataAuctionBid y)
    {
        // Same order as CompareTo; offers 500 and 300 give 1.
        if (x.Offer > y.Offer)
        {
            return 1;
        }
        else if (x.Offer < y.Offer)
        {
            return -1;
        }
        else
        {
            return 0;
        }
    }

}

public class BidComparerRound : System.Collections.Generic.IComparer<DataAuctionBid>
{
    public int Compare(DataAuctionBid x, DataAuctionBid y)
    {
        // Bids from the same round give 0, so List.Sort, which is unstable, leaves their relative
        // order unfixed.
        if (x.RoundNumber > y.RoundNumber)
        {
            return 1;
        }
        else if (x.RoundNumber < y.RoundNumber)
        {
            return -1;
        }
        else
        {
            return 0;
        }
    }
}

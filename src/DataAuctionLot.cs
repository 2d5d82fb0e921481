/*
 * Builds one transfer-auction lot from a SmartFox object and, on request, works out how the
 * current club stands in it. ReadData copies the lot's fields and orders its bids once. SetColor
 * then reads that ordering to pick a highlight colour and status text. It also returns a tri-state
 * result that callers can branch on.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Sfs2X.Entities.Data;
using UnityEngine;
using Object = System.Object;

public class DataAuctionLot : DataItem
{

    public long YouOffer;
    public int RoundNumber;
    public DateTime StartRoundTime;
    public DateTime EndRoundTime;
    public int Tshirt;
    public List<DataAuctionBid> Bids = new List<DataAuctionBid>();
    public List<DataAuctionBid> ActualBids = new List<DataAuctionBid>();
    public int ClubLogo;
    public bool IsProcessed;
    public bool IsActiveButton;
    public bool IsMine;
    public long FootballerId;
    public string ClubName;
    public long ClubId;
    public long StartPrice;
    public bool IsFinished;
    public string FinishedSprite;
    public Color BackColor;
    private Color _currColor;
    /// <summary>
    /// Setting the colour also copies it into BackColor with alpha 0.23, a faint tint of the same
    /// hue.
    /// </summary>
    public Color CurrColor
    {
        get { return _currColor; }
        set
        {
            _currColor = value;
            BackColor = value;
            BackColor.a = 0.23f;
        }
    }
    public string Timer;
    public Texture2D TshirtTextureLarge;
    public Texture2D TshirtTextureLargest;
    public Texture2D TshirtTextureMedium;
    public Texture2D TshirtTextureSmall;
    public bool StatusVisible;

    public DataAuctionLot( ISFSObject data ) : base( data )
    {
    }

    public override void ReadData( ISFSObject data )
    {
        base.ReadData( data );
        FootballerId = new DataFootballer( data.GetSFSObject( "footballer" ) ).Id;
        ClubId = data.GetInt( "clubid" );
        ClubName = data.GetUtfString( "clubname" );
        ClubLogo = new DataLogo( data.GetSFSObject( "logo" ) ).Id;
        Tshirt = new DataShirt( data.GetSFSObject( "shirt" ) ).Id;
        StartPrice = data.GetLong( "startprice" );
        YouOffer = data.GetLong( "offer" );
        IsFinished = data.GetBool( "isfinished" );
        RoundNumber = data.GetInt( "round" );
        StartRoundTime = data.GetDateTime( "roundtimestart" );
        EndRoundTime = data.GetDateTime( "roundtimeend" );
        // Sprite names for the finished and active lot badges.
        FinishedSprite = IsFinished ? "transferEnd" : "transferActive";

        ISFSArray bidsArr = data.GetSFSArray( "bids" );
        int bidsCount = bidsArr.Count;
        var tempbids = new List<DataAuctionBid>();
        for( var i = 0; i < bidsCount; i++ )
        {
            var bidSfs = bidsArr.GetSFSObject( i );
            var auctionBid = new DataAuctionBid( bidSfs, this );
            tempbids.Add( auctionBid );
        }
        // Bids are sorted by DataAuctionBid's own ordering and then reversed, so index 0 holds the
        // bid that ranks highest under it. SetColor treats that index as the leader.
        tempbids.Sort();
        tempbids.Reverse();
        var counter = 0;
        // Every bid is appended to Bids, and only the first three in that order go to ActualBids.
        // With five bids, ActualBids gets indices 0, 1 and 2.
        foreach( DataAuctionBid t in tempbids )
        {
            Bids.Add( t );
            if( counter < 3 )
            {
                ActualBids.Add( t );
            }
            counter++;
        }
    }

    /// <summary>
    /// Returns true while the current club leads an unfinished lot. Returns false once the result
    /// is settled (won, lost or finished). Returns null while still undecided. It sets CurrColor
    /// each time and sets Timer only on the paths that assign it.
    /// </summary>
    public bool? SetColor( bool isFinished, bool changeTimer )
    {
        CurrColor = GameColor.GrayTournament;
        // Clears the tint that the CurrColor setter has just derived, so a lot with no decisive
        // outcome keeps a transparent background.
        BackColor = Color.clear;
        if( Bids.Count > 0 )
        {
            long id = FootballManager.ClubCurrent.Id;
            DataAuctionBid firstBid = Bids[0];
            if( firstBid.Club.Id == id )
            {
                if( isFinished )
                {
                    CurrColor = GameColor.GreenEldaria;
                    if( changeTimer )
                    {
                        Timer = "YOU WON";
                    }
                    return false;
                }
                CurrColor = GameColor.GreenEldaria;
                return true;
            }
            // Index 0 is not the current club here, so any bid it has sits at index 1 or later.
            // FirstOrDefault returns its first, highest-ranked one.
            DataAuctionBid playersBid = Bids.FirstOrDefault( x => x.Club.Id == id );
            if( playersBid != null )
            {
                if( isFinished )
                {
                    CurrColor = GameColor.RedTraining;
                    if( changeTimer )
                    {
                        Timer = "YOU LOSE";
                    }
                    return false;
                }
                // Only the slot that is reference-equal to the club's bid can match, so at most
                // one iteration returns. Example: with RoundNumber 5 and the club's bid at index 1
                // from round 4, 5 - 4 = 1 < 2 gives orange and null. The same bid from round 3
                // gives 5 - 3 = 2 > 1, a loss.
                for( var i = 1; i < Bids.Count; i++ )
                {
                    DataAuctionBid currBid = Bids[i];
                    var isPlayersBid = ReferenceEquals( playersBid, currBid );
                    // Positions 0 to 2 are the top three, so i > 2 means outside the visible
                    // leaders; droppedThisRound marks a bid dropped out of the top three in this same round.
                    var droppedThisRound = isPlayersBid && i > 2 && RoundNumber == currBid.RoundNumber;
                    var lostInTopThree = isPlayersBid && i < 3 && RoundNumber - currBid.RoundNumber > 1;
                    var lostOutsideTopThree = isPlayersBid && i > 2 && RoundNumber > currBid.RoundNumber;
                    var stillInPlay = isPlayersBid && i < 3 && RoundNumber - currBid.RoundNumber < 2;
                    if( lostInTopThree || lostOutsideTopThree )
                    {
                        CurrColor = GameColor.RedTraining;
                        Timer = "YOU LOSE";
                        return false;
                    }
                    if( droppedThisRound )
                    {
                        CurrColor = GameColor.RedTraining;
                        return null;
                    }
                    if( stillInPlay )
                    {
                        CurrColor = GameColor.OrangeEldaria;
                        return null;
                    }
                }
            }
        }
        // Reached when there are no bids, or no branch above decided the outcome.
        if( isFinished )
        {
            if( changeTimer )
            {
                Timer = "FINISHED";
            }
            return false;
        }
        return null;
    }

    public void SetParameters()
    {

    }

}

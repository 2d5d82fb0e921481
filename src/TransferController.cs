/*
 * Settles finished transfer negotiations: CheckTransferResult takes each bid lot whose round has
 * finished, classifies it with BidNegotiationResult, shows a win alert when the current club holds
 * the first bid, then drops the lot and refreshes the transfers page.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class TransferController
{
    /// <summary>
    /// Scratch list shared between calls; filled and cleared by each CheckTransferResult run.
    /// </summary>
    static List<long> LotsToDelete;

     static void ShowTradeWinAlertWindow(DataFootballer footballer)
    {
        FootballManager.ShowAlert().AlertTradeWin(footballer);

    }

     public static BidResult BidNegotiationResult(TransferLot lot)
     {
         // Lots without a bid from this club, or with null bids, give None; index 0 is the leading
         // bid, so the club at 0 means Win, later means Part, absent means Lost.
         if (FootballManager.transfer.TransferLotsBid.ContainsKey(lot.lotId))
         {
             if (lot.bids == null)
             {
                 return BidResult.None;
             }

             for (int i = 0; i < lot.bids.Length; i++)
             {
                 if (lot.bids[i].customer.clubId == FootballManager.ClubCurrent.clubId)
                 {
                     return i == 0 ? BidResult.Win : BidResult.Part;
                 }
             }

             return BidResult.Lost;
         }
         return BidResult.None;
     }

    public static void CheckTransferResult()
    {
        // ToList copies the ids, so removing entries inside the loop does not break enumeration of
        // the dictionary.
        LotsToDelete = FootballManager.transfer.TransferLotsBid.Where(l => l.Value.RoundFinished).Select(l => l.Key).ToList();
        foreach (var lotId in LotsToDelete)
        {
            switch (BidNegotiationResult(FootballManager.transfer.TransferLotsBid[lotId]))
            {
                case BidResult.Win:
                    ShowTradeWinAlertWindow(FootballManager.transfer.TransferLotsBid[lotId].footballer);
                    break;
                case BidResult.Lost:
                    break;
                // Lost and Part lots are removed without any alert.
                default:
                    break;
            }
            FootballManager.transfer.TransferLotsBid.Remove(lotId);
            // Refresh runs once per removed lot, not once per call.
            UIPageTransfers.instance.Refresh();
        }
        LotsToDelete.Clear();
    }
}

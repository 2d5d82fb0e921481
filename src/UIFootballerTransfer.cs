/*
 * Displays one transfer lot as a countdown and a qualification status, and forwards clicks to the
 * transfers page. Repaint runs from OnEnable when a lot is set. It converts the lot's Unix round
 * start and end into DateTimes and writes the remaining time measured against the server clock.
 * Update then refreshes the countdown every frame until the round end passes. After that it asks
 * UIPageTransfers for the bid result and shows win, loss or over text. OnClick and MakeBid store
 * the lot and footballer in shared page and static fields before the page navigates or bids.
 */
using System;
using System.Linq;
using UnityEngine;

public class UIFootballerTransfer : MonoBehaviour
{
	public TransferLot lot;
	public UIFootballer footballer;
	public UILabel deadline;
	[SerializeField]UISprite Clock;
	[SerializeField] private UILabel ClockSub;
	[SerializeField] private UILabel DeadlineInList;
	public UILabel nextOffer;
	public UILabel round;
    public UILabel Qualified;
	public UISprite buttonBackground;

	/// <summary>
	/// Remaining time until roundEnd, recomputed from the server clock each frame rather than
	/// counted down locally.
	/// </summary>
	TimeSpan timer;
	DateTime roundStarted;
	DateTime roundEnd;
    void Start ()
	{
		if(lot != null)
		{
			// Start converts only the end time, which is enough for Update's countdown even before
			// Repaint has run.
			roundEnd = Utils.UnixTimeStampToDateTime (lot.roundEnds, true);		
			timer = roundEnd - SmartFoxConnector.ServerTime;
		}
	}

    void Update()
    {
        // Once the lot is flagged as ended, only the main deadline label gets the over text; the
        // list label keeps what it last showed.
        if (lot != null && !lot.isLotEnds)
        {
            timer = roundEnd - SmartFoxConnector.ServerTime;
            // Positive ticks mean the round end is still ahead of server time. At zero or below,
            // the result branch runs on every frame and asks the page again each time.
            if (timer.Ticks > 0)
            {
                float prc = 1 - (timer.Ticks * 1f / (roundEnd.Ticks - roundStarted.Ticks));
                if (deadline != null)
                {
                    // Update writes deadline in the spaced format while Repaint uses the readable
                    // one, so that label's format changes at the first Update after Repaint.
                    deadline.text = Utils.ToStringWithSpaces(timer, 4);
                }
                if (DeadlineInList != null)
                {
                    DeadlineInList.text = Utils.ToReadableString(timer, 4);
                }
            }
            else
            {
                // Receives the lot's bids and its id cast to int; any result other than Win or
                // Lost is shown as over.
                var result = UIPageTransfers.instance.BidNegotiationResult(lot.bids, (int)lot.lotId);

                switch (result)
                {
                    case BidResult.Win:
                        if (deadline != null)
                        {
                            deadline.text = Localization.Get("Win");
                        }
                        if (DeadlineInList != null)
                        {
                            DeadlineInList.text = Localization.Get("Win");
                        }
                        break;
                    case BidResult.Lost:
                        if (deadline != null)
                        {
                            deadline.text = Localization.Get("Loss");
                        }
                        if (DeadlineInList != null)
                        {
                            DeadlineInList.text = Localization.Get("Loss");
                        }
                        break;
                    default:
                        if (deadline != null)
                        {
                            deadline.text = Localization.Get("Over");
                        }
                        if (DeadlineInList != null)
                        {
                            DeadlineInList.text = Localization.Get("Over");
                        }
                        break;


                }
            }

        }
        else if (deadline != null)
        {
            deadline.text = Localization.Get("Over");
        }
    }
	void OnEnable()
	{
		if(lot != null)
		{
			Repaint();		
		}
	}	

	/// <summary>
	/// Requires lot to be set; OnEnable checks this, and other callers must check it themselves.
	/// </summary>
	public void Repaint()
	{
        roundStarted = Utils.UnixTimeStampToDateTime(lot.roundStarts, true);
		roundEnd = Utils.UnixTimeStampToDateTime (lot.roundEnds, true);		
		timer = roundEnd - SmartFoxConnector.ServerTime;
		if (deadline != null)
		{
			deadline.text = Utils.ToReadableString(timer, 4);
		}
        if (DeadlineInList != null)
        {
            DeadlineInList.text = Utils.ToReadableString(timer, 4);
        }

        RepaintQualified();
	}

    /// <summary>
    /// Shows Leader when this club's first matching bid is from the current round and the club also
    /// owns the first bid in the list. Shows Next when its bid is current but another club's bid
    /// comes first. Shows Not when its bid is from an earlier round or when it has no bid.
    /// </summary>
    void RepaintQualified()
    {
		if (Qualified == null)
		{
			return;
		}
		if (lot.bids != null && lot.bids.Any(b => b.customer.clubId == DataClub.instance.Id))
        {
            var bid = lot.bids.First(b => b.customer.clubId == DataClub.instance.Id);
            if (bid.roundNumber == lot.curRound)
            {
                if (lot.bids[0].customer.clubId == DataClub.instance.Id)
                {
                    Qualified.text = Localization.Get("Q Leader");
                }
                else
                {
                    Qualified.text = Localization.Get("Q Next");
                }
            }
            else
            {
                Qualified.text = Localization.Get("Q Not");
            }
        }
        else
        {
            Qualified.text = Localization.Get("Q Not");
        }
    }
    /// <summary>
    /// Both Selling and Bid open negotiations; any other type only records the selection.
    /// </summary>
    public void OnClick()
	{
		UIPageTransfers.instance.selectedFootballerLot = lot;
		UIPageTransfers.instance.uiCameFromTransfer = true;
		FootballManager.uiCameFromTransfer = true;
		FootballManager.selectedFootballer = footballer;
		if (type == FootballerTransferType.Selling)
		{
			UIPageTransfers.instance.GoToNegotiations();
		}
		else if (type == FootballerTransferType.Bid)
		{
			UIPageTransfers.instance.GoToNegotiations();
		}
	}
	/// <summary>
	/// Loads this lot and its footballer data into the page's negotiation widget before Bid is
	/// called.
	/// </summary>
	public void MakeBid()
	{
		UIPageTransfers.instance.selectedFootballerLot = lot;
		UIPageTransfers.instance.uiCameFromTransfer = true;
		FootballManager.uiCameFromTransfer = true;
		FootballManager.selectedFootballer = footballer;
		UIPageTransfers.instance.negotiationFootballer.lot = lot;
		UIPageTransfers.instance.negotiationFootballer.footballer.Data = lot.footballer;
		UIPageTransfers.instance.Bid();
	}

	private void Win()
	{
	}

	private void Lost()
	{
	}

	private void Over()
	{
	}

	public event Action<UIFootballerTransfer> OnWin;
	public event Action<UIFootballerTransfer> OnLost;
	public event Action<UIFootballerTransfer> OnOver;
	public FootballerTransferType type;

	/// <summary>
	/// Invokes the given handler with this row; a null handler, meaning no subscribers, is ignored.
	/// </summary>
	public void CallEvent(Action<UIFootballerTransfer> evt)
	{
		if (evt != null)
		{
			evt(this);
		}
	}

	/// <summary>
	/// Each of the three widgets is optional and is skipped when unassigned.
	/// </summary>
	public void SetTimerColor(Color color)
	{
		if (deadline != null)
		{
			deadline.color = color;
		}
		if (Clock!=null)
		{
			Clock.color = color;
		}
		if (ClockSub!=null)
		{
			ClockSub.color = color;
		}
	}
}

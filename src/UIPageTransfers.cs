/*
 * Runs the transfer auction page, which shows a filtered and sorted list of lots, the lots the
 * club is bidding on, and a detail view of one lot's bidders. Position toggles and sort buttons
 * change the shared FootballManager.transfer state and then call RepaintTransfers, which fills
 * transferGrid from lTransferLots. RepaintNegotiations keeps negotiationGrid in step with
 * TransferLotsBid by lotId. RefreshNegotiationsPage copies selectedFootballerLot into the detail
 * row and rebuilds one bidder row per bid. Row colours come from BidNegotiationResult. Login,
 * disconnect, paging, bids and favourites are sent to the server through SmartFoxConnector.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Sfs2X.Entities.Data;
using UnityEngine;

public class UIPageTransfers : MonoBehaviour
{
	public UIScrollBar AllFootballersScrollBar;

	public UITabManager tabManager;

	public UIFootballerTransfer footballerPref;

	public UIFootballerTransfer footballerPrefFavourite;

	/// <summary>
	/// Lot chosen for the detail page. GoToNegotiationsPre, RefreshNegotiationsPage and AddFavorite
	/// read it, and the first and last dereference it without a null check.
	/// </summary>
	public TransferLot selectedFootballerLot;

	public UIFootballerLineUp selectedFootballer2;

	/// <summary>
	/// Detail row. RefreshNegotiationsPage copies selectedFootballerLot into its lot, and Bid sends
	/// that lot's id.
	/// </summary>
	public UIFootballerTransfer negotiationFootballer;

	public UIGrid transferGrid;

	public UIGrid negotiationGrid;

	public float updateTimeMax;

	public long footballerId;

	public UIGrid favouriteGrid;

	public UITable bidsGrid;

	public UIBidder bidderPref;

	/// <summary>
	/// Holds one row per bid of the detail lot, in bid order, so bidders[i] shows bids[i].
	/// </summary>
	public List<UIBidder> bidders = new List<UIBidder>();

	public bool isLogined;

	/// <summary>
	/// Rows currently in negotiationGrid. They are matched to TransferLotsBid entries by lotId, not
	/// by position.
	/// </summary>
	private List<UIFootballerTransfer> negotiations = new List<UIFootballerTransfer>();

	public float updateTimeCur;

	public static UIPageTransfers instance;

	public bool isAm;

	public bool isSt;

	public bool isRW;

	public bool isLW;

	public bool isLM;

	public bool isCM;

	public bool isRM;

	public bool isRWB;

	public bool isDM;

	public bool isLWB;

	public bool isLB;

	public bool isCD;

	public bool isRB;

	public bool isGK;

	public UIButton AM;

	public UIButton ST;

	public UIButton RW;

	public UIButton LW;

	public UIButton LM;

	public UIButton CM;

	public UIButton RM;

	public UIButton RWB;

	public UIButton DM;

	public UIButton LWB;

	public UIButton LB;

	public UIButton CD;

	public UIButton RB;

	public UIButton GK;

	public UIButton tempButton = new UIButton();

	/// <summary>
	/// Holds the button most recently passed to amClick.
	/// </summary>
	public UIButton filterButton;

	public UIFootballer footballerProfile;

	public bool uiCameFromTransfer;

	/// <summary>
	/// Used only by gridVal.
	/// </summary>
	private int pageSize = 10;

	/// <summary>
	/// Mirrors the page number kept in FootballManager.transfer, so it changes only when that
	/// shared state is updated, not when NextPage or PreviousPage is sent.
	/// </summary>
	private int pagePtr { get { return FootballManager.transfer.curPage; } }

	/// <summary>
	/// CheckChangePageNeed requests a next page only while pagePtr is below this value.
	/// </summary>
	private int lastPagePtr = 8;

	/// <summary>
	/// Offset into lTransferLots: row i of transferGrid shows the lot at i + lotPtr.
	/// </summary>
	private int lotPtr;

	/// <summary>
	/// When set, the next Update clears it and repaints the transfer list once.
	/// </summary>
	public bool forceRepaint;

	[SerializeField]
	private TradeWinAlert TradeWinAlertWindow;

	[SerializeField]
	private Color FirstBidderColor;

	[SerializeField]
	private Color SecondBidderColor;

	[SerializeField]
	private Color ThirdBidderColor;

	[SerializeField]
	private Color DefaultBidderColor;

	[SerializeField]
	private UIWidget AllListCaption;

	private Transform NegotiationsCaption;

	private Transform AllCaption;

	/// <summary>
	/// Bid count of the detail lot as last seen by CheckNewBidder. A different count triggers a
	/// refresh.
	/// </summary>
	private int LastBidsCount;

	/// <summary>
	/// True when every position toggle is off. RepaintTransfers then shows every lot instead of
	/// filtering.
	/// </summary>
	private bool noFilterOn()
	{
		return !isAm && !isSt && !isRW && !isLW && !isLM && !isCM && !isRM && !isRWB && !isDM && !isLWB && !isLB && !isCD && !isRB && !isGK;
	}

	/// <summary>
	/// The button name chooses the column, and unknown names keep the name column. Clicking the
	/// current column again flips sortAsc and reverses the list in place, which relies on it
	/// already being sorted by that column. A new column sorts ascending through sortList.
	/// </summary>
	public void sortClick(UIButton clickedButton)
	{
		transferSortColumn sortColumn = transferSortColumn.name;
		switch (clickedButton.name)
		{
		case "Name":
			sortColumn = transferSortColumn.name;
			break;
		case "Roles":
			sortColumn = transferSortColumn.role;
			break;
		case "Age":
			sortColumn = transferSortColumn.age;
			break;
		case "Spec":
			sortColumn = transferSortColumn.spec;
			break;
		case "Level":
			sortColumn = transferSortColumn.level;
			break;
		case "Value":
			sortColumn = transferSortColumn.value;
			break;
		case "Deadline":
			sortColumn = transferSortColumn.deadline;
			break;
		}
		if (FootballManager.transfer.sortColumn == sortColumn)
		{
			FootballManager.transfer.sortAsc = !FootballManager.transfer.sortAsc;
			FootballManager.transfer.lTransferLots.Reverse();
		}
		else
		{
			FootballManager.transfer.sortColumn = sortColumn;
			FootballManager.transfer.sortAsc = true;
			FootballManager.transfer.sortList();
		}
		RepaintTransfers();
	}

	/// <summary>
	/// Toggles the flag whose button name matches, then swaps that button's defaultColor and
	/// pressed colours, using disabledColor as the temporary slot. disabledColor is left holding
	/// the old default. A name with no matching case changes only filterButton, but the list is
	/// still repainted.
	/// </summary>
	public void amClick(UIButton clickedButton)
	{
		filterButton = clickedButton;
		switch (clickedButton.name)
		{
		case "AM":
			if (isAm)
			{
				isAm = false;
			}
			else
			{
				isAm = true;
			}
			AM.disabledColor = AM.defaultColor;
			AM.defaultColor = AM.pressed;
			AM.pressed = AM.disabledColor;
			break;
		case "ST":
			if (isSt)
			{
				isSt = false;
			}
			else
			{
				isSt = true;
			}
			ST.disabledColor = ST.defaultColor;
			ST.defaultColor = ST.pressed;
			ST.pressed = ST.disabledColor;
			break;
		case "RW":
			if (isRW)
			{
				isRW = false;
			}
			else
			{
				isRW = true;
			}
			RW.disabledColor = RW.defaultColor;
			RW.defaultColor = RW.pressed;
			RW.pressed = RW.disabledColor;
			break;
		case "LW":
			if (isLW)
			{
				isLW = false;
			}
			else
			{
				isLW = true;
			}
			LW.disabledColor = LW.defaultColor;
			LW.defaultColor = LW.pressed;
			LW.pressed = LW.disabledColor;
			break;
		case "LM":
			if (isLM)
			{
				isLM = false;
			}
			else
			{
				isLM = true;
			}
			LM.disabledColor = LM.defaultColor;
			LM.defaultColor = LM.pressed;
			LM.pressed = LM.disabledColor;
			break;
		case "CM":
			if (isCM)
			{
				isCM = false;
			}
			else
			{
				isCM = true;
			}
			CM.disabledColor = CM.defaultColor;
			CM.defaultColor = CM.pressed;
			CM.pressed = CM.disabledColor;
			break;
		case "RM":
			if (isRM)
			{
				isRM = false;
			}
			else
			{
				isRM = true;
			}
			RM.disabledColor = RM.defaultColor;
			RM.defaultColor = RM.pressed;
			RM.pressed = RM.disabledColor;
			break;
		case "RWB":
			if (isRWB)
			{
				isRWB = false;
			}
			else
			{
				isRWB = true;
			}
			RWB.disabledColor = RWB.defaultColor;
			RWB.defaultColor = RWB.pressed;
			RWB.pressed = RWB.disabledColor;
			break;
		case "DM":
			if (isDM)
			{
				isDM = false;
			}
			else
			{
				isDM = true;
			}
			DM.disabledColor = DM.defaultColor;
			DM.defaultColor = DM.pressed;
			DM.pressed = DM.disabledColor;
			break;
		case "LWB":
			if (isLWB)
			{
				isLWB = false;
			}
			else
			{
				isLWB = true;
			}
			LWB.disabledColor = LWB.defaultColor;
			LWB.defaultColor = LWB.pressed;
			LWB.pressed = LWB.disabledColor;
			break;
		case "LB":
			if (isLB)
			{
				isLB = false;
			}
			else
			{
				isLB = true;
			}
			LB.disabledColor = LB.defaultColor;
			LB.defaultColor = LB.pressed;
			LB.pressed = LB.disabledColor;
			break;
		case "CD":
			if (isCD)
			{
				isCD = false;
			}
			else
			{
				isCD = true;
			}
			CD.disabledColor = CD.defaultColor;
			CD.defaultColor = CD.pressed;
			CD.pressed = CD.disabledColor;
			break;
		case "RB":
			if (isRB)
			{
				isRB = false;
			}
			else
			{
				isRB = true;
			}
			RB.disabledColor = RB.defaultColor;
			RB.defaultColor = RB.pressed;
			RB.pressed = RB.disabledColor;
			break;
		case "GK":
			if (isGK)
			{
				isGK = false;
			}
			else
			{
				isGK = true;
			}
			GK.disabledColor = GK.defaultColor;
			GK.defaultColor = GK.pressed;
			GK.pressed = GK.disabledColor;
			break;
		}
		RepaintTransfers();
	}

	/// <summary>
	/// Toggles isAm whatever button is passed, without amClick's colour swap, then repaints.
	/// </summary>
	public void changeFilter(UIButton clicked)
	{
		if (isAm)
		{
			isAm = false;
		}
		else
		{
			isAm = true;
		}
		RepaintTransfers();
	}

	/// <summary>
	/// Static access goes through instance, so the most recently awakened page is the one that
	/// outside code reaches.
	/// </summary>
	private void Awake()
	{
		instance = this;
	}

	/// <summary>
	/// Checks forceRepaint before CheckNewBidder, so a requested list repaint happens in the same
	/// frame as the bid-count check.
	/// </summary>
	private void Update()
	{
		if (forceRepaint)
		{
			forceRepaint = false;
			RepaintTransfers();
		}
		CheckNewBidder();
	}

	public void RepaintFavourites()
	{
		// Passing true also collects inactive rows, so hidden favourites are destroyed too before
		// the list is rebuilt from lFavourites.
		UIFootballerTransfer[] componentsInChildren = favouriteGrid.transform.GetComponentsInChildren<UIFootballerTransfer>(true);
		for (int j = 0; j < componentsInChildren.Length; j++)
		{
			Destroy(componentsInChildren[j].gameObject);
		}
		for (int i = 0; i < FootballManager.transfer.lFavourites.Count; i++)
		{
			TransferLot lot = FootballManager.transfer.lFavourites[i];
			UIFootballerTransfer uifootballerTransfer = Instantiate(footballerPrefFavourite, favouriteGrid.transform.position, favouriteGrid.transform.rotation);
			uifootballerTransfer.lot = lot;
			uifootballerTransfer.footballer.Data = lot.footballer;
			uifootballerTransfer.transform.parent = favouriteGrid.transform;
			uifootballerTransfer.transform.localScale = new Vector3(1f, 1f, 1f);
			// Favourite rows get only a background colour, without the timer colour that the other
			// lists set.
			uifootballerTransfer.buttonBackground.color = BidBackgroundColor(BidNegotiationResult(uifootballerTransfer.lot.bids, (int)uifootballerTransfer.lot.lotId));
			uifootballerTransfer.Repaint();
			uifootballerTransfer.footballer.Repaint();
		}
		favouriteGrid.repositionNow = true;
	}

	/// <summary>
	/// Existing rows are matched to lots by child position, not by lotId, and each row is reused or
	/// created in place. A lot that no enabled toggle matches has the row at its index destroyed,
	/// and repositionNow lets the grid close the gap. With 5 lots and 7 rows, the final loop
	/// destroys rows 5 and 6.
	/// </summary>
	public void RepaintTransfers()
	{
		// Snapshot taken before any Destroy. Unity destroys objects at the end of the frame, so
		// indexes into this array stay valid for the whole method.
		UIFootballerTransfer[] componentsInChildren = transferGrid.transform.GetComponentsInChildren<UIFootballerTransfer>(true);
		bool showAll = noFilterOn();
		for (int i = 0; i < FootballManager.transfer.lTransferLots.Count; i++)
		{
			int lotIndex = i + lotPtr;
			if (lotIndex >= FootballManager.transfer.lTransferLots.Count)
			{
				if (componentsInChildren.Length > i)
				{
					Destroy(componentsInChildren[i].gameObject);
				}
			}
			else
			{
				TransferLot transferLot = FootballManager.transfer.lTransferLots[lotIndex];
				FootballerPositions positionCurrent = transferLot.footballer.PositionCurrent;
				// A lot is shown if any enabled toggle matches its current position, so the
				// toggles combine with OR. The CD toggle tests IsCb.
				if (showAll || (isAm && positionCurrent.IsAm()) || (isSt && positionCurrent.IsSt()) || (isRW && positionCurrent.IsRw()) || (isLW && positionCurrent.IsLw()) || (isLM && positionCurrent.IsLm()) || (isCM && positionCurrent.IsCm()) || (isRM && positionCurrent.IsRm()) || (isRWB && positionCurrent.IsRwb()) || (isDM && positionCurrent.IsDm()) || (isLWB && positionCurrent.IsLwb()) || (isLB && positionCurrent.IsLb()) || (isCD && positionCurrent.IsCb()) || (isRB && positionCurrent.IsRb()) || (isGK && positionCurrent.IsGk()))
				{
					UIFootballerTransfer uifootballerTransfer;
					if (componentsInChildren.Length > i)
					{
						uifootballerTransfer = componentsInChildren[i];
					}
					else
					{
						uifootballerTransfer = Instantiate(footballerPref, transferGrid.transform.position, transferGrid.transform.rotation);
					}
					uifootballerTransfer.type = FootballerTransferType.Common;
					if (transferLot != null)
					{
						uifootballerTransfer.lot = transferLot;
					}
					if (transferLot.footballer != null)
					{
						uifootballerTransfer.footballer.Data = transferLot.footballer;
					}
					uifootballerTransfer.transform.parent = transferGrid.transform;
					uifootballerTransfer.transform.localScale = new Vector3(1f, 1f, 1f);
					BidResult res = BidNegotiationResult(uifootballerTransfer.lot.bids, (int)uifootballerTransfer.lot.lotId);
					uifootballerTransfer.buttonBackground.color = BidBackgroundColor(res);
					uifootballerTransfer.SetTimerColor(BidTextColor(res));
					uifootballerTransfer.Repaint();
					uifootballerTransfer.footballer.Repaint();
				}
				else if (componentsInChildren.Length > i)
				{
					Destroy(componentsInChildren[i].gameObject);
				}
			}
		}
		// Removes rows left over when the lot list has shrunk since the last repaint.
		for (int j = FootballManager.transfer.lTransferLots.Count; j < componentsInChildren.Length; j++)
		{
			Destroy(componentsInChildren[j].gameObject);
		}
		transferGrid.repositionNow = true;
	}

	/// <summary>
	/// Values with no case fall back to gray, as None does.
	/// </summary>
	private Color BidBackgroundColor(BidResult res)
	{
		switch (res)
		{
		case BidResult.None:
			return GameColor.GrayTransfer;
		case BidResult.Win:
			return GameColor.GreenTransfer;
		case BidResult.Part:
			return GameColor.YellowTransfer;
		case BidResult.Lost:
			return GameColor.RedTransfer;
		default:
			return GameColor.GrayTransfer;
		}
	}

	/// <summary>
	/// Values with no case fall back to black, as None does.
	/// </summary>
	private Color BidTextColor(BidResult res)
	{
		switch (res)
		{
		case BidResult.None:
			return Color.black;
		case BidResult.Win:
			return GameColor.GreenTransferText;
		case BidResult.Part:
			return GameColor.YellowTransferText;
		case BidResult.Lost:
			return GameColor.RedTransferText;
		default:
			return Color.black;
		}
	}

	/// <summary>
	/// Returns None when the club has no entry for the lot in TransferLotsBid or bids is null.
	/// Otherwise it scans bids in order for the current club: index 0 gives Win, a later index
	/// gives Part, and no match gives Lost. For example, bids [other, current, other] gives Part.
	/// </summary>
	public BidResult BidNegotiationResult(Bid[] bids, long lotId)
	{
		if (FootballManager.transfer.TransferLotsBid.ContainsKey(lotId))
		{
			if (bids != null)
			{
				for (int i = 0; i < bids.Length; i++)
				{
					if (bids[i].customer.clubId == FootballManager.ClubCurrent.clubId)
					{
						if (i == 0)
						{
							return BidResult.Win;
						}
						return BidResult.Part;
					}
				}
				return BidResult.Lost;
			}
		}
		else
		{
			return BidResult.None;
		}
		return BidResult.None;
	}

	public void RepaintNegotiations()
	{
		// Rows whose lot has left TransferLotsBid (won, lost or over) are destroyed and dropped.
		for (int j = negotiations.Count - 1; j > -1; j--)
		{
			// Walks backwards so RemoveAt does not shift entries that have not been checked yet.
			if (!FootballManager.transfer.TransferLotsBid.Any(l => l.Value.lotId == negotiations[j].lot.lotId))
			{
				Destroy(negotiations[j].gameObject);
				negotiations.RemoveAt(j);
			}
		}
		// Updates the existing row for each bid lot when one exists. Otherwise it creates a
		// Bid-type row and records it in negotiations, so a later call finds it by lotId.
		for (int i = 0; i < FootballManager.transfer.TransferLotsBid.Count; i++)
		{
			if (negotiations.Any(n => n.lot.lotId == FootballManager.transfer.TransferLotsBid.ElementAt(i).Value.lotId))
			{
				UIFootballerTransfer uifootballerTransfer = negotiations.First(n => n.lot.lotId == FootballManager.transfer.TransferLotsBid.ElementAt(i).Value.lotId);
				uifootballerTransfer.lot = FootballManager.transfer.TransferLotsBid.ElementAt(i).Value;
				uifootballerTransfer.footballer.Data = FootballManager.transfer.TransferLotsBid.ElementAt(i).Value.footballer;
				uifootballerTransfer.Repaint();
				BidResult res = BidNegotiationResult(uifootballerTransfer.lot.bids, (int)uifootballerTransfer.lot.lotId);
				uifootballerTransfer.buttonBackground.color = BidBackgroundColor(res);
				uifootballerTransfer.SetTimerColor(BidTextColor(res));
			}
			else
			{
				UIFootballerTransfer uifootballerTransfer = Instantiate(footballerPref, negotiationGrid.transform.position, negotiationGrid.transform.rotation);
				uifootballerTransfer.type = FootballerTransferType.Bid;
				uifootballerTransfer.lot = FootballManager.transfer.TransferLotsBid.ElementAt(i).Value;
				uifootballerTransfer.footballer.Data = FootballManager.transfer.TransferLotsBid.ElementAt(i).Value.footballer;
				uifootballerTransfer.transform.parent = negotiationGrid.transform;
				uifootballerTransfer.transform.localScale = new Vector3(1f, 1f, 1f);
				uifootballerTransfer.Repaint();
				BidResult res = BidNegotiationResult(uifootballerTransfer.lot.bids, (int)uifootballerTransfer.lot.lotId);
				uifootballerTransfer.buttonBackground.color = BidBackgroundColor(res);
				uifootballerTransfer.SetTimerColor(BidTextColor(res));
				negotiations.Add(uifootballerTransfer);
			}
		}
		// Moves the negotiation panel's bottom 80 units per bid lot, between -1144 and 0. For
		// example, 3 lots give -240, and 15 lots give -1200, which is clamped to -1144.
		// AllListCaption and the transfer panel are re-anchored after it so they follow the new
		// edge.
		float panelBottom = Mathf.Clamp(FootballManager.transfer.TransferLotsBid.Count * -80, -1144, 0);
		UIPanel negotiationPanel = negotiationGrid.transform.parent.GetComponent<UIPanel>();
		negotiationPanel.bottomAnchor.absolute = (int)panelBottom;
		negotiationPanel.UpdateAnchors();
		AllListCaption.UpdateAnchors();
		transferGrid.transform.parent.GetComponent<UIPanel>().UpdateAnchors();
		negotiationGrid.repositionNow = true;
	}

	/// <summary>
	/// Opens on tab 0 and resets updateTimeCur to updateTimeMax. It also hides any win alert left
	/// open and rebuilds both lists from current state.
	/// </summary>
	public void OnEnable()
	{
		tabManager.GoToPage(0);
		updateTimeCur = updateTimeMax;
		if (TradeWinAlertWindow.gameObject.activeSelf)
		{
			TradeWinAlertWindow.gameObject.SetActive(false);
		}
		RepaintTransfers();
		RepaintNegotiations();
	}

	/// <summary>
	/// Tells the server the club has left the auction whenever the page is disabled.
	/// </summary>
	public void OnDisable()
	{
		ISFSObject isfsobject = new SFSObject();
		isfsobject.PutInt("clubid", FootballManager.ClubCurrent.clubId);
		SmartFoxConnector.Send("auction.disconnect", isfsobject);
	}

	/// <summary>
	/// Shows the wait dialog and sends the login. isLogined is set as soon as the message is sent,
	/// not when a reply arrives.
	/// </summary>
	public void GoToTransfers()
	{
		FootballManager.Instance.WndDlgWait.gameObject.SetActive(true);
		ISFSObject isfsobject = new SFSObject();
		isfsobject.PutInt("clubid", FootballManager.ClubCurrent.clubId);
		SmartFoxConnector.Send("auction.login", isfsobject);
		isLogined = true;
	}

	public void GoToTransfersZero()
	{
		tabManager.GoToPage(1);
	}

	public void GoToScouts()
	{
		tabManager.GoToPage(2);
	}

	/// <summary>
	/// Needs selectedFootballerLot to be set, because it fills the profile on tab 4 from its
	/// footballer.
	/// </summary>
	public void GoToNegotiationsPre()
	{
		footballerProfile.Data = selectedFootballerLot.footballer;
		tabManager.GoToPage(4);
		footballerProfile.Repaint();
	}

	/// <summary>
	/// Switches to tab 3 and fills it straight away instead of waiting for the next FixedUpdate.
	/// </summary>
	public void GoToNegotiations()
	{
		tabManager.GoToPage(3);
		RefreshNegotiationsPage();
	}

	/// <summary>
	/// Needs at least one token, and otherwise shows the no-forints popup and sends nothing. The
	/// lot id is taken from negotiationFootballer, so RefreshNegotiationsPage must have run first.
	/// </summary>
	public void Bid()
	{
		if (DataClub.instance.Tokens < 1L)
		{
			FootballManager.Instance.purchasePopup.SetNoForints();
			return;
		}
		Debug.Log("Bidding club:" + FootballManager.ClubCurrent.clubId + "; LotId:" + this.negotiationFootballer.lot.lotId);
		ISFSObject isfsobject = new SFSObject();
		isfsobject.PutInt("clubid", FootballManager.ClubCurrent.clubId);
		isfsobject.PutLong("lotid", this.negotiationFootballer.lot.lotId);
		SmartFoxConnector.Send("auction.bid", isfsobject);
	}

	/// <summary>
	/// The scroll value must be exactly 1 or 0, meaning scrolled fully to an end. Page numbers
	/// start at 0, so a previous page is never requested from page 0.
	/// </summary>
	public void CheckChangePageNeed()
	{
		if (AllFootballersScrollBar.value == 1f)
		{
			if (pagePtr < lastPagePtr)
			{
				NextPage();
			}
		}
		else if (AllFootballersScrollBar.value == 0f && pagePtr > 0)
		{
			PreviousPage();
		}
	}

	/// <summary>
	/// Gives the scroll step for one row. For example, with barSize 0.5 the result is 1 / (10 *
	/// 0.5) = 0.2.
	/// </summary>
	private float gridVal()
	{
		return 1f / (pageSize * (1f - AllFootballersScrollBar.barSize));
	}

	/// <summary>
	/// The server works out the target page from the current page sent here; pagePtr follows the
	/// page the server last named current.
	/// </summary>
	public void NextPage()
	{
		ISFSObject isfsobject = new SFSObject();
		isfsobject.PutInt("clubid", FootballManager.ClubCurrent.clubId);
		isfsobject.PutInt("curpage", FootballManager.transfer.curPage);
		SmartFoxConnector.Send("auction.nextpage", isfsobject);
	}

	/// <summary>
	/// Same message as NextPage with a different command, so the server also picks the target page
	/// here.
	/// </summary>
	public void PreviousPage()
	{
		ISFSObject isfsobject = new SFSObject();
		isfsobject.PutInt("clubid", FootballManager.ClubCurrent.clubId);
		isfsobject.PutInt("curpage", FootballManager.transfer.curPage);
		SmartFoxConnector.Send("auction.previouspage", isfsobject);
	}

	/// <summary>
	/// Acts only when the detail row is active and its lot has bids, and only when the bid count
	/// differs from the last one seen. Storing the new count means each change causes one refresh.
	/// </summary>
	private void CheckNewBidder()
	{
		if (negotiationFootballer.lot != null && negotiationFootballer.lot.bids != null && negotiationFootballer.gameObject.activeSelf && negotiationFootballer.lot.bids.Length != LastBidsCount)
		{
			LastBidsCount = negotiationFootballer.lot.bids.Length;
			if (negotiationFootballer.gameObject.activeSelf)
			{
				RefreshNegotiationsPage();
			}
		}
	}

	/// <summary>
	/// Does nothing until selectedFootballerLot is set. Round 1 shows the initial-round label. A
	/// later round n shows the knockout label followed by n - 1, so curRound 3 shows 2. Surplus
	/// bidder rows are removed from the end, then rows are refreshed or created up to the bid
	/// count. For example, 5 rows and 3 bids destroy rows 4 and 3 and refresh rows 0 to 2.
	/// </summary>
	public void RefreshNegotiationsPage()
	{
		if (selectedFootballerLot != null)
		{
			negotiationFootballer.lot = selectedFootballerLot;
			footballerId = selectedFootballerLot.footballer.Id;
			negotiationFootballer.footballer.Data = selectedFootballerLot.footballer;
			negotiationFootballer.footballer.Repaint();
			negotiationFootballer.nextOffer.text = Utils.ToHumanReadableString(selectedFootballerLot.nextOffer, false);
			if (selectedFootballerLot.curRound == 1)
			{
				negotiationFootballer.round.text = Localization.Get("Initial round");
			}
			else
			{
				negotiationFootballer.round.text = Localization.Get("Knockout Round") + (selectedFootballerLot.curRound - 1);
			}
			negotiationFootballer.SetTimerColor(BidTextColor(BidNegotiationResult(negotiationFootballer.lot.bids, (int)negotiationFootballer.lot.lotId)));
			int count = bidders.Count;
			int bidCount = (negotiationFootballer.lot.bids != null) ? negotiationFootballer.lot.bids.Length : 0;
			if (count > bidCount)
			{
				for (int i = count - 1; i >= bidCount; i--)
				{
					Destroy(bidders[i].gameObject);
					bidders.RemoveAt(i);
				}
			}
			for (int j = 0; j < bidCount; j++)
			{
				if (j < count)
				{
					RefreshBidderUI(j);
				}
				else
				{
					CreateBidderUI(j);
				}
			}
			bidsGrid.repositionNow = true;
			negotiationFootballer.Repaint();
		}
	}

	/// <summary>
	/// Always called with i equal to bidders.Count. The new row is added to bidders before
	/// RefreshBidderUI, because that method reads bidders[i].
	/// </summary>
	private void CreateBidderUI(int i)
	{
		UIBidder uibidder = Instantiate(bidderPref, bidsGrid.transform.position, bidsGrid.transform.rotation);
		bidders.Add(uibidder);
		RefreshBidderUI(i);
		uibidder.transform.parent = bidsGrid.transform;
		uibidder.transform.localScale = new Vector3(1f, 1f, 1f);
	}

	/// <summary>
	/// The flag sprite is named after the country's numeric enum value, and it is set only when the
	/// club is in DataClub.All. Otherwise the row keeps its previous sprite.
	/// </summary>
	private void RefreshBidderUI(int bidNumber)
	{
		Bid bid = negotiationFootballer.lot.bids[bidNumber];
		UIBidder uibidder = bidders[bidNumber];
		uibidder.myName.text = bid.customer.sellerName;
		uibidder.clubName.text = bid.customer.clubName;
		uibidder.logo.shape = bid.customer.logo.shape;
		uibidder.logo.pattern = bid.customer.logo.pattern;
		uibidder.logo.image = bid.customer.logo.image;
		uibidder.logo.color1 = bid.customer.logo.color1;
		uibidder.logo.color2 = bid.customer.logo.color2;
		uibidder.logo.color3 = bid.customer.logo.color3;
		uibidder.offer.text = Utils.ToHumanReadableString(bid.offer, false);
		uibidder.Number.text = (bidNumber + 1).ToString();
		int clubId = bid.customer.clubId;
		if (DataClub.All.ContainsKey(clubId))
		{
			uibidder.FlagSprite.spriteName = ((int)DataClub.All[clubId].Country).ToString(Utils.CultureInvariant);
		}
		uibidder.SetRound(bid.roundNumber);
		// The round marker uses FirstBidderColor for the top bid in the current round and
		// SecondBidderColor for a top bid from an earlier round. Other bids get SecondBidderColor
		// in the current round and ThirdBidderColor otherwise.
		bool inCurrentRound = negotiationFootballer.lot.curRound == bid.roundNumber;
		if (bidNumber == 0)
		{
			uibidder.RoundSprite.color = (inCurrentRound ? FirstBidderColor : SecondBidderColor);
		}
		else
		{
			uibidder.RoundSprite.color = (inCurrentRound ? SecondBidderColor : ThirdBidderColor);
		}
		// Only the first three positions get a number background. From index 3 on, the colour
		// already on the row is left unchanged.
		switch (bidNumber)
		{
		case 0:
			uibidder.NumberBG.color = FirstBidderColor;
			break;
		case 1:
			uibidder.NumberBG.color = SecondBidderColor;
			break;
		case 2:
			uibidder.NumberBG.color = ThirdBidderColor;
			break;
		}
		uibidder.logo.Repaint();
	}

	/// <summary>
	/// Needs selectedFootballerLot to be set, and sends its lot id with the club id.
	/// </summary>
	public void AddFavorite()
	{
		Debug.Log("Adding Favorite club:" + FootballManager.ClubCurrent.clubId);
		Debug.Log("LotId:" + selectedFootballerLot.lotId);
		ISFSObject isfsobject = new SFSObject();
		isfsobject.PutInt("clubid", FootballManager.ClubCurrent.clubId);
		isfsobject.PutLong("lotid", selectedFootballerLot.lotId);
		SmartFoxConnector.Send("auction.addFavourite", isfsobject);
	}

	/// <summary>
	/// Win, lose and over all only drop the lot from TransferLotsBid. The next RepaintNegotiations
	/// then destroys its row.
	/// </summary>
	public static void ManipulateFootballerOnWin(UIFootballerTransfer f)
	{
		FootballManager.transfer.TransferLotsBid.Remove(f.lot.lotId);
	}

	public static void ManipulateFootballerOnLose(UIFootballerTransfer f)
	{
		FootballManager.transfer.TransferLotsBid.Remove(f.lot.lotId);
	}

	public static void ManipulateFootballerOnOver(UIFootballerTransfer f)
	{
		FootballManager.transfer.TransferLotsBid.Remove(f.lot.lotId);
	}

	/// <summary>
	/// The argument is not read. Both lists are rebuilt from shared state.
	/// </summary>
	private void RemoveFootballerFromTransfers(UIFootballerTransfer f)
	{
		negotiationGrid.repositionNow = true;
		RepaintTransfers();
		RepaintNegotiations();
	}

	private void ShowTradeWinAlertWindow(DataFootballer footballer)
	{
		FootballManager.ShowAlert().AlertTradeWin(footballer);
	}

	/// <summary>
	/// Rebuilds the detail page on every physics step, even when CheckNewBidder saw no change in
	/// the bid count.
	/// </summary>
	private void FixedUpdate()
	{
		RefreshNegotiationsPage();
	}

	/// <summary>
	/// Rebuilds the negotiation list first, then the transfer list, and requests a grid reposition
	/// after each.
	/// </summary>
	public void Refresh()
	{
		RepaintNegotiations();
		negotiationGrid.repositionNow = true;
		RepaintTransfers();
		transferGrid.repositionNow = true;
	}
}

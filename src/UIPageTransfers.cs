using System;
using System.Collections.Generic;
using System.Linq;
using Sfs2X.Entities.Data;
using UnityEngine;

/// <summary>
/// Screen controller for the transfer market: auction list with position filters and sorting, the
/// user's active bids, favourites and the bid detail page. Awake publishes the single instance
/// through the static field.
/// </summary>
public class UIPageTransfers : MonoBehaviour
{
	public UIScrollBar AllFootballersScrollBar;

	public UITabManager tabManager;

	public UIFootballerTransfer footballerPref;

	public UIFootballerTransfer footballerPrefFavourite;

	public TransferLot selectedFootballerLot;

	public UIFootballerLineUp selectedFootballer2;

	public UIFootballerTransfer negotiationFootballer;

	public UIGrid transferGrid;

	public UIGrid negotiationGrid;

	public float updateTimeMax;

	public long footballerId;

	public UIGrid favouriteGrid;

	public UITable bidsGrid;

	public UIBidder bidderPref;

	public List<UIBidder> bidders = new List<UIBidder>();

	public bool isLogined;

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

	public UIButton filterButton;

	public UIFootballer footballerProfile;

	public bool uiCameFromTransfer;

	private int pageSize = 10;

	private int pagePtr { get { return FootballManager.transfer.curPage; } }

	private int lastPagePtr = 8;

	private int lotPtr;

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

	private int LastBidsCount;

	/// <summary>
	/// True when no position filter is on; RepaintTransfers then shows every lot instead of none.
	/// </summary>
	private bool allChecked()
	{
		return !this.isAm && !this.isSt && !this.isRW && !this.isLW && !this.isLM && !this.isCM && !this.isRM && !this.isRWB && !this.isDM && !this.isLWB && !this.isLB && !this.isCD && !this.isRB && !this.isGK;
	}

	/// <summary>
	/// Clicking the column already sorted flips direction by reversing the list in place rather
	/// than re-sorting; a new column always starts ascending. A button name not in the switch falls
	/// back to sorting by name.
	/// </summary>
	public void sortClick(UIButton clickedButton)
	{
		transferSortColumn sortColumn = transferSortColumn.name;
		string name = clickedButton.name;
		switch (name)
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
		// Reversal relies on the list still being in the order sortList left it; anything that
		// reorders lTransferLots between clicks makes the flipped order wrong.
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
		this.RepaintTransfers();
	}

	/// <summary>
	/// Toggles one position filter by button name and swaps the button's default and pressed
	/// colours, using disabledColor as the temporary slot, so the button stays tinted while its
	/// filter is on.
	/// </summary>
	public void amClick(UIButton clickedButton)
	{
		this.filterButton = clickedButton;
		string name = clickedButton.name;
		switch (name)
		{
		case "AM":
			if (this.isAm)
			{
				this.isAm = false;
			}
			else
			{
				this.isAm = true;
			}
			// The three-way swap overwrites disabledColor with the old default colour on every
			// click.
			this.AM.disabledColor = this.AM.defaultColor;
			this.AM.defaultColor = this.AM.pressed;
			this.AM.pressed = this.AM.disabledColor;
			break;
		case "ST":
			if (this.isSt)
			{
				this.isSt = false;
			}
			else
			{
				this.isSt = true;
			}
			this.ST.disabledColor = this.ST.defaultColor;
			this.ST.defaultColor = this.ST.pressed;
			this.ST.pressed = this.ST.disabledColor;
			break;
		case "RW":
			if (this.isRW)
			{
				this.isRW = false;
			}
			else
			{
				this.isRW = true;
			}
			this.RW.disabledColor = this.RW.defaultColor;
			this.RW.defaultColor = this.RW.pressed;
			this.RW.pressed = this.RW.disabledColor;
			break;
		case "LW":
			if (this.isLW)
			{
				this.isLW = false;
			}
			else
			{
				this.isLW = true;
			}
			this.LW.disabledColor = this.LW.defaultColor;
			this.LW.defaultColor = this.LW.pressed;
			this.LW.pressed = this.LW.disabledColor;
			break;
		case "LM":
			if (this.isLM)
			{
				this.isLM = false;
			}
			else
			{
				this.isLM = true;
			}
			this.LM.disabledColor = this.LM.defaultColor;
			this.LM.defaultColor = this.LM.pressed;
			this.LM.pressed = this.LM.disabledColor;
			break;
		case "CM":
			if (this.isCM)
			{
				this.isCM = false;
			}
			else
			{
				this.isCM = true;
			}
			this.CM.disabledColor = this.CM.defaultColor;
			this.CM.defaultColor = this.CM.pressed;
			this.CM.pressed = this.CM.disabledColor;
			break;
		case "RM":
			if (this.isRM)
			{
				this.isRM = false;
			}
			else
			{
				this.isRM = true;
			}
			this.RM.disabledColor = this.RM.defaultColor;
			this.RM.defaultColor = this.RM.pressed;
			this.RM.pressed = this.RM.disabledColor;
			break;
		case "RWB":
			if (this.isRWB)
			{
				this.isRWB = false;
			}
			else
			{
				this.isRWB = true;
			}
			this.RWB.disabledColor = this.RWB.defaultColor;
			this.RWB.defaultColor = this.RWB.pressed;
			this.RWB.pressed = this.RWB.disabledColor;
			break;
		case "DM":
			if (this.isDM)
			{
				this.isDM = false;
			}
			else
			{
				this.isDM = true;
			}
			this.DM.disabledColor = this.DM.defaultColor;
			this.DM.defaultColor = this.DM.pressed;
			this.DM.pressed = this.DM.disabledColor;
			break;
		case "LWB":
			if (this.isLWB)
			{
				this.isLWB = false;
			}
			else
			{
				this.isLWB = true;
			}
			this.LWB.disabledColor = this.LWB.defaultColor;
			this.LWB.defaultColor = this.LWB.pressed;
			this.LWB.pressed = this.LWB.disabledColor;
			break;
		case "LB":
			if (this.isLB)
			{
				this.isLB = false;
			}
			else
			{
				this.isLB = true;
			}
			this.LB.disabledColor = this.LB.defaultColor;
			this.LB.defaultColor = this.LB.pressed;
			this.LB.pressed = this.LB.disabledColor;
			break;
		case "CD":
			if (this.isCD)
			{
				this.isCD = false;
			}
			else
			{
				this.isCD = true;
			}
			this.CD.disabledColor = this.CD.defaultColor;
			this.CD.defaultColor = this.CD.pressed;
			this.CD.pressed = this.CD.disabledColor;
			break;
		case "RB":
			if (this.isRB)
			{
				this.isRB = false;
			}
			else
			{
				this.isRB = true;
			}
			this.RB.disabledColor = this.RB.defaultColor;
			this.RB.defaultColor = this.RB.pressed;
			this.RB.pressed = this.RB.disabledColor;
			break;
		case "GK":
			if (this.isGK)
			{
				this.isGK = false;
			}
			else
			{
				this.isGK = true;
			}
			this.GK.disabledColor = this.GK.defaultColor;
			this.GK.defaultColor = this.GK.pressed;
			this.GK.pressed = this.GK.disabledColor;
			break;
		}
		this.RepaintTransfers();
	}

	/// <summary>
	/// Flips only the AM filter, whatever button is passed in.
	/// </summary>
	public void changeFilter(UIButton clicked)
	{
		if (this.isAm)
		{
			this.isAm = false;
		}
		else
		{
			this.isAm = true;
		}
		this.RepaintTransfers();
	}

	private void Awake()
	{
		UIPageTransfers.instance = this;
	}

	/// <summary>
	/// forceRepaint lets other code ask for a redraw that happens here on the main thread in the
	/// next frame.
	/// </summary>
	private void Update()
	{
		if (this.forceRepaint)
		{
			this.forceRepaint = false;
			this.RepaintTransfers();
		}
		this.CheckNewBidder();
	}

	/// <summary>
	/// Rebuilds the favourites grid from scratch each time: every existing row is destroyed, then
	/// one is made per entry in lFavourites. An empty list leaves the grid empty.
	/// </summary>
	public void RepaintFavourites()
	{
		UIFootballerTransfer[] componentsInChildren = this.favouriteGrid.transform.GetComponentsInChildren<UIFootballerTransfer>(true);
		for (int j = 0; j < componentsInChildren.Length; j++)
		{
			UnityEngine.Object.Destroy(componentsInChildren[j].gameObject);
		}
		for (int i = 0; i < FootballManager.transfer.lFavourites.Count; i++)
		{
			TransferLot lot = FootballManager.transfer.lFavourites[i];
			UIFootballerTransfer uifootballerTransfer = UnityEngine.Object.Instantiate(this.footballerPrefFavourite, this.favouriteGrid.transform.position, this.favouriteGrid.transform.rotation) as UIFootballerTransfer;
			uifootballerTransfer.lot = lot;
			uifootballerTransfer.footballer.Data = lot.footballer;
			uifootballerTransfer.transform.parent = this.favouriteGrid.transform;
			uifootballerTransfer.transform.localScale = new Vector3(1f, 1f, 1f);
			uifootballerTransfer.buttonBackground.color = this.BidBackgroundColor(this.BidNegotiationResult(uifootballerTransfer.lot.bids, (int)uifootballerTransfer.lot.lotId));
			uifootballerTransfer.Repaint();
			uifootballerTransfer.footballer.Repaint();
		}
		this.favouriteGrid.repositionNow = true;
	}

	/// <summary>
	/// Reuses existing rows by index and creates only the missing ones. Row i shows lot i + lotPtr;
	/// rows whose lot fails the position filter, or whose index runs past the list, are destroyed,
	/// so the grid can hold fewer rows than lots.
	/// </summary>
	public void RepaintTransfers()
	{
		UIFootballerTransfer[] componentsInChildren = this.transferGrid.transform.GetComponentsInChildren<UIFootballerTransfer>(true);
		bool flag = this.allChecked();
		for (int i = 0; i < FootballManager.transfer.lTransferLots.Count; i++)
		{
			int num = i + this.lotPtr;
			if (num >= FootballManager.transfer.lTransferLots.Count)
			{
				if (componentsInChildren.Length > i)
				{
					UnityEngine.Object.Destroy(componentsInChildren[i].gameObject);
				}
			}
			else
			{
				TransferLot transferLot = FootballManager.transfer.lTransferLots[num];
				FootballerPositions positionCurrent = transferLot.footballer.PositionCurrent;
				// A lot is shown when no filter is on, or when its current position matches any
				// filter that is on; filters combine with OR.
				if (flag || (this.isAm && positionCurrent.IsAm()) || (this.isSt && positionCurrent.IsSt()) || (this.isRW && positionCurrent.IsRw()) || (this.isLW && positionCurrent.IsLw()) || (this.isLM && positionCurrent.IsLm()) || (this.isCM && positionCurrent.IsCm()) || (this.isRM && positionCurrent.IsRm()) || (this.isRWB && positionCurrent.IsRwb()) || (this.isDM && positionCurrent.IsDm()) || (this.isLWB && positionCurrent.IsLwb()) || (this.isLB && positionCurrent.IsLb()) || (this.isCD && positionCurrent.IsCb()) || (this.isRB && positionCurrent.IsRb()) || (this.isGK && positionCurrent.IsGk()))
				{
					UIFootballerTransfer uifootballerTransfer;
					if (componentsInChildren.Length > i)
					{
						uifootballerTransfer = componentsInChildren[i];
					}
					else
					{
						uifootballerTransfer = (UnityEngine.Object.Instantiate(this.footballerPref, this.transferGrid.transform.position, this.transferGrid.transform.rotation) as UIFootballerTransfer);
					}
					uifootballerTransfer.type = FootballerTransferType.Common;
					if (transferLot != null)
					{
						uifootballerTransfer.lot = transferLot;
					}
					// transferLot was already dereferenced above, so the null test before it never
					// guards anything here.
					if (transferLot.footballer != null)
					{
						uifootballerTransfer.footballer.Data = transferLot.footballer;
					}
					uifootballerTransfer.transform.parent = this.transferGrid.transform;
					uifootballerTransfer.transform.localScale = new Vector3(1f, 1f, 1f);
					BidResult res = this.BidNegotiationResult(uifootballerTransfer.lot.bids, (int)uifootballerTransfer.lot.lotId);
					uifootballerTransfer.buttonBackground.color = this.BidBackgroundColor(res);
					uifootballerTransfer.SetTimerColor(this.BidTextColor(res));
					uifootballerTransfer.Repaint();
					uifootballerTransfer.footballer.Repaint();
				}
				else if (componentsInChildren.Length > i)
				{
					UnityEngine.Object.Destroy(componentsInChildren[i].gameObject);
				}
			}
		}
		// Removes leftover rows when the grid had more children than there are lots now, for
		// example after paging to a shorter list.
		for (int j = FootballManager.transfer.lTransferLots.Count; j < componentsInChildren.Length; j++)
		{
			UnityEngine.Object.Destroy(componentsInChildren[j].gameObject);
		}
		// Destroy takes effect at the end of the frame, so the grid is asked to reposition once
		// the children have actually changed.
		this.transferGrid.repositionNow = true;
	}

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
	/// Ranks the current club's place in a lot's bids, where index 0 is the leading bid. Win means
	/// leading, Part means outbid but still listed, Lost means the club has bid on the lot but is
	/// not in the list. None means the lot is not in TransferLotsBid or its bids array is null.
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

	/// <summary>
	/// Syncs the active-bids grid with TransferLotsBid: rows for known lots are updated in place,
	/// new lots get new rows.
	/// </summary>
	public void RepaintNegotiations()
	{
		// Rows whose lot has left TransferLotsBid (won, lost or over) are destroyed and dropped.
		for (int j = this.negotiations.Count - 1; j > -1; j--)
		{
			if (!FootballManager.transfer.TransferLotsBid.Any((KeyValuePair<long, TransferLot> l) => l.Value.lotId == this.negotiations[j].lot.lotId))
			{
				UnityEngine.Object.Destroy(this.negotiations[j].gameObject);
				this.negotiations.RemoveAt(j);
			}
		}
		for (int i = 0; i < FootballManager.transfer.TransferLotsBid.Count; i++)
		{
			// ElementAt walks the dictionary on each call, so this loop costs roughly quadratic
			// time in the number of active bids.
			if (this.negotiations.Any((UIFootballerTransfer n) => n.lot.lotId == FootballManager.transfer.TransferLotsBid.ElementAt<KeyValuePair<long, TransferLot>>(i).Value.lotId))
			{
				UIFootballerTransfer uifootballerTransfer = this.negotiations.First((UIFootballerTransfer n) => n.lot.lotId == FootballManager.transfer.TransferLotsBid.ElementAt(i).Value.lotId);
				uifootballerTransfer.lot = FootballManager.transfer.TransferLotsBid.ElementAt(i).Value;
				uifootballerTransfer.footballer.Data = FootballManager.transfer.TransferLotsBid.ElementAt(i).Value.footballer;
				uifootballerTransfer.Repaint();
				BidResult res = this.BidNegotiationResult(uifootballerTransfer.lot.bids, (int)uifootballerTransfer.lot.lotId);
				uifootballerTransfer.buttonBackground.color = this.BidBackgroundColor(res);
				uifootballerTransfer.SetTimerColor(this.BidTextColor(res));
			}
			else
			{
				UIFootballerTransfer uifootballerTransfer2 = UnityEngine.Object.Instantiate(this.footballerPref, this.negotiationGrid.transform.position, this.negotiationGrid.transform.rotation) as UIFootballerTransfer;
				uifootballerTransfer2.type = FootballerTransferType.Bid;
				uifootballerTransfer2.lot = FootballManager.transfer.TransferLotsBid.ElementAt(i).Value;
				uifootballerTransfer2.footballer.Data = FootballManager.transfer.TransferLotsBid.ElementAt(i).Value.footballer;
				uifootballerTransfer2.transform.parent = this.negotiationGrid.transform;
				uifootballerTransfer2.transform.localScale = new Vector3(1f, 1f, 1f);
				uifootballerTransfer2.Repaint();
				BidResult res2 = this.BidNegotiationResult(uifootballerTransfer2.lot.bids, (int)uifootballerTransfer2.lot.lotId);
				uifootballerTransfer2.buttonBackground.color = this.BidBackgroundColor(res2);
				uifootballerTransfer2.SetTimerColor(this.BidTextColor(res2));
				this.negotiations.Add(uifootballerTransfer2);
			}
		}
		// The negotiations panel grows 80 units per active bid, up to -1144 (about 14 rows). For
		// example, 3 bids gives -240 and 20 bids is clamped to -1144. The caption and the full
		// list are re-anchored afterwards so they sit below the panel.
		float num = Mathf.Clamp(FootballManager.transfer.TransferLotsBid.Count * -80, -1144, 0);
		UIPanel component = this.negotiationGrid.transform.parent.GetComponent<UIPanel>();
		component.bottomAnchor.absolute = (int)num;
		component.UpdateAnchors();
		this.AllListCaption.UpdateAnchors();
		UIPanel component2 = this.transferGrid.transform.parent.GetComponent<UIPanel>();
		component2.UpdateAnchors();
		this.negotiationGrid.repositionNow = true;
	}

	/// <summary>
	/// Every time the screen opens it returns to the first tab, restarts the update timer, hides a
	/// trade-win alert left over from last time and redraws both lists.
	/// </summary>
	public void OnEnable()
	{
		this.tabManager.GoToPage(0);
		this.updateTimeCur = this.updateTimeMax;
		if (this.TradeWinAlertWindow.gameObject.activeSelf)
		{
			this.TradeWinAlertWindow.gameObject.SetActive(false);
		}
		this.RepaintTransfers();
		this.RepaintNegotiations();
	}

	/// <summary>
	/// Tells the server this club has left the auction screen, which pairs with auction.login in
	/// GoToTransfers.
	/// </summary>
	public void OnDisable()
	{
		ISFSObject isfsobject = new SFSObject();
		isfsobject.PutInt("clubid", FootballManager.ClubCurrent.clubId);
		SmartFoxConnector.Send("auction.disconnect", isfsobject);
	}

	/// <summary>
	/// Shows the wait dialog until the server answers. isLogined is set as soon as the request is
	/// sent, without waiting for that answer.
	/// </summary>
	public void GoToTransfers()
	{
		FootballManager.Instance.WndDlgWait.gameObject.SetActive(true);
		ISFSObject isfsobject = new SFSObject();
		isfsobject.PutInt("clubid", FootballManager.ClubCurrent.clubId);
		SmartFoxConnector.Send("auction.login", isfsobject);
		this.isLogined = true;
	}

	public void GoToTransfersZero()
	{
		this.tabManager.GoToPage(1);
	}

	public void GoToScouts()
	{
		this.tabManager.GoToPage(2);
	}

	public void GoToNegotiationsPre()
	{
		this.footballerProfile.Data = this.selectedFootballerLot.footballer;
		this.tabManager.GoToPage(4);
		this.footballerProfile.Repaint();
	}

	public void GoToNegotiations()
	{
		this.tabManager.GoToPage(3);
		this.RefreshNegotiationsPage();
	}

	/// <summary>
	/// Bidding needs at least one token; with none, the purchase popup opens and nothing is sent.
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
	/// Asks for the next page only when the scroll bar is exactly at the bottom and fewer than
	/// lastPagePtr (8) pages have been passed; at the top it asks for the previous page. Both use
	/// exact float equality.
	/// </summary>
	public void CheckChangePageNeed()
	{
		if (this.AllFootballersScrollBar.value == 1f)
		{
			if (this.pagePtr < this.lastPagePtr)
			{
				this.NextPage();
			}
		}
		else if (this.AllFootballersScrollBar.value == 0f && this.pagePtr > 0)
		{
			this.PreviousPage();
		}
	}

	/// <summary>
	/// For example, pageSize 10 with barSize 0.5 gives 1 / (10 * 0.5) = 0.2. barSize 1 divides by
	/// zero and returns infinity.
	/// </summary>
	private float gridVal()
	{
		return 1f / ((float)this.pageSize * (1f - this.AllFootballersScrollBar.barSize));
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

	public void PreviousPage()
	{
		ISFSObject isfsobject = new SFSObject();
		isfsobject.PutInt("clubid", FootballManager.ClubCurrent.clubId);
		isfsobject.PutInt("curpage", FootballManager.transfer.curPage);
		SmartFoxConnector.Send("auction.previouspage", isfsobject);
	}

	/// <summary>
	/// Refreshes the bid detail page only when the number of bids on the open lot has changed since
	/// the last check.
	/// </summary>
	private void CheckNewBidder()
	{
		if (this.negotiationFootballer.lot != null && this.negotiationFootballer.lot.bids != null && this.negotiationFootballer.gameObject.activeSelf && this.negotiationFootballer.lot.bids.Length != this.LastBidsCount)
		{
			this.LastBidsCount = this.negotiationFootballer.lot.bids.Length;
			if (this.negotiationFootballer.gameObject.activeSelf)
			{
				this.RefreshNegotiationsPage();
			}
		}
	}

	/// <summary>
	/// Runs on every FixedUpdate as well as on demand, so it must stay cheap and quietly do nothing
	/// when no lot is selected. Bidder rows are kept in step with the bids array: extra rows are
	/// destroyed from the end, existing ones are updated and missing ones are created.
	/// </summary>
	public void RefreshNegotiationsPage()
	{
		if (this.selectedFootballerLot != null)
		{
			this.negotiationFootballer.lot = this.selectedFootballerLot;
			this.footballerId = this.selectedFootballerLot.footballer.Id;
			this.negotiationFootballer.footballer.Data = this.selectedFootballerLot.footballer;
			this.negotiationFootballer.footballer.Repaint();
			this.negotiationFootballer.nextOffer.text = Utils.ToHumanReadableString(this.selectedFootballerLot.nextOffer, false);
			TransferLot transferLot = this.selectedFootballerLot;
			if (transferLot.curRound == 1)
			{
				this.negotiationFootballer.round.text = Localization.Get("Initial round");
			}
			else
			{
				// The first round is the initial round, so round 3 is shown as knockout round 2.
				this.negotiationFootballer.round.text = Localization.Get("Knockout Round") + (this.selectedFootballerLot.curRound - 1);
			}
			this.negotiationFootballer.SetTimerColor(this.BidTextColor(this.BidNegotiationResult(this.negotiationFootballer.lot.bids, (int)this.negotiationFootballer.lot.lotId)));
			int count = this.bidders.Count;
			int num = (this.negotiationFootballer.lot.bids != null) ? this.negotiationFootballer.lot.bids.Length : 0;
			if (count > num)
			{
				for (int i = count - 1; i >= num; i--)
				{
					UnityEngine.Object.Destroy(this.bidders[i].gameObject);
					this.bidders.RemoveAt(i);
				}
			}
			for (int j = 0; j < num; j++)
			{
				if (j < count)
				{
					this.RefreshBidderUI(j);
				}
				else
				{
					this.CreateBidderUI(j);
				}
			}
			this.bidsGrid.repositionNow = true;
			this.negotiationFootballer.Repaint();
		}
	}

	/// <summary>
	/// Adds the row to bidders before RefreshBidderUI runs, because that method looks the row up by
	/// index.
	/// </summary>
	private void CreateBidderUI(int i)
	{
		UIBidder uibidder = UnityEngine.Object.Instantiate(this.bidderPref, this.bidsGrid.transform.position, this.bidsGrid.transform.rotation) as UIBidder;
		this.bidders.Add(uibidder);
		this.RefreshBidderUI(i);
		uibidder.transform.parent = this.bidsGrid.transform;
		uibidder.transform.localScale = new Vector3(1f, 1f, 1f);
	}

	/// <summary>
	/// Fills bidder row bidNumber from the matching bid; both lists must have at least bidNumber +
	/// 1 entries. The flag sprite is set only for clubs found in DataClub.All.
	/// </summary>
	private void RefreshBidderUI(int bidNumber)
	{
		Bid bid = this.negotiationFootballer.lot.bids[bidNumber];
		UIBidder uibidder = this.bidders[bidNumber];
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
		int curRound = this.negotiationFootballer.lot.curRound;
		int roundNumber = bid.roundNumber;
		// The round marker is dimmed one step when the bid came from an earlier round than the
		// lot's current round.
		bool flag = curRound == roundNumber;
		if (bidNumber == 0)
		{
			uibidder.RoundSprite.color = (flag ? this.FirstBidderColor : this.SecondBidderColor);
		}
		else
		{
			uibidder.RoundSprite.color = (flag ? this.SecondBidderColor : this.ThirdBidderColor);
		}
		// Only the top three places get a rank colour; later rows keep whatever colour they had
		// before.
		switch (bidNumber)
		{
		case 0:
			uibidder.NumberBG.color = this.FirstBidderColor;
			break;
		case 1:
			uibidder.NumberBG.color = this.SecondBidderColor;
			break;
		case 2:
			uibidder.NumberBG.color = this.ThirdBidderColor;
			break;
		}
		uibidder.logo.Repaint();
	}

	public void AddFavorite()
	{
		Debug.Log("Adding Favorite club:" + FootballManager.ClubCurrent.clubId);
		Debug.Log("LotId:" + this.selectedFootballerLot.lotId);
		ISFSObject isfsobject = new SFSObject();
		isfsobject.PutInt("clubid", FootballManager.ClubCurrent.clubId);
		isfsobject.PutLong("lotid", this.selectedFootballerLot.lotId);
		SmartFoxConnector.Send("auction.addFavourite", isfsobject);
	}

	/// <summary>
	/// These three handlers only drop the lot from TransferLotsBid; the screen updates on the next
	/// repaint.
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

	private void RemoveFootballerFromTransfers(UIFootballerTransfer f)
	{
		this.negotiationGrid.repositionNow = true;
		this.RepaintTransfers();
		this.RepaintNegotiations();
	}

	private void ShowTradeWinAlertWindow(DataFootballer footballer)
	{
		FootballManager.ShowAlert().AlertTradeWin(footballer);
	}

	/// <summary>
	/// Runs at physics rate, so the detail page redraws several times a second even when nothing
	/// has changed.
	/// </summary>
	private void FixedUpdate()
	{
		this.RefreshNegotiationsPage();
	}

	public void Refresh()
	{
		this.RepaintNegotiations();
		this.negotiationGrid.repositionNow = true;
		this.RepaintTransfers();
		this.transferGrid.repositionNow = true;
	}
}

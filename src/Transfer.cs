/*
 * Parses transfer-market data from server objects and holds the client's transfer list state.
 * TransferSeller and TransferCustomer read a club id, a club name, a seller name joined from first
 * and last name, and a logo. Bid wraps an offer together with its bidding customer. Transfer keeps
 * lots in lists and id-keyed dictionaries and sorts the main list by the chosen column.
 */
using System;
using System.Collections.Generic;
using Sfs2X.Entities.Data;
using UnityEngine;

public class TransferSeller
{
	public int clubId;
	public string sellerName;
	public string clubName;
	public Logo logo = null;


	public static TransferSeller[] FromSFSArray(ISFSArray from)
	{
		TransferSeller[] sellers = new TransferSeller[from.Count];

		for (int i = 0; i < sellers.Length; i++)
		{
			sellers[i] = FromSFSObject(from.GetSFSObject(i));
		}

		return sellers;

	}

	public static TransferSeller FromSFSObject(ISFSObject from)
	{

		// A first name A and last name B give "A B"; the space is added even when either part is
		// empty.
		return new TransferSeller()
		{
			clubId	= from.GetInt("clubid"),
			clubName = from.GetUtfString("clubname"),
			sellerName = from.GetUtfString("firstname")+" "+ from.GetUtfString("lastname"),
			logo = Logo.FromISFSObject(from.GetSFSObject("logo"))
		};
	}
}


public class Bid
{
	public long bidId;
	public long offer;
	public int roundNumber;
	public TransferCustomer customer;

	public static Bid FromSFSObject(ISFSObject from)
	{
		return new Bid()
		{
			bidId = from.GetLong("bidid"),
			offer = from.GetLong("offer"),
			roundNumber = from.GetInt("roundnumber"),
			customer = TransferCustomer.FromSFSObject(from.GetSFSObject("bidder"))
		};
	}

	public static Bid[] FromSFSArray(ISFSArray from)
	{
		Bid[] bids = new Bid[from.Count];

		for (int i = 0; i < from.Count; i++)
		{
			bids[i] = FromSFSObject(from.GetSFSObject(i));
		}

		//  Сортировка массива ставок, на случай, если бэк выдаст неотсортированный массив.
		for (int i = 0; i < bids.Length; i++)
		{
			// Bubble sort by offer, highest first: offers 100, 300, 200 become 300, 200, 100.
			for (int j = 0; j < (bids.Length - 1); j++)
			{
				if (bids[j].offer < bids[j + 1].offer)
				{
					Bid tempBit = bids[j];
					bids[j] = bids[j + 1];
					bids[j + 1] = tempBit;
				}
			}
		}
		return bids;
	}
}

public class TransferCustomer
{
	public int clubId;
	public string sellerName;
	public string clubName;
	public Logo logo = null;


	public static TransferCustomer[] FromSFSArray(ISFSArray from)
	{
		TransferCustomer[] customers = new TransferCustomer[from.Count];

		for (int i = 0; i < customers.Length; i++)
		{
			customers[i] = FromSFSObject(from.GetSFSObject(i));
		}

		return customers;

	}

	public static TransferCustomer FromSFSObject(ISFSObject from)
	{

		TransferCustomer customer = new TransferCustomer();
		customer.clubId = from.GetInt("clubid");
		customer.clubName = from.GetUtfString("clubname");
		customer.sellerName = from.GetUtfString("firstname") + " " + from.GetUtfString("lastname");

		// The customer always gets a logo, an empty one when the object has no logo key.
		customer.logo = new Logo();
		if (from.ContainsKey("logo"))
			customer.logo = Logo.FromISFSObject(from.GetSFSObject("logo"));

		return customer;
	}
}


public class Transfer
{
	public int curPage;
	public int allPages;

	/// <summary>
	/// sortList reorders only this list; the favourites list and the dictionaries are not touched.
	/// </summary>
	public List<TransferLot> lTransferLots = new List<TransferLot>();
	public List<TransferLot> lFavourites = new List<TransferLot>();
	public Dictionary<long, TransferLot> TransferLots = new Dictionary<long, TransferLot>();
	public Dictionary<long, TransferLot> TransferLotsBid = new Dictionary<long, TransferLot>();	//	Лоты на которые маэнджер делал ставку

	//  State for sorting
	public transferSortColumn sortColumn = transferSortColumn.deadline;
	/// <summary>
	/// True means ascending; sortList reverses the list when it is false.
	/// </summary>
	public bool sortAsc = true;


	//  Sort transfer list
	public void sortList()
	{
		// Each case sorts ascending by one field; a column with no case leaves the order as it
		// was.
		switch (sortColumn)
		{
			case transferSortColumn.name:
				lTransferLots.Sort((x, y) => x.footballer.NameFull.CompareTo(y.footballer.NameFull));
				break;
			case transferSortColumn.role:
				lTransferLots.Sort((x, y) => x.footballer.PositionCurrent.CompareTo(y.footballer.PositionCurrent));
				break;
			case transferSortColumn.age:
				lTransferLots.Sort((x, y) => x.footballer.Age.CompareTo(y.footballer.Age));
				break;
			case transferSortColumn.spec:
				lTransferLots.Sort((x, y) => x.footballer.Ability.CompareTo(y.footballer.Ability));
				break;
			case transferSortColumn.level:
				lTransferLots.Sort((x, y) => x.footballer.Level.CompareTo(y.footballer.Level));
				break;
			case transferSortColumn.value:
				lTransferLots.Sort((x, y) => x.footballer.Cost.CompareTo(y.footballer.Cost));
				break;
			case transferSortColumn.deadline:
				// Deadline, the default column, orders by roundEnds.
				lTransferLots.Sort((x, y) => x.roundEnds.CompareTo(y.roundEnds));
				break;
		}

		// Descending order comes from reversing the ascending result, which also flips the order
		// of lots with equal keys.
		if (!sortAsc)
			lTransferLots.Reverse();
	}
}

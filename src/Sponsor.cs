/*
 * Maps a server object to a sponsor contract and builds id-keyed collections of them.
 * FromSFSObject does not read offer, icon, price or tittle, so they keep their defaults.
 */
using System;
using System.Collections.Generic;
using Sfs2X.Entities.Data;
using UnityEngine;

[Serializable]
public class Sponsor
{

	public long id;
	public SponsorsTypes sponsor;
	public ContractType contractType;
	public int offer;
	public bool isSigned;
	public string icon;
	public int price;
	public long payment;
	public long additionalPayment;
	public int addPaymentFreq;
	public long duration;
	public long availableSince;
	public long availableUntil;
	public long signedAt;
	public long expiresAt;
	public long lastTimeMoneyTaken;
	public string tittle;


	public static Sponsor FromSFSObject(ISFSObject from)
	{
		// The id comes from the key sponsorId. Each enum is read as a byte, turned into its
		// decimal string and parsed with Enum.Parse, which also accepts a number that names no
		// member.
		return new Sponsor()
		{
			additionalPayment = from.GetLong("additionalPayment"),
			addPaymentFreq = from.GetInt("addPaymentFreq"),
			availableSince = from.GetLong("availableSince"),
			availableUntil = from.GetLong("availableUntil"),
			contractType = (ContractType)Enum.Parse(typeof(ContractType), from.GetByte("contractType").ToString()),
			duration = from.GetLong("duration"),
			expiresAt = from.GetLong("expiresAt"),
			id = from.GetLong("sponsorId"),
			isSigned = from.GetBool("isSigned"),
			lastTimeMoneyTaken = from.GetLong("lastTimeMoneyTaken"),
			payment = from.GetLong("payment"),
			signedAt = from.GetLong("signedAt"),
			sponsor = (SponsorsTypes)Enum.Parse(typeof(SponsorsTypes), from.GetByte("sponsor").ToString())
		};
	}

	public static Dictionary<long, Sponsor> FromSFSArray(ISFSArray from, Dictionary<long, Sponsor> dictionary = null)
	{
		Dictionary<long, Sponsor> sponsors = new Dictionary<long, Sponsor>();

		// With no dictionary passed, each sponsor goes into the new dictionary that is returned.
		// With one passed, sponsors go into it by id and the returned dictionary stays empty.
		for (int i = 0; i < from.Count; i++)
		{
			if (dictionary == null)
				sponsors.Update(FromSFSObject(from.GetSFSObject(i)).id, FromSFSObject(from.GetSFSObject(i)));
			else
				dictionary.Update(FromSFSObject(from.GetSFSObject(i)).id, FromSFSObject(from.GetSFSObject(i)));
		}

		return sponsors;
	}
}

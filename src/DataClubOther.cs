/*
 * Reads a summary of another club from a server object: its profile fields, squad ids, tactic
 * scheme, stadium and trophies. The average age and team value are computed from the footballers
 * already present in DataFootballer.All.
 */
using System;
using System.Collections.Generic;
using Sfs2X.Entities.Data;
using UnityEngine;

public class DataClubOther : DataItem
{
    public int AvgTeamAge;
    public DateTime Founded;
    public long Money;
    public string Name;
    public string FanClubName;
    public int Logo;
    public Texture2D LogoTextureLarge;
    public Texture2D LogoTextureLargest;
    public Texture2D LogoTextureMedium;
    public Texture2D LogoTextureSmall;
    public Countries Country;
    public string City;
    public long TeamValue;
    public int LastSeasonPlace;
    public Material Material;
    public DataBuilding Stadium;
    public List<int> Trophies;
    public List<long> Footballers;
    public TacticScheme TacticScheme;

    /// <summary>
    /// Leaves every field at its default.
    /// </summary>
    public DataClubOther()
    {
    }

    public DataClubOther(ISFSObject data) : base(data)
    {
    }

    public override void ReadData(ISFSObject data)
    {
        base.ReadData(data);

        Founded = data.GetDateTime("foundeddate");
        Money = data.GetLong("money");
        Name = data.GetUtfString("name");
        FanClubName = data.GetUtfString("fanclub");
        Country = data.GetEnum<Countries>("country");
        City = data.GetUtfString("city");
        LastSeasonPlace = data.GetInt("lastsessionplace");


        // Each id is cast to int when the list is walked below.
        Footballers = data.GetArrayOfIndexedFootballers<DataFootballer>("footballers");

        AvgTeamAge = 0;
        TeamValue = 0;
        int known = 0;

        // Ids missing from DataFootballer.All add nothing and are not counted in the divisor.
        foreach (int id in Footballers)
        {
            DataFootballer footballer;
            if (DataFootballer.All.TryGetValue(id, out footballer))
            {
                AvgTeamAge += footballer.Age;
                // The value sum uses the same known footballers as the age sum, but unlike the age
                // it is not divided.
                TeamValue += footballer.Cost;
                known++;
            }
        }

        // Integer division drops the remainder: ages 20, 21 and 22 give 63 / 3 = 21. A squad
        // with no known footballer keeps an average of 0.
        if (known > 0) AvgTeamAge /= known;

        TacticScheme = data.GetEnum<TacticScheme>("tactic");
        // The stadium is built from the "infrastructure" object, and the trophies come from the
        // "items" array.
        Stadium = new DataBuilding(data.GetSFSObject("infrastructure"));

        Trophies = data.GetArrayOfIndexedObjects<DataTrophy>("items");
    }
}

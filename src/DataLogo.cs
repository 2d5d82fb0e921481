/*
 * Customizable club logo sold as a shop item, with static tables of all logos and of shape,
 * pattern and symbol prices. A new local logo takes a dummy negative id and default colors.
 * ReadData fills a logo from server data and skips the look fields for premium logos. Update
 * serializes the logo through BuildData and sends it as "logo.update". HandleUpdate moves a logo
 * from id_old to its new id and raises LogoUpdated.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

using Sfs2X.Entities.Data;

public class DataLogo : DataShopItem
{
	/// <summary>
	/// Logos keyed by Id. Both constructors pass the logo to Utils.Update with this table, and
	/// HandleUpdate rekeys entries in it.
	/// </summary>
	public static Dictionary<int, DataLogo> All = new Dictionary<int, DataLogo>();
	/// <summary>
	/// Price tables keyed by shape, pattern and symbol id, each replaced wholesale by ReadPrices.
	/// </summary>
	public static Dictionary<int, int> PricesShapes = new Dictionary<int, int>();
	public static Dictionary<int, int> PricesPatterns = new Dictionary<int, int>();
	public static Dictionary<int, int> PricesSymbols = new Dictionary<int, int>();

    /// <summary>
    /// Raised by HandleUpdate with the logo id and whether err was zero or above.
    /// </summary>
    public static Action<int, bool> LogoUpdated;

	// Identification
    public Color Color1 = Color.red;
    public Color Color2 = Color.green;
    public Color Color3 = Color.blue;
	
    public int Pattern = 1;
    public int Shape = 1;

	public int Image = 1;
	
	public DataLogo()
	{	
		// A true result means no free id was found within ten steps, so the logo keeps the field
		// defaults and is never passed to Utils.Update.
		if (GenerateDummyItemId(All.Keys))
		{
			return;
		}
		
        Color1 = new Color32(184,215,167,255);
        Color2 = new Color32(162,118,198,255);
        Color3 = new Color32(255,120,9,255);
		Pattern = 1;
		Shape = 1;
        ItemTypeVal = ItemType.Logo;

        Utils.Update(All, Id, this); 
	}
	
	public DataLogo(ISFSObject data) : base(data)
	{
	}
	
    public override void ReadData(ISFSObject data)
	{
        base.ReadData(data);

        Debug.Log("logo data: " + String.Join(", ", data.GetKeys()));

        Pattern = data.GetInt("pattern");
        // Premium logos take only pattern from the server, and shape, image and colors keep their
        // current values.
        if (!IsPremium)
        {
            Shape = data.GetInt("shape");
	        Image = data.GetInt("image");
	        Color1 = NGUIText.ParseColor(data.GetUtfString("color1"));
	        Color2 = NGUIText.ParseColor(data.GetUtfString("color2"));
	        Color3 = NGUIText.ParseColor(data.GetUtfString("color3"));
        }

        ItemTypeVal = ItemType.Logo;

		Utils.Update(All, Id, this);
	}
	
	public void SetImage(TextureSize size)
	{
	}

	private static void ReadLogoShapePrices(ISFSArray array)
	{
        // The table is cleared before filling. Dictionary.Add throws on a repeated id, which
        // leaves the table partly filled.
        PricesShapes.Clear();

        int itemsCount = array.Count;
        for (int i = 0; i < itemsCount; i++)
        {
            ISFSObject priceEntry = array.GetSFSObject(i);
            int id = priceEntry.GetInt("shape");
            int price = priceEntry.GetInt("price");

            PricesShapes.Add(id, price);
        }
    }

    private static void ReadLogoPatternPrices(ISFSArray array)
    {
        PricesPatterns.Clear();

        int itemsCount = array.Count;
        for (int i = 0; i < itemsCount; i++)
        {
            ISFSObject priceEntry = array.GetSFSObject(i);
            int id = priceEntry.GetInt("pattern");
            int price = priceEntry.GetInt("price");

            PricesPatterns.Add(id, price);
        }
    }

    private static void ReadLogoSymbolPrices(ISFSArray array)
    {
        PricesSymbols.Clear();

        int itemsCount = array.Count;
        for (int i = 0; i < itemsCount; i++)
        {
            ISFSObject priceEntry = array.GetSFSObject(i);
            int id = priceEntry.GetInt("symbol");
            int price = priceEntry.GetInt("price");

            PricesSymbols.Add(id, price);
        }
    }

    public static void ReadPrices(ISFSObject data)
    {
        // Reads shapes, then patterns, then symbols, and an exception in one leaves the later
        // tables as they were.
        ReadLogoShapePrices(data.GetSFSArray("shapes"));
        ReadLogoPatternPrices(data.GetSFSArray("patterns"));
        ReadLogoSymbolPrices(data.GetSFSArray("symbols"));
    }

    public static void HandleExtensionRequests(string cmd, ISFSObject data, int err)
    {
        // Only "update" is handled, and any other command is ignored.
        switch (cmd)
        {
            case "update":
                HandleUpdate(data, err);
                break;
        }
    }

    public static void HandleUpdate(ISFSObject data = null, int err = 0)
    {
        if (data == null)
        {
            return;
        }

        int id = data.GetInt("id");

        // For example, id_old -3 and id 42 move the logo from key -3 to key 42 and set its Id to
        // 42, while All.Add throws if 42 is already a key.
        if (data.ContainsKey("id_old"))
        {
            int oldId = data.GetInt("id_old");
            if (All.ContainsKey(oldId))
            {
                DataLogo logo = All[oldId];
                logo.Id = id;
                All.Remove(oldId);
                All.Add(id, logo);
            }
            else
            {
                Debug.LogWarning("Logo id update failed " + id + " " + oldId);
            }
        }

        // Raised even without id_old or after a failed rekey, and a negative err reports failure.
        if (LogoUpdated != null)
        {
            LogoUpdated(id, err >= 0);
        }
    }
	
    public override void BuildData(ISFSObject data)
	{
		base.BuildData(data);

        // Premium logos send only what the base writes, so pattern is left out as well.
        if (IsPremium)
        {
            return;
        }
		
		data.PutUtfString("color1", NGUIText.EncodeColor(Color1));
		data.PutUtfString("color2", NGUIText.EncodeColor(Color2));
		data.PutUtfString("color3", NGUIText.EncodeColor(Color3));
		
        data.PutInt("shape", Shape);
		data.PutInt("pattern", Pattern);
		data.PutInt("image", Image);
	}

    public void Update()
    {
        ISFSObject data = new SFSObject();
        BuildData(data);
        SmartFoxConnector.Send("logo.update", data);
    }
}

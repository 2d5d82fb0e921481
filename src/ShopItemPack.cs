/*
 * Describes one shop entry and builds it from a logo or shirt, converting their colours to hex
 * strings, or from a server object. Parsing branches on the item type: logos and shirts read
 * either a premium id or their look, while any other type reads a count. Cost, flags and sale data
 * are read after the branch, and a sale price overrides the cost read before it. FromSFSArray maps
 * each array element through FromSFSObject in order.
 */
using Sfs2X.Entities.Data;
using UnityEngine;

public class ShopItemPack
{
    public ItemShopType itemType;
    public ItemAdditionalInfo additionalInfo;
    public int id;
    public byte pattern;
    public byte shape;
    public byte image;
    public bool isPremium;
    public int premiumId;
    public string color1;
    public string color2;
    public string color3;
    public bool isOnSale;
    public bool isOfficial;
    public bool isBestOffer;
    public bool isNew;
    public int count;
    public long cost;
    public long oldCost;
    public long expiresDate;
    public string platformShopId;

    /// <summary>
    /// Every constructor except the one taking an ExtraType leaves this at None.
    /// </summary>
    public enum ExtraType { None = 0, Free, Buy };
    public ExtraType extraItem;

    /// <summary>
    /// Set only from the constructors' storage argument; FromSFSObject leaves it false.
    /// </summary>
    public bool storageItem = false;

    public ShopItemPack() { }

    public ShopItemPack(ExtraType type)
    {
        extraItem = type;
    }

    /// <summary>
    /// Copies the logo's look, with colours turned into hex strings; cost, count and the sale flags
    /// stay at their defaults.
    /// </summary>
    public ShopItemPack(Logo logo, bool storage = false)
    {
        itemType = ItemShopType.LOGO;
        id = logo.id;
        isPremium = logo.isPremium;
        premiumId = logo.premiumId;
        pattern = logo.pattern;
        shape = logo.shape;
        image = logo.image;
        color1 = ColorToHexConverter.ColorToHex(logo.color1);
        color2 = ColorToHexConverter.ColorToHex(logo.color2);
        color3 = ColorToHexConverter.ColorToHex(logo.color3);

        storageItem = storage;
    }

    /// <summary>
    /// Shirts carry two colours and no shape or image, so those fields stay zero and color3 stays
    /// null.
    /// </summary>
    public ShopItemPack(Shirt shirt, bool storage = false)
    {
        itemType = ItemShopType.SHIRT;
        id = shirt.id;
        isPremium = shirt.isPremium;
        premiumId = shirt.premiumId;
        pattern = shirt.pattern;
        color1 = ColorToHexConverter.ColorToHex(shirt.color1);
        color2 = ColorToHexConverter.ColorToHex(shirt.color2);

        storageItem = storage;
    }

    public static ShopItemPack FromSFSObject(ISFSObject data)
    {
        ShopItemPack pack = new ShopItemPack();
        // A missing id or type keeps the default: 0 for id and the enum's default value for type.
        if (data.ContainsKey("id"))
        {
            pack.id = data.GetInt("id");
        }
        if (data.ContainsKey("type"))
        {
            pack.itemType = data.GetEnum<ItemShopType>("type");
        }

        if (pack.itemType == ItemShopType.LOGO)
        {
            // A premium item reads only its premium id, under the lowercase key premiumid; its
            // pattern, image, shape and colours are not read.
            if (data.GetBool("isPremium"))
            {
                pack.isPremium = data.GetBool("isPremium");
                pack.premiumId = data.GetInt("premiumid");
            }
            else
            {
                // Each look field is optional, and a missing key leaves that field at its default.
                if (data.ContainsKey("pattern"))
                {
                    pack.pattern = data.GetByte("pattern");
                }
                if (data.ContainsKey("image"))
                {
                    pack.image = data.GetByte("image");
                }

                if (data.ContainsKey("shape"))
                {
                    pack.shape = data.GetByte("shape");
                }
                if (data.ContainsKey("color1"))
                {
                    pack.color1 = data.GetUtfString("color1");
                    Debug.Log(pack.color1);
                }
                if (data.ContainsKey("color2"))
                {
                    pack.color2 = data.GetUtfString("color2");
                    Debug.Log(pack.color2);
                }
                if (data.ContainsKey("color3"))
                {
                    pack.color3 = data.GetUtfString("color3");
                    Debug.Log(pack.color3);
                }
            }
        }
        else if (pack.itemType == ItemShopType.SHIRT)
        {
            // Shirts follow the same premium rule as logos, and they read no image or third
            // colour.
            if (data.GetBool("isPremium"))
            {
                pack.isPremium = data.GetBool("isPremium");
                pack.premiumId = data.GetInt("premiumid");
            }
            else
            {
                if (data.ContainsKey("pattern"))
                {
                    pack.pattern = data.GetByte("pattern");
                }
                if (data.ContainsKey("shape"))
                {
                    pack.shape = data.GetByte("shape");
                }
                if (data.ContainsKey("color1"))
                {
                    pack.color1 = data.GetUtfString("color1");
                }
                if (data.ContainsKey("color2"))
                {
                    pack.color2 = data.GetUtfString("color2");
                }
            }
        }
        else
        {
            // Other item types read count and fall back to amount; count wins when both are
            // present.
            if (data.ContainsKey("count"))
            {
                pack.count = data.GetInt("count");
            }
            else if(data.ContainsKey("amount"))
            {
                pack.count = data.GetInt("amount");
            }
        }

        // The value is read as an int and widened to long; cost takes precedence over price when
        // both exist.
        if (data.ContainsKey("cost"))
        {
            pack.cost = data.GetInt("cost");
        }
        else if (data.ContainsKey("price"))
        {
            pack.cost = data.GetInt("price");
        }
        if (data.ContainsKey("platformShopId"))
        {
            pack.platformShopId = data.GetUtfString("platformShopId");
        }

        //-4 is new
        if (data.ContainsKey("isNew"))
        {
            pack.isNew = data.GetBool("isNew");
        }
        //-5 is official
        if (data.ContainsKey("isOfficial"))
        {
            pack.isOfficial = data.GetBool("isOfficial");
        }
        //-6 is best offer
        if (data.ContainsKey("isBestOffer"))
        {
            pack.isBestOffer = data.GetBool("isBestOffer");
        }
        //-7 !!! isOnSale
        if (data.ContainsKey("isOnSale"))
        {
            pack.isOnSale = data.GetBool("isOnSale");
            // A sale price replaces cost, and the previous cost moves to oldCost. For cost 500 and
            // salePrice 300, the entry shows 300 with 500 as oldCost. This overrides the cost read
            // above; oldCost is read from "cost", or from "price" when the server sent that.
            if (data.ContainsKey("saleUntil"))
            {
                // saleUntil is copied into expiresDate as a raw long, with no conversion.
                pack.expiresDate = data.GetLong("saleUntil");
            }
            if (data.ContainsKey("salePrice"))
            {
                pack.cost = data.GetInt("salePrice");
                pack.oldCost = data.GetInt(data.ContainsKey("cost") ? "cost" : "price");
            }

        }

        return pack;
    }

    public static ShopItemPack[] FromSFSArray(ISFSArray data)
    {
        // The result has one entry per array element, in array order; an empty array yields an
        // empty result.
        ShopItemPack[] packArr = new ShopItemPack[data.Count];
        for (int i = 0; i < packArr.Length; ++i)
        {
            packArr[i] = FromSFSObject(data.GetSFSObject(i));
        }
        return packArr;
    }


}

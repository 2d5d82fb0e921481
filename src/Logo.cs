using System.Collections.Generic;
using Sfs2X.Entities.Data;
using UnityEngine;

/// <summary>
/// Club crest: shape, pattern and image numbers with three colours, or a premium crest shown by
/// its premium id. Colours travel as "RRGGBB".
/// </summary>
public class Logo
{
	public int id;
	public bool isPremium;
	public int premiumId;
	public byte shape = 1;
	public byte pattern = 1;
	public byte image = 1;
	public Color color1 = new Color32(184, 215, 167, 255);
	public Color color2 = new Color32(162, 118, 198, 255);
	public Color color3 = new Color32(255, 120, 9, 255);

	/// <summary>
	/// A missing object gives the default crest.
	/// </summary>
	public static Logo FromISFSObject(ISFSObject data)
	{
		Logo logo = new Logo();
		if (data == null)
			return logo;

		logo.id = data.GetInt("id");
		if (data.GetBool("isPremium"))
		{
			logo.isPremium = true;
			logo.premiumId = data.GetInt("premiumid");
		}
		else
		{
			logo.shape = data.GetByte("shape");
			logo.pattern = data.GetByte("pattern");
			logo.image = data.GetByte("image");
			logo.color1 = ReadColor(data, "color1", logo.color1);
			logo.color2 = ReadColor(data, "color2", logo.color2);
			logo.color3 = ReadColor(data, "color3", logo.color3);
		}
		return logo;
	}

	/// <summary>
	/// Adds or replaces each crest of the array by id.
	/// </summary>
	public static void FromISFSArray(ISFSArray data, ref Dictionary<int, Logo> logos)
	{
		if (logos == null)
			logos = new Dictionary<int, Logo>();
		for (int i = 0; i < data.Count; i++)
		{
			Logo logo = FromISFSObject(data.GetSFSObject(i));
			logos.Update(logo.id, logo);
		}
	}

	/// <summary>
	/// Inverse of the ShopItemPack(Logo) constructor.
	/// </summary>
	public static Logo FromShopItemPack(ShopItemPack item)
	{
		Logo logo = new Logo();
		logo.id = item.id;
		logo.isPremium = item.isPremium;
		logo.premiumId = item.premiumId;
		logo.shape = item.shape;
		logo.pattern = item.pattern;
		logo.image = item.image;
		if (!string.IsNullOrEmpty(item.color1)) logo.color1 = ColorToHexConverter.HexToColor(item.color1);
		if (!string.IsNullOrEmpty(item.color2)) logo.color2 = ColorToHexConverter.HexToColor(item.color2);
		if (!string.IsNullOrEmpty(item.color3)) logo.color3 = ColorToHexConverter.HexToColor(item.color3);
		return logo;
	}

	/// <summary>
	/// Saves the crest as the club's crest: "logo.update" with the key names of DataLogo.BuildData (id
	/// is the crest's, 0 for a new one) plus clubid; the server answers with the updated club.
	/// </summary>
	public void LogoUpdate(Logo logo, int clubId)
	{
		ISFSObject data = new SFSObject();
		data.PutInt("id", logo.id);
		data.PutInt("clubid", clubId);
		data.PutUtfString("color1", ColorToHexConverter.ColorToHex(logo.color1));
		data.PutUtfString("color2", ColorToHexConverter.ColorToHex(logo.color2));
		data.PutUtfString("color3", ColorToHexConverter.ColorToHex(logo.color3));
		data.PutByte("shape", logo.shape);
		data.PutByte("pattern", logo.pattern);
		data.PutByte("image", logo.image);
		SmartFoxConnector.Send("logo.update", data);
	}

	private static Color ReadColor(ISFSObject data, string key, Color fallback)
	{
		string text = data.GetUtfString(key);
		return string.IsNullOrEmpty(text) ? fallback : NGUIText.ParseColor(text, 0);
	}
}

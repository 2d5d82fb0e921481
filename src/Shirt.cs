using UnityEngine;

/// <summary>
/// Club kit: pattern and two colours, or a premium kit shown by its premium id.
/// </summary>
public class Shirt
{
	public int id;
	public bool isPremium;
	public int premiumId;
	public byte pattern = 1;
	public Color color1 = new Color32(184, 215, 167, 255);
	public Color color2 = new Color32(162, 118, 198, 255);

	/// <summary>
	/// Inverse of the ShopItemPack(Shirt) constructor; colours come as hex text.
	/// </summary>
	public static Shirt FromShopItemPack(ShopItemPack item)
	{
		Shirt shirt = new Shirt();
		shirt.id = item.id;
		shirt.isPremium = item.isPremium;
		shirt.premiumId = item.premiumId;
		shirt.pattern = item.pattern;
		if (!string.IsNullOrEmpty(item.color1)) shirt.color1 = ColorToHexConverter.HexToColor(item.color1);
		if (!string.IsNullOrEmpty(item.color2)) shirt.color2 = ColorToHexConverter.HexToColor(item.color2);
		return shirt;
	}
}

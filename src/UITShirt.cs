/*
 * Draws a club shirt either as a premium atlas sprite or as a tinted texture, and keeps the shown
 * state in Data. SetShirt chooses the view. For the texture view it clones the shirt material
 * once, sets the base and pattern textures and two colors, and refreshes the panel once. The HSL
 * selector handlers and handleSetPattern change Data and the material in place. ExecuteInEditMode
 * makes OnEnable repaint in the editor as well.
 */
using UnityEngine;

[ExecuteInEditMode]
public class UITShirt : MonoBehaviour
{
	/// <summary>
	/// Member names double as shader color property names through ToString.
	/// </summary>
	public enum ColorType
	{
		_ColorMain,
		_ColorPattern,
		_ColorImage
	}
	
	public UITexture TextureShirt;
    public UISprite PremiumShirt;
    public UIAtlas[] premiumAtlas;
    [HideInInspector]
    public Shirt Data;

	
	public UIHSLColorSelector mainColorSelector;
	public UIHSLColorSelector patternColorSelector;
	
	/// <summary>
	/// True once TextureShirt holds its own material copy.
	/// </summary>
	bool hasOwnTexture = false;
	
	void setColor(ColorType type, Color color, bool refresh = true)
	{
		TextureShirt.material.SetColor(type.ToString(), color);
		if(refresh && TextureShirt.panel != null) TextureShirt.panel.Refresh();
	}
	
	void handleHSLChangedColor(ColorType type)
	{
		setColor(type, UIHSLColorSelector.current.color);
	}
	
	/// <summary>
	/// Обработчик вызывает ярлычок селектора основного цвета при смене
	/// </summary>
	public void handleHSLMainColorChanged()
	{
		// The color is read from UIHSLColorSelector.current and stored in Data before the material
		// is tinted.
		Data.color1 = UIHSLColorSelector.current.color;
		handleHSLChangedColor(ColorType._ColorMain);
	}
	/// <summary>
	/// Обработчик вызывает ярлычок селектора цвета узора при смене
	/// </summary>
	public void handleHSLPatternColorChanged()
	{
		Data.color2 = UIHSLColorSelector.current.color;
		handleHSLChangedColor(ColorType._ColorPattern);
	}
	
	public static string patternTexturePath(int patternId)
	{
		// Pattern ids are zero-padded to two digits: 3 gives t-short_mask_03.
		return "TShirts2/t-short_512_512/t-short_mask_" + patternId.ToString("D02");
	}
	
	public void handleSetPattern(int n)
	{
		handleSetPattern(n, true);
	}
	
	public void handleSetPattern(int n, bool refresh)
	{
		// Only the low eight bits of n survive the byte cast.
		Data.pattern = (byte)n;
		string patternTexturePath = UITShirt.patternTexturePath(Data.pattern);
		var pattern  = Resources.Load<Texture2D>(patternTexturePath);
		TextureShirt.material.SetTexture("_TexturePattern", pattern);
		if(refresh && TextureShirt.panel != null) TextureShirt.panel.Refresh();
	}
	
	void createOwnTextureIfNeeded()
	{
		if(!hasOwnTexture)
		{
			// A per-shirt copy, so the colors set later stay on this shirt's material.
			TextureShirt.material = Instantiate((Material)Resources.Load("TShirts/TShirt"));
			hasOwnTexture = true;
		}
	}
	
	void OnEnable()
	{
		Repaint();
	}
	
	public void SetShirt(Shirt shirt)
	{
		Data = shirt;

        // Both views must be assigned; otherwise it logs an error and returns after storing Data.
        if (TextureShirt == null || PremiumShirt == null) {
            Debug.LogError("использован старый префаб футболки");
            return;
        }
        TextureShirt.gameObject.SetActive(!shirt.isPremium);
        PremiumShirt.gameObject.SetActive(shirt.isPremium);
        if (shirt.isPremium)
        {
            if(premiumAtlas.Length>0)
            {
				// 25 sprites per atlas, with the index clamped to the atlases present: premiumId
				// 80 with two atlases picks index 1. Names follow the same shirtN and shirtNi
				// scheme as the shop card.
				int ind = shirt.premiumId/25;
				ind = Mathf.Clamp(ind, 0, premiumAtlas.Length-1);
                PremiumShirt.atlas = premiumAtlas[ind];
                if (shirt.premiumId < 25)
                {
                    PremiumShirt.spriteName = string.Format("shirt{0}", shirt.premiumId+1);
                }
                else
                {
                    PremiumShirt.spriteName = string.Format("shirt{0}i", shirt.premiumId - 24);
                }
            }
        }
        else 
        {
        	createOwnTextureIfNeeded();
        	TextureShirt.material.SetTexture("_TextureMain", Resources.Load<Texture2D>("TShirts2/t-short_512_512/t-short"));
        	
			// Each setter skips its own refresh so that the panel refreshes only once below.
			handleSetPattern(Data.pattern, false);
			
			setColor(ColorType._ColorMain, Data.color1, false);
			setColor(ColorType._ColorPattern, Data.color2, false);
			if(TextureShirt.panel != null) TextureShirt.panel.Refresh();
			

			if(mainColorSelector != null) mainColorSelector.color = Data.color1;
			if(patternColorSelector != null) patternColorSelector.color = Data.color2;
        }

	}

    public void SetWithShopItem(ShopItemPack item)
    {
        SetShirt(Shirt.FromShopItemPack(item));
    }
	
	/// <summary>
	/// Перерисовать футболку, если она изменилась
	/// </summary>
	public void Repaint()
	{
		// A null Data becomes a default Shirt so that SetShirt has something to draw.
		if (Data == null)
		{
			Data = new Shirt();
		} 
		SetShirt(Data);
	}
}

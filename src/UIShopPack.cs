/*
 * Shows one shop offer card for a ShopItemPack and starts its purchase on click. Start hides every
 * optional widget, fills the icon, logo or shirt view and the counters by item type, then fills
 * the price footer, and sets initialized last. The setup methods write their data at once but
 * leave the final SetActive to coroutines that wait for initialized, so a view set up before or
 * during Start is shown again after Start has hidden it. Token packs show a store price through
 * updatePriceFromStore, and other items show a token cost. A click opens a confirmation popup, the
 * SetNoForints popup or the storage popup.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;

public class UIShopPack : FormOnClickLockedForMatch
{
	
#region Вьюшка
	public UISprite		icon;
	public UILabel		count;
	public GameObject	countGO;
	public UILabel		price;
	public UILabel		priceReal;
	public UILabel		getVirtual;
	public UISprite		getSymbol;
	public UILabel		investmentValue;
	public GameObject	topBadge;
	public UILogoShop	logo;
	public UITShirtShop	shirt;
	public UIAtlas[]	shirtsAtlas;
	public UIAtlas[]	logosAtlas;

	/// <summary>
	/// Set to true only at the end of Start; the show coroutines poll it every frame.
	/// </summary>
	bool initialized = false;
#endregion
	
#region Поля
	/// <summary>
	/// Card data: Start reads itemType, count, cost and the premium or color fields from it, and
	/// the premium setups overwrite isPremium and premiumId.
	/// </summary>
	public ShopItemPack item = new ShopItemPack();
	[HideInInspector]
	public Logo _logo;
	public Shirt _shirt;
#endregion
	
#region Публичные методы
	
	/// <summary>
	/// Заполняет данными о размещении лого на спонсорке
	/// </summary>
	public void setupPremiumLogo()
	{
		// _logo must already be set; Start fills it from item for LOGO packs.
		setupPremiumLogo(_logo.premiumId);
	}
	
	public void setupPremiumLogo(int id)
	{
		icon.gameObject.SetActive(true);
		
		item.isPremium = true;
		item.premiumId = id;
		
		// Sixteen logos per atlas, with names counted from 1: id 20 picks logosAtlas[1] and sprite
		// logo21.
		icon.atlas = logosAtlas[id/16];
		icon.spriteName = string.Format("logo{0}", id + 1);
		Debug.Log(icon.spriteName);
		icon.MakePixelPerfect();
		icon.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);

		// The icon was activated above, but Start may hide it again, so the coroutine reactivates
		// it once Start has finished.
		StartCoroutine(showPremiumLogo());
	}

	/// <summary>
	/// Shared by the premium logo and premium shirt setups, because both draw through icon.
	/// </summary>
	IEnumerator showPremiumLogo()
	{
		while (!initialized) 
		{
			// Yields one frame per check.
			yield return 0;
		}

		icon.gameObject.SetActive(true);
	}
	
	/// <summary>
	/// Заполняет данными о размещении лого на спонсорке
	/// </summary>
	public void setupLogo()
	{
		// Passes the three logo colors in the order color1, color2, color3 that setupLogo reads.
		setupLogo(_logo.pattern, _logo.shape, _logo.image, new Color[]{_logo.color1, _logo.color2, _logo.color3});
	}
	
	/// <summary>
	/// Заполняет данными о размещении лого на спонсорке
	/// </summary>
	public void setupLogo(byte pattern, byte shape, byte image, Color[] color)
	{
		logo.gameObject.SetActive(true);
		
		logo.pattern = pattern;
		logo.shape = shape;
		logo.image = image;
		// color must hold at least three entries.
		logo.color1 = color[0];
		logo.color2 = color[1];
		logo.color3 = color[2];

		StartCoroutine(showLogo());
	}
	
	IEnumerator showLogo()
	{
		while (!initialized) 
		{
			yield return 0;
		}

		logo.gameObject.SetActive(true);
		logo.Repaint();
	}
	
	/// <summary>
	/// Заполняет данными о футболке на спонсорке
	/// </summary>
	public void setupPremiumShirt()
	{
		setupPremiumShirt(_shirt.premiumId);
	}
	
	public void setupPremiumShirt(int id)
	{
		icon.gameObject.SetActive(true);
		
		item.isPremium = true;
		item.premiumId = id;
		// Twenty-five shirts per atlas. Ids below 25 map to shirt1 through shirt25, and later ids
		// map to names with an i suffix counted from 1: id 30 picks shirtsAtlas[1] and shirt6i.
		icon.atlas = shirtsAtlas[id/25];
		
		if(id < 25)
		{
			icon.spriteName = string.Format("shirt{0}", id + 1);
			
		} else {
			icon.spriteName = string.Format("shirt{0}i", id - 24);
		}
		icon.MakePixelPerfect();
		icon.transform.localScale = new Vector3(0.85f, 0.85f, 0.85f);
		
		// Reuses the premium logo coroutine because the premium shirt is also drawn by icon.
		StartCoroutine(showPremiumLogo());
	}
	
	/// <summary>
	/// Заполняет данными о футболке на спонсорке
	/// </summary>
	public void setupShirt()
	{
		setupShirt(_shirt.pattern, new Color[]{_shirt.color1, _shirt.color2});
	}
	
	/// <summary>
	/// Заполняет данными о футболке на спонсорке
	/// </summary>
	public void setupShirt(byte pattern, Color[] color)
	{
		shirt.gameObject.SetActive(true);
		
		shirt.pattern = pattern;
		// color must hold at least two entries.
		shirt.color1 = color[0];
		shirt.color2 = color[1];
		
		StartCoroutine(showShirt());
	}
	
	IEnumerator showShirt()
	{
		while (!initialized) 
		{
			yield return 0;
		}

		shirt.gameObject.SetActive(true);
		shirt.Repaint();
	}
#endregion

#region Обработка событий
	void Start()
	{
		// Everything optional starts hidden, and each case below turns on only what it uses. The
		// badge stays on except for LOGO and SHIRT.
		price.gameObject.SetActive(false);
		priceReal.gameObject.SetActive(false);
		getVirtual.gameObject.SetActive(false);
		investmentValue.gameObject.SetActive(false);

		icon.gameObject.SetActive(false);
		logo.gameObject.SetActive(false);
		shirt.gameObject.SetActive(false);

		topBadge.SetActive(true);
		countGO.SetActive(false);
		// create item
		switch (item.itemType) 
		{
		case ItemShopType.LOGO:
			topBadge.SetActive(false);
			// _logo mirrors item so later parameterless calls to setupPremiumLogo or setupLogo use
			// this pack's logo.
			_logo = Logo.FromShopItemPack(item);
			if(item.isPremium) {
				setupPremiumLogo(item.premiumId);
			} else {
				// If converting a color string throws, the exception is discarded before setupLogo
				// runs, so the logo stays hidden as set above.
				try
				{
					setupLogo(item.pattern, item.shape, item.image, new Color[]{
						ColorToHexConverter.HexToColor(item.color1), 
						ColorToHexConverter.HexToColor(item.color2),
						ColorToHexConverter.HexToColor(item.color3)});
				} 
				catch {} 
				finally {}
			}
			break;
				
		case ItemShopType.SHIRT:
			topBadge.SetActive(false);
			_shirt = Shirt.FromShopItemPack(item);
			if(item.isPremium) {
				setupPremiumShirt(item.premiumId);
			} else {
				try
				{
					setupShirt(item.pattern, new Color[]{
						ColorToHexConverter.HexToColor(item.color1), 
						ColorToHexConverter.HexToColor(item.color2)});
				} 
				catch {} 
				finally {}
			}
			break;

		case ItemShopType.HEALTH_PACK:
			getSymbol.spriteName = "Pack_Health_small";
			icon.gameObject.SetActive(true);
			// Icon tier comes from count with inclusive lower bounds: 30 gives Pack_Health3, 100
			// or more gives Pack_Health5, and anything below 10 gives the base sprite.
			if (item.count >= 100) 
				icon.spriteName = "Pack_Health5";
			else if (item.count >= 50) 
				icon.spriteName = "Pack_Health4";
			else if (item.count >= 25) 
				icon.spriteName = "Pack_Health3";
			else if (item.count >= 10) 
				icon.spriteName = "Pack_Health2";
			else 
				icon.spriteName = "Pack_Health";

			icon.MakePixelPerfect();
			icon.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);

			count.text = "" + item.count;
			countGO.SetActive (true);
			break;

		case ItemShopType.MORALE_PACK:
			getSymbol.spriteName = "Pack_Morale_small";
			icon.gameObject.SetActive(true);
			// Same count tiers as the health pack.
			if (item.count >= 100) 
				icon.spriteName = "Pack_Morale5";
			else if (item.count >= 50) 
				icon.spriteName = "Pack_Morale4";
			else if (item.count >= 25) 
				icon.spriteName = "Pack_Morale3";
			else if (item.count >= 10) 
				icon.spriteName = "Pack_Morale2";
			else 
				icon.spriteName = "Pack_Morale";

			icon.MakePixelPerfect();
			icon.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);

			count.text = "" + item.count;
			countGO.SetActive (true);
			break;

		case ItemShopType.REST_PACK: 
			getSymbol.spriteName = "Pack_Rest_small";
			icon.gameObject.SetActive(true);
			if (item.count >= 100) 
				icon.spriteName = "Pack_Rest5";
			else if (item.count >= 50) 
				icon.spriteName = "Pack_Rest4";
			else if (item.count >= 25) 
				icon.spriteName = "Pack_Rest3";
			else if (item.count >= 10) 
				icon.spriteName = "Pack_Rest2";
			else 
				icon.spriteName = "Pack_Rest";

			icon.MakePixelPerfect();
			icon.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);

			count.text = "" + item.count;
			countGO.SetActive (true);
			break;
				
		case ItemShopType.TOKEN_PACK:
			getSymbol.spriteName = "ForrentsCurrency2";
			icon.gameObject.SetActive(true);
			// Six tiers: 120 tokens picks forents500, 250 or more picks forents1031, and anything
			// below 10 picks forents5.
			if (item.count >= 250)
				icon.spriteName = "forents1031";
			else if (item.count >= 100)
				icon.spriteName = "forents500";
			else if (item.count >= 50)
				icon.spriteName = "forents176";
			else if (item.count >= 25)
				icon.spriteName = "forents88";
			else if (item.count >= 10)
				icon.spriteName = "forents37";
			else 
				icon.spriteName = "forents5";

			icon.MakePixelPerfect();
			icon.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
			// Token packs show their count in getVirtual instead of the count widget.
			getVirtual.gameObject.SetActive(true);
			getVirtual.text = item.count.ToString();
			break;

		case ItemShopType.MONEY_PACK:
			icon.gameObject.SetActive(true);
			icon.spriteName = "money148";
			icon.MakePixelPerfect();
			icon.transform.localScale = Vector3.one;
			investmentValue.gameObject.SetActive(true);
			// The count is shown in millions: 2500000 gives 2.5 followed by M, in the current
			// culture's number format.
			investmentValue.text = ""+(item.count/1000000f)+"M";
			break;
				
		default:
			break;
		}
		// feel footer
		if (item.itemType != ItemShopType.TOKEN_PACK) {
			if (item.cost > 0) {
				price.gameObject.SetActive(true);
				price.text = item.cost.ToString();
			}
		} else {
			getVirtual.gameObject.SetActive(true);
			priceReal.gameObject.SetActive(true);
			
			// For a token pack this returns either the store price or the localized Loading text,
			// never null.
			string priceRealText = this.updatePriceFromStore();
			if (priceRealText == null) {
				priceRealText = item.cost.ToString();
			}
			priceReal.text = priceRealText;
		}
		
		// Set last so the show coroutines activate views only after Start has hidden them.
		initialized = true;
	}
	
	/// <summary>
	/// Returns null for non-token items. For a token pack it looks up the store product by
	/// platformShopId when UIShop.FORENTS_ON_SERVER is set, and otherwise by forents plus count
	/// (count 500 gives forents500). When the product is found it writes the localized price into
	/// priceReal and returns it. Otherwise it returns the localized Loading text and leaves the
	/// label unchanged.
	/// </summary>
	public string updatePriceFromStore() {
		if (item.itemType != ItemShopType.TOKEN_PACK) {
			return null;
		}
		
		string priceRealText = null;
		if (UIShop.m_StoreController != null) {
			var productShopId = UIShop.FORENTS_ON_SERVER ? item.platformShopId : "forents" + item.count;
			var product = UIShop.m_StoreController.products.WithID(productShopId);
			if (product != null) {
				priceRealText = priceReal.text = product.metadata.localizedPriceString;
			}
		}
		
		if (priceRealText == null) {
			priceRealText = Localization.Get("Loading...");
		}
		
		return priceRealText;
	}

	protected override void OnClickNormal()
	{
		if (!item.storageItem) 
		{
			// Runs for every non-storage item before the type branch: a cost above the club's
			// Tokens opens the SetNoForints popup and stops.
			if(item.cost > DataClub.instance.Tokens)
			{
				FootballManager.Instance.purchasePopup.SetNoForints();
				
				return;
			}
			
			if(item.itemType == ItemShopType.TOKEN_PACK)
			{
				string confirmPhrase = string.Empty;
				// Token packs quote the store price shown on the card rather than item.cost.
				confirmPhrase = string.Format(Localization.Get("Do you want to purchase it for X?"), priceReal.text);
				FootballManager.Instance.purchasePopup.Set(item.id, 
                    FootballManager.ClubCurrent.ManagerNameFirst + " " + FootballManager.ClubCurrent.ManagerNameLast,
                    confirmPhrase, string.Empty, PurchaseType.forents, item.count.ToString());
			} else {
				// Other items quote item.cost in the localized forrents sentence.
				FootballManager.Instance.purchasePopup.Set(item.id, 
				    FootballManager.ClubCurrent.ManagerNameFirst + " " + FootballManager.ClubCurrent.ManagerNameLast,
				    string.Format(Localization.Get("Do you want to purchase it for X forrents?"), item.cost),
				    string.Empty, PurchaseType.shopItem);
			}
		}
		else 
		{
			// Storage items skip the purchase popup. The card records itself as
			// UIShop.selectedPack before the storage popup opens.
			UIShop.instance.selectedPack = this;
			UIShop.instance.OpenStoragePopup();
		}
	}
#endregion
}

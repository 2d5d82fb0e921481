// J32 shop lists and buying with tokens, J33 storage, J34 token packs for real money, J35 the purchase popup.
using System;
using System.Linq;
using Sfs2X.Entities.Data;
using UnityEngine;
using Xunit;

public class ShopTests
{
	const string Grid = "/UIRoot/WndIngame/PageShop/itemList/scroll/itemListPages";
	const string Popup = "/UIRoot/CommonWindows/PurchasePopup";

	static GameHost InShop()
	{
		GameHost host = Support.InGame();
		host.Execute("click /UIRoot/WndIngame/Tab7");
		return host;
	}

	static ISFSObject Club() { return GameServer.Server.Instance.World.Club(FootballManager.ClubCurrent.clubId); }

	static UIShopPack[] Packs() { return GameHost.Find(Grid).GetComponentsInChildren<UIShopPack>(); }

	/// <summary>Clicks the listed tile of the first item that matches, as a player taps it.</summary>
	static void Tap(GameHost host, Func<ShopItemPack, bool> which)
	{
		Packs().First(p => which(p.item)).gameObject.SendMessage("OnClick");
		host.Wait(0.2f);
	}

	[Fact]
	public void ShirtsListWithPricesAndBuyingOneTakesItsSalePriceAndPutsItInStorage()
	{
		GameHost host = InShop();
		host.Execute("click \"/UIRoot/WndIngame/PageShop/topMenu/menu/1 ItemShop/collapsible/ShirtsMenu\"");
		string list = Support.Screen(Grid);
		Assert.Contains("ShopPack(Clone)/price \"10\"", list);
		// Its sale price is 20, which the purchase below confirms.
		Assert.Contains("ShopPack(Clone)/price \"20\"", list);   // on sale: 20 instead of 30
		Assert.Contains("ShopPack(Clone)/icon [sprite shirt3]", list);
		host.Execute("set /UIRoot/WndIngame/PageShop/itemList/offersPopup \"On sale\"");
		host.Wait(0.2f);
		// The "On sale" filter leaves only items 4 and 12.
		Assert.Equal(new[] { 4, 12 }, Packs().Select(p => p.item.id));
		Tap(host, i => i.id == 4);
		Assert.Contains("objectDescr \"Do you want to purchase it for 20 forints?\"", Support.Screen(Popup));
		host.Execute("click " + Popup + "/OkButton");
		// 50 tokens minus the 20 sale price leaves 30.
		Assert.Contains("LabelClubCoins \"30\"", Support.Screen("/UIRoot/WndIngame/TopBar"));
		// The new club's two kits plus the bought one make 3.
		Assert.Equal(3, Club().GetSFSArray("shirts").Count);
		host.Execute("call UIShop OpenStorage");
		Assert.Contains("ShopPack(Clone)/icon [sprite shirt3]", Support.Screen(Grid));
	}

	[Fact]
	public void NineLogosFillTwoPagesWithTheBackCellFirstAndFewerArePaddedToOnePage()
	{
		GameHost host = InShop();
		host.Execute("call UIShop OpenLogosMenu");
		Transform page1 = GameHost.Find(Grid + "/shopGrid").transform, page2 = GameHost.Find(Grid + "/Grid 1").transform;
		// Page one holds 8 cells with the back cell first, so 7 logos fit there. The other 2 of
		// the nine go to page two.
		Assert.Equal(new[] { "BackCell(Clone)" }.Concat(Enumerable.Repeat("ShopPack(Clone)", 7)), Enumerable.Range(0, 8).Select(i => page1.GetChild(i).name));
		Assert.Equal(2, page2.childCount);
		string dots = Support.Screen("/UIRoot/WndIngame/PageShop/itemList/pageIndicator");
		Assert.Contains("pageIndicator/dot [sprite dot2]", dots);
		Assert.Contains("pageIndicator/dot(Clone) [sprite dot1]", dots);
		host.Execute("call UIShop OpenMoneys");
		// Two money packs are padded with five empty cells, and the back cell comes last here.
		// That fills one page of 8, so no page indicator is shown.
		Assert.Equal(new[] { "ShopPack(Clone)", "ShopPack(Clone)", "EmptyCell(Clone)", "EmptyCell(Clone)", "EmptyCell(Clone)", "EmptyCell(Clone)", "EmptyCell(Clone)", "BackCell(Clone)" },
			Enumerable.Range(0, 8).Select(i => page1.GetChild(i).name));
		Assert.Equal(1, GameHost.Find(Grid).transform.childCount);
		Assert.False(GameHost.Find("pageIndicator").activeSelf);
	}

	[Fact]
	public void AKitListAskedForFromTheClinicShowsOnceAndItsBackCellReturnsToTheClinic()
	{
		GameHost host = InShop();
		host.Execute("click /UIRoot/WndIngame/Tab2");
		UIShop.instance.PreparePageForComingFromClinic(HealType.Health);   // as UIPageClinic.GoToShopPage: ask, then open tab 7
		UIGame.instance.tabManager.GoToPage(7);
		host.Wait(0.5f);
		// Coming from the clinic shows a single pack until a filter is chosen.
		Assert.Single(Packs());
		host.Execute("set /UIRoot/WndIngame/PageShop/itemList/heatlthPacksPopup Rests");
		host.Wait(0.2f);
		Assert.Equal(new[] { 11, 12 }, Packs().Select(p => p.item.id));
		// The back cell returns to the clinic, not to the shop menu.
		host.Execute("click " + Grid + "/shopGrid/BackCell(Clone)");
		Assert.True(GameHost.Find("/UIRoot/WndIngame/PageTeam/PageClinic").activeInHierarchy);
	}

	/// <summary>
	/// A one-item list with id 1 and the given premium id. It replaces the new club's own list.
	/// </summary>
	static SFSArray Premium(int premiumId)
	{
		SFSObject item = new SFSObject();
		item.PutInt("id", 1);
		item.PutBool("isPremium", true);
		item.PutInt("premiumid", premiumId);
		SFSArray owned = new SFSArray();
		owned.AddSFSObject(item);
		return owned;
	}

	[Fact]
	public void StorageListsOwnedLogosAndKitsAndChosenPremiumOnesShowOnTheClubPage()
	{
		GameHost host = Support.InGame(s => { s.World.NewClub.PutSFSArray("logos", Premium(1)); s.World.NewClub.PutSFSArray("shirts", Premium(2)); });
		host.Execute("call UIPageOfficePageClub GoToShopPage");
		Assert.Equal(5, Packs().Length);
		Assert.Contains("BuyCell(Clone) \"Buy\"", Support.Screen(Grid));
		Tap(host, i => i.itemType == ItemShopType.SHIRT && i.id == 1);
		string popup = Support.Screen("/UIRoot/WndIngame/PageShop/storagePopup");
		Assert.Contains("storagePopupLabel \"change shirt?\"", popup);
		Assert.Contains("selectedShirt/PremiumShirt [sprite shirt3]", popup);
		host.Execute("call UIShop SetAsAway");
		Tap(host, i => i.itemType == ItemShopType.LOGO && i.id == 1);
		Assert.Contains("selectedLogo/PremiumLogo [sprite logo2]", Support.Screen("/UIRoot/WndIngame/PageShop/storagePopup"));
		host.Execute("call UIShop SetLogo");
		host.Execute("call UIShop CloseStoragePopup");
		// SetAsAway updates both the server's shirtguest and the client's away kit id.
		Assert.Equal(1, Club().GetInt("shirtguest"));
		Assert.Equal(1, FootballManager.ClubCurrent.ShirtAwayId);
		string club = Support.Screen("/UIRoot/WndIngame/PageOffice/PageClub");
		Assert.Contains("TextureFormAway/PremiumShirt [sprite shirt3]", club);
		Assert.Contains("TextureClubLogo/PremiumLogo [sprite logo2]", club);
	}

	[Fact]
	public void TokenPacksShowWithTheirCountsAndOneOpensItsPurchase()
	{
		GameHost host = InShop();
		host.Execute("call UIShop OpenForents");
		string list = Support.Screen(Grid);
		foreach (string count in new[] { "18", "44", "99", "218", "623", "1380" })
			Assert.Contains("getVirtual \"" + count + "\"", list);
		Tap(host, i => i.id == 1);
		Assert.Contains("objectDescr \"Do you want to purchase it for -?\"", Support.Screen(Popup));
	}

	[Fact]
	public void APaidPurchaseSendsItsReceiptToCheckValidateWhichRefusesItSoNoTokensAreAdded()
	{
		GameHost host = InShop();
		host.Execute("call UIShop OpenForents");
		Tap(host, i => i.id == 6);
		// The next store purchase completes with a receipt, so the server's check is reached.
		UnityEngine.Purchasing.StoreStandIn.PayNextPurchase();
		string log = Support.Logged(() => { host.Execute("click " + Popup + "/OkButton"); host.Wait(0.5f); });
		Assert.Contains("extension comand check.validate", log);
		// The server refuses the receipt, so the starting 50 tokens are unchanged.
		Assert.Equal(50, Club().GetLong("tokens"));
		Assert.Contains("LabelClubCoins \"50\"", Support.Screen("/UIRoot/WndIngame/TopBar"));
	}

	[Fact]
	public void WithoutEnoughTokensATileOpensTheNoForintsPopupAndNothingIsBought()
	{
		GameHost host = InShop();
		host.Execute("call UIShop OpenMoneys");
		// Buying this money pack leaves 10 tokens, too few for logo 2 below.
		Tap(host, i => i.id == 8);
		host.Execute("click " + Popup + "/OkButton");
		Assert.Equal(10, Club().GetLong("tokens"));
		Assert.Equal(10000000, Club().GetLong("moneys"));
		host.Execute("call UIShop OpenLogosMenu");
		Tap(host, i => i.id == 2);
		Assert.Contains("objectDescr \"No forints\"", Support.Screen(Popup));
		host.Execute("click " + Popup + "/OkButton");
		// Inside the shop, OK on "No forints" only closes the popup. Opened elsewhere, it leads to
		// the shop.
		Assert.False(GameHost.Find(Popup).activeSelf);
		Assert.Single(Club().GetSFSArray("logos"));
		Assert.Equal(10, Club().GetLong("tokens"));
	}

	[Fact]
	public void TheNoForintsPopupOpenedElsewhereLeadsToTheShopsTokenPacks()
	{
		GameHost host = Support.InGame();
		host.Execute("call UIPopupPurchase SetNoForints");
		host.Execute("click " + Popup + "/OkButton");
		// Tab index 7 is the shop page, opened on the token packs.
		Assert.Equal(7, UIGame.instance.tabManager.Pages.ToList().FindIndex(p => p.activeSelf));
		Assert.Contains("getVirtual \"1380\"", Support.Screen(Grid));
	}
}

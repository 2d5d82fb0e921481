// J19 sponsors, J20 staff, J21 finance, J22 buildings, and the shared purchase popup (J35) as they use it.
using System;
using System.Collections.Generic;
using System.Linq;
using Sfs2X.Entities.Data;
using UnityEngine;
using Xunit;

public class OfficeTests
{
	const string Sponsors = "/UIRoot/WndIngame/PageOffice/PageSponsors";
	const string Office = "/UIRoot/WndIngame/PageOffice";
	const string Popup = "/UIRoot/CommonWindows/PurchasePopup";
	const string Hospital = "/UIRoot/WndIngame/PageBuild/Hospital", Parking = "/UIRoot/WndIngame/PageBuild/Parking";

	/// <summary>
	/// Runs newClub on the world's new club before the game starts, so a test can set starting
	/// money or tokens for its club.
	/// </summary>
	static GameHost InGame(Action<SFSObject> newClub)
	{
		// The world's fixtures are left out: a week's wait would play them and their end alert.
		GameHost host = Support.InGame(s => { newClub(s.World.NewClub); s.World.Root.PutSFSArray("matches", new SFSArray()); });
		return host;
	}

	static ISFSObject Club() { return GameServer.Server.Instance.World.Club(FootballManager.ClubCurrent.clubId); }

	static UISponsor[] Cards(string grid) { return GameHost.Find(Sponsors + "/" + grid).transform.GetComponentsInChildren<UISponsor>(); }

	static bool[] Clickable(string grid) { return Cards(grid).Select(c => c.GetComponent<BoxCollider2D>().enabled).ToArray(); }

	[Fact]
	public void SponsorsShowOffersSigningLocksItsTypeAndReleasingFreesIt()
	{
		GameHost host = InGame(c => { });
		host.Execute("click /UIRoot/WndIngame/Tab1");
		host.Execute("call UIPageOffice GoToSponsors");
		string page = Support.Screen(Sponsors);
		Assert.Contains("sponsorsGridTV/sponsorPref(Clone)/timeLeft \"Duration: 7 days\"", page);
		Assert.Contains("sponsorsGridShirt/sponsorPref(Clone)/money \"150 K\"", page);
		Assert.Equal(3, Cards("sponsorsGridTV").Length);

		host.Execute("click " + Sponsors + "/sponsorsGridTV/sponsorPref(Clone)");
		Assert.Contains("buttonLabel \"Sign\"", Support.Screen("/UIRoot/CommonWindows/SponsorPopup"));
		host.Execute("click /UIRoot/CommonWindows/SponsorPopup/OkButton");
		Assert.Equal("Signed", Cards("sponsorsGridTV")[0].offer.text);
		// Signing one TV offer makes every other TV card unclickable and leaves only the signed
		// one open, so it can be released. The lock is per sponsor type.
		Assert.Equal(new[] { true, false, false }, Clickable("sponsorsGridTV"));
		Assert.Equal("ContractDisabled", Cards("sponsorsGridTV")[1].background.spriteName);
		// The shirt grid stays fully clickable, because a TV contract locks only the TV type.
		Assert.Equal(new[] { true, true, true }, Clickable("sponsorsGridShirt"));
		// The first sponsorship entry is the offer behind the first TV card.
		Assert.True(Club().GetSFSArray("sponsorship").GetSFSObject(0).GetBool("isSigned"));

		host.Execute("click " + Sponsors + "/sponsorsGridTV/sponsorPref(Clone)");
		Assert.Contains("buttonLabel \"Release\"", Support.Screen("/UIRoot/CommonWindows/SponsorPopup"));
		host.Execute("click /UIRoot/CommonWindows/SponsorPopup/OkButton");
		// Releasing the offer frees the whole TV grid again.
		Assert.Equal(new[] { true, true, true }, Clickable("sponsorsGridTV"));
		Assert.False(Club().GetSFSArray("sponsorship").GetSFSObject(0).GetBool("isSigned"));
	}

	[Fact]
	public void OfficeShowsStaffInSlotsAndCandidatesHiringAndLevellingUpPayFromTheClub()
	{
		GameHost host = InGame(c => { });
		host.Execute("click /UIRoot/WndIngame/Tab1");
		host.Execute("click " + Office + "/Tab2");
		string page = Support.Screen(Office);
		Assert.Contains("Personals/Personal0/levelLabel \"2/10\"", page);
		Assert.Contains("Personals/Personal7/levelLabel \"2/10\"", page);
		// An empty staff slot shows no level label. Slot 1 stays empty until a candidate is hired
		// into it.
		Assert.DoesNotContain("Personals/Personal1/levelLabel", page);
		Assert.Contains("selectedPersonalInfo.nameLabel \"Ken Adler\"", page);
		Assert.Contains("personalForHirePref(Clone)/name \"Olaf Berg\"", page);

		host.Execute("click " + Office + "/personalForHireGrid/personalForHirePref(Clone)/ButtonHire");
		Assert.Contains("purchaseUI.objectDescr \"Do you want to hire Olaf Berg for 80 K\"", Support.Screen(Popup));
		Assert.Contains("PurchasePopup/nameLabel \"Ken Adler\"", Support.Screen(Popup));   // the assistant manager's portrait
		host.Execute("click " + Popup + "/OkButton");
		// A newly hired specialist starts at level 1 and fills the free slot 1.
		Assert.Contains("Personals/Personal1/levelLabel \"1/10\"", Support.Screen(Office));
		Assert.DoesNotContain("name \"Olaf Berg\"", Support.Screen(Office + "/personalForHireGrid"));

		host.Execute("call UIPageOffice GetBetterSpecialist");
		host.Execute("click " + Popup + "/OkButton");
		Assert.Contains("selectedPersonalInfo.levelLabel \"3\"", Support.Screen(Office));
		// The club starts with 5,000,000. Hiring costs 80 K and the level-up costs 100 K, which
		// leaves 4,820,000.
		Assert.Equal(5000000 - 80000 - 100000, Club().GetLong("moneys"));
		Assert.Equal("SpecialistUp", GameHost.Find("/MusicController/sfxSource").GetComponent<AudioSource>().clip.name);
	}

	[Fact]
	public void FinancePageShowsSeasonAndTodayWithTotals()
	{
		GameHost host = InGame(c => { });
		host.Execute("click /UIRoot/WndIngame/Tab1");
		host.Execute("call UIPageOffice GoToFinance");
		string page = Support.Screen(Office + "/PageFinance");
		foreach (string shown in new[] { "incomeSeason \"60000\"", "expanceSeason \"75000\"", "totalSeason \"-15000\"",
			"incomeToday \"20000\"", "expanceToday \"15000\"", "totalToday \"5000\"" })
			Assert.Contains(shown, page);
		// A negative total is coloured red and a positive one green. Season: 60000 - 75000 =
		// -15000. Today: 20000 - 15000 = 5000.
		Assert.Equal(Color.red, GameHost.Find(Office + "/PageFinance/totalSeason").GetComponent<UILabel>().color);
		Assert.Equal(Color.green, GameHost.Find(Office + "/PageFinance/totalToday").GetComponent<UILabel>().color);
	}

	[Fact]
	public void UpgradeStartsACountdownAndSpeedUpFinishesItWithTheDoneAlert()
	{
		GameHost host = InGame(c => { });
		host.Execute("click /UIRoot/WndIngame/Tab5");
		string page = Support.Screen(Parking);
		Assert.Contains("LabelLevel \"Level 1\"", page);
		Assert.Contains("LabelUpgradeCost \"100000\"", page);
		Assert.Contains("UpgradeLabel \"UPGRADE\"", page);

		host.Execute("click " + Parking + "/ButtonUpgrade");
		// Starting the upgrade at once shows a 7-day countdown in place of the buttons.
		Assert.Contains("BlockUpgrade/LabelTimeLeft \"7 days\"", Support.Screen(Parking));
		Assert.Equal(2, Club().GetSFSObject("infrastructure").GetByte("building"));

		host.Execute("click " + Parking + "/BlockUpgrade/ButtonSpeedUp");
		Assert.Contains("objectDescr \"Speed up building for 35\"", Support.Screen(Popup));
		host.Execute("click " + Popup + "/OkButton");
		// Speeding up finishes the build at once and raises the done alert without waiting a week.
		Assert.Contains("buildingLabel \"Parking: Level 2\"", Support.Screen("/UIRoot/CommonWindows/WndAlert"));
		page = Support.Screen(Parking);
		// The next level's price is shown after completion, 200000 after 100000, and the countdown
		// block is gone.
		Assert.Contains("LabelUpgradeCost \"200000\"", page);
		Assert.DoesNotContain("BlockUpgrade", page);
		// The club starts with 50 tokens, and the speed-up costs 35, which leaves 15.
		Assert.Equal(50 - 35, Club().GetLong("tokens"));
	}

	[Fact]
	public void WithoutTheMoneyHiringAndLevellingUpShowNoMoneyLeadingToTheBankAndSendNothing()
	{
		GameHost host = InGame(c => c.PutLong("moneys", 90000));
		host.Execute("click /UIRoot/WndIngame/Tab1");
		host.Execute("click " + Office + "/Tab2");
		// The third candidate costs more than the 90,000 the club holds, so the popup reports no
		// money.
		host.Execute("click " + Office + "/personalForHireGrid/personalForHirePref(Clone)[2]/ButtonHire");
		Assert.Contains("purchaseUI.objectDescr \"No money\"", Support.Screen(Popup));
		host.Execute("click " + Popup + "/OkButton");
		// OK on "No money" opens the shop's money packs instead of buying.
		Assert.Contains("investmentValue \"5M\"", Support.Screen("/UIRoot/WndIngame/PageShop"));   // OK leads to the money packs
		host.Execute("call UIPageOffice GetBetterSpecialist");
		Assert.Contains("purchaseUI.objectDescr \"No money\"", Support.Screen(Popup));
		Assert.Equal(90000, Club().GetLong("moneys"));
		// Only the two specialists hired at the start remain, so the refused hire sent nothing.
		Assert.Equal(2, Club().GetSFSArray("staff").Cast<ISFSObject>().Count(s => s.GetBool("ishired")));
	}

	[Fact]
	public void WithoutTheMoneyTheUpgradeButtonLeadsToTheBank()
	{
		GameHost host = InGame(c => c.PutLong("moneys", 90000));
		host.Execute("click /UIRoot/WndIngame/Tab5");
		// Without enough money, the label reads BANK and the button opens the shop instead of
		// starting a build.
		Assert.Contains("UpgradeLabel \"BANK\"", Support.Screen(Hospital));
		host.Execute("click " + Hospital + "/ButtonUpgrade");
		Assert.True(GameHost.Find("/UIRoot/WndIngame/PageShop").activeSelf);
		Assert.False(Club().GetSFSObject("infrastructure").GetBool("isbuildingnow"));
	}

	[Fact]
	public void WithoutTokensTheSpeedUpShowsNoForintsAndTheBuildGoesOn()
	{
		// With no tokens, the speed-up is refused and the countdown keeps running.
		GameHost host = InGame(c => c.PutLong("tokens", 0));
		host.Execute("click /UIRoot/WndIngame/Tab5");
		host.Execute("click " + Hospital + "/ButtonUpgrade");
		host.Execute("click " + Hospital + "/BlockUpgrade/ButtonSpeedUp");
		Assert.Contains("purchaseUI.objectDescr \"No forints\"", Support.Screen(Popup));
		Assert.Contains("BlockUpgrade/LabelTimeLeft \"7 days\"", Support.Screen(Hospital));
		Assert.True(Club().GetSFSObject("infrastructure").GetBool("isbuildingnow"));
	}
}

// J18: transfer market: browse pages, filter and sort, favourites, bids and negotiations, the won lot.
using System;
using System.Collections.Generic;
using System.Linq;
using Sfs2X.Entities.Data;
using Xunit;

public class TransferTests
{
	const string Page = "/UIRoot/WndIngame/PageTransfers";
	const string All = Page + "/PageTransfersAll/AllPanel";
	const string Row = All + "/transferGrid/footballerPref(Clone)";

	/// <summary>Logged in (with the given new-club tokens and money) and on the transfer page.</summary>
	static GameHost Market(long tokens = 50, long money = 5000000)
	{
		GameHost host = Support.InGame(s =>
		{
			FootballManager.transfer = new Transfer();   // Support resets collections, not this holder of them
			s.World.NewClub.PutLong("tokens", tokens);
			s.World.NewClub.PutLong("moneys", money);
		});
		// The short wait lets the page fill before its rows are read.
		foreach (string c in new[] { "click /UIRoot/WndIngame/Tab4", "call UIPageTransfers GoToTransfers", "wait 0.3" })
			host.Execute(c);
		return host;
	}

	/// <summary>The texts of one label of every row under path, top to bottom.</summary>
	static List<string> Shown(string path, string label)
	{
		// Each row prints as `.../label "text"` on its own line; the text is everything between
		// the quotes, in screen order.
		return Support.Screen(path).Split('\n').Where(l => l.Contains("/" + label + " \""))
			.Select(l => l.Substring(l.IndexOf('"')).Trim('"')).ToList();
	}

	static ISFSObject Lot(long id) { return GameServer.Server.Find(GameServer.Server.Instance.Lots, "lotid", id); }

	static int MyClub { get { return FootballManager.ClubCurrent.clubId; } }

	static void Bid(GameHost host)
	{
		host.Execute("click " + Row);   // first row: Milan Mendes, the lot ending first
		host.Execute("call UIPageTransfers GoToNegotiations");
		host.Execute("call UIPageTransfers Bid");
	}

	[Fact]
	public void EnteringShowsTheFirstPageAndPagingMovesThroughTheLots()
	{
		GameHost host = Market();
		Assert.Equal(new[] { "Milan Mendes", "Jan Costa", "Viktor Kral", "Mikael Novak", "Felix Berger" }, Shown(All, "LabelName"));
		Assert.Equal(new[] { "22", "19", "26", "20", "19" }, Shown(All, "LabelAge"));
		Assert.Equal("250 K", Shown(All, "LabelPrice")[0]);
		Assert.Equal("RM", Shown(All, "LabelRoleFirst")[0]);
		Assert.StartsWith("5h 59m", Shown(All, "DeadlineInList")[0]);

		host.Execute("call UIPageTransfers NextPage");
		// Eight lots at five per page leave three on the second page.
		Assert.Equal(new[] { "Sergio Petrov", "Karl Novak", "Erik Popescu" }, Shown(All, "LabelName"));
		host.Execute("call UIPageTransfers PreviousPage");
		Assert.Equal(5, Shown(All, "LabelName").Count);
	}

	[Fact]
	public void PositionFiltersAndColumnSortsReorderTheList()
	{
		GameHost host = Market();
		host.Execute("call UIPageTransfers amClick " + Page + "/PageTransfersAll/FilterButtons/ST");
		Assert.Equal(new[] { "Jan Costa" }, Shown(All, "LabelName"));
		host.Execute("call UIPageTransfers amClick " + Page + "/PageTransfersAll/FilterButtons/CD");
		// Position filters add up: ST alone shows one lot, ST with CD shows both.
		Assert.Equal(new[] { "Jan Costa", "Viktor Kral" }, Shown(All, "LabelName"));
		host.Execute("call UIPageTransfers amClick " + Page + "/PageTransfersAll/FilterButtons/ST");
		// A second click on a filter turns it off again, which brings back all five lots.
		host.Execute("call UIPageTransfers amClick " + Page + "/PageTransfersAll/FilterButtons/CD");
		Assert.Equal(5, Shown(All, "LabelName").Count);

		host.Execute("call UIPageTransfers sortClick " + Page + "/PageTransfersAll/SortButtons/Value");
		Assert.Equal(new[] { "250 K", "325 K", "400 K", "475 K", "475 K" }, Shown(All, "LabelPrice"));
		// A second click on the same column reverses its order.
		host.Execute("call UIPageTransfers sortClick " + Page + "/PageTransfersAll/SortButtons/Value");
		Assert.Equal(new[] { "475 K", "475 K", "400 K", "325 K", "250 K" }, Shown(All, "LabelPrice"));
		host.Execute("call UIPageTransfers sortClick " + Page + "/PageTransfersAll/SortButtons/Name");
		Assert.Equal(new[] { "Felix Berger", "Jan Costa", "Mikael Novak", "Milan Mendes", "Viktor Kral" }, Shown(All, "LabelName"));
	}

	[Fact]
	public void AddingAFavouriteListsItUnderFavourites()
	{
		GameHost host = Market();
		host.Execute("click " + Row);
		host.Execute("call UIPageTransfers AddFavorite");
		Assert.Equal(new[] { "Milan Mendes" }, Shown(Page + "/favouriteGrid", "LabelName"));
		// MyClub is an int, while favouriteof holds longs, hence the cast.
		Assert.Contains((long)MyClub, Lot(5).GetLongArray("favouriteof"));
	}

	[Fact]
	public void ABidShowsTheLotAsANegotiationThisClubLeads()
	{
		GameHost host = Market();
		Bid(host);
		// Bid leaves the screen on the negotiation view.
		host.Execute("click " + Page + "/Tab0");   // back to the lists
		string negotiations = Page + "/PageTransfersAll/NegotiationsPanel";
		Assert.Equal(new[] { "Milan Mendes" }, Shown(negotiations, "LabelName"));
		Assert.Equal(new[] { "Q Leader" }, Shown(negotiations, "Qualified"));
		Assert.Equal(new[] { "Guest Name", "Paul Grant", "Jonas Berg" }, Shown(Page + "/bidsGrid", "myName"));
		Assert.Equal("330 K", Shown(Page + "/negotiationFootballer", "nextOffer")[0]);
		Assert.Equal("Knockout Round2", Shown(Page + "/negotiationFootballer", "round")[0]);
		// The club started with 50 tokens; one bid costs one.
		Assert.Contains("LabelClubCoins \"49\"", Support.Screen("/UIRoot/WndIngame/TopBar"));
		Assert.Equal(300000, GameServer.Server.Find(Lot(5).GetSFSArray("bids"), "clubid", MyClub).GetLong("offer"));
	}

	[Fact]
	public void ABidWithoutTokensOpensTheNoTokensPopupAndSendsNothing()
	{
		GameHost host = Market(0);
		Bid(host);
		Assert.Contains("objectDescr \"No forints\"", Support.Screen("/UIRoot/CommonWindows/PurchasePopup"));
		// The lot already carried two bids, so the count staying at 2 shows nothing was sent.
		Assert.Equal(2, Lot(5).GetSFSArray("bids").Count);
		host.Execute("click " + Page + "/Tab0");
		Assert.Empty(Shown(Page + "/PageTransfersAll/NegotiationsPanel", "LabelName"));
	}

	[Fact]
	public void ABidOrARenewalTheClubCannotPayIsRefused()
	{
		// 5000 in money is below both the 300 K bid and the 7.2 K renewal, so both are refused.
		GameHost host = Market(50, 5000);
		Bid(host);   // 300 K
		Assert.Null(GameServer.Server.Find(Lot(5).GetSFSArray("bids"), "clubid", MyClub));
		// The refused bid takes no token.
		Assert.Contains("LabelClubCoins \"50\"", Support.Screen("/UIRoot/WndIngame/TopBar"));

		host.Execute("click /UIRoot/WndIngame/Tab2");
		host.Execute("call UIPageTeam GoToLineUp");
		SquadTests.Click(host, SquadTests.Grid, "Felix Holm");
		host.Execute("call UIPageTeamPageFootballer ShowRenewAlertWindow");
		Assert.Contains("alertLabel \"Renew the contract of Felix Holm for € 7.2 K?\"", Support.Screen(SquadTests.Card));
		host.Execute("call SimpleAlertWindow OkButtonPress");
		host.Wait(0.3f);
		// The term staying at 1 and the money staying at 5000 show the renewal did not go through.
		Assert.Contains("PageFootballer/LabelTerm \"1\"", Support.Screen(SquadTests.Card));
		Assert.Equal(5000, GameServer.Server.Instance.World.Club(MyClub).GetLong("moneys"));
	}

	[Fact]
	public void WhenTheLotEndsWithThisClubFirstTheWinAlertNamesTheFootballerAndHeJoinsTheSquad()
	{
		GameHost host = Market();
		Bid(host);
		// Seven hours passes the 5h 59m deadline shown for the first lot, so the lot ends during
		// the following wait.
		GameServer.Server.Instance.TimeOffset += TimeSpan.FromHours(7);
		host.Wait(0.5f);
		Assert.Contains("TradeWin/nameLabel \"Milan Mendes\"", Support.Screen("/UIRoot/CommonWindows/WndAlert"));
		Assert.Null(Lot(5));
		Assert.NotNull(GameServer.Server.Find(GameServer.Server.Instance.World.Club(MyClub).GetSFSArray("footballers"), "id", 6009));
		Assert.Contains(6009L, FootballManager.ClubCurrent.Footballers);
		// 5 M at start minus the 300 K winning bid leaves 4.7 M.
		Assert.Contains("LabelClubMoney \"€ 4.7 M\"", Support.Screen("/UIRoot/WndIngame/TopBar"));
		Assert.DoesNotContain("Milan Mendes", Support.Screen(All));
		host.Execute("click " + Page + "/Tab0");
		Assert.Empty(Shown(Page + "/PageTransfersAll/NegotiationsPanel", "LabelName"));   // the won lot left the negotiations
	}

	[Fact]
	public void AnOutbidLotShowsNextAndEndsWithoutAlertForTheOtherClub()
	{
		GameHost host = Market();
		Bid(host);
		// A rival bid of 400 K outbids this club's 300 K and goes straight into the server's lot.
		ISFSObject rival = new SFSObject();
		rival.PutLong("bidid", 9);
		rival.PutInt("clubid", 2);
		rival.PutLong("offer", 400000);
		rival.PutInt("roundnumber", 3);
		Lot(5).GetSFSArray("bids").AddSFSObject(rival);
		host.Execute("call UIPageTransfers GoToTransfers");   // the market is entered again
		host.Execute("click " + Page + "/Tab0");
		Assert.Equal(new[] { "Q Next" }, Shown(Page + "/PageTransfersAll/NegotiationsPanel", "Qualified"));

		GameServer.Server.Instance.TimeOffset += TimeSpan.FromHours(7);
		host.Wait(0.5f);
		// Club 2 holds the top offer, so the lot goes to it and this club gets no win alert.
		Assert.False(GameHost.Find("/UIRoot/CommonWindows/WndAlert/TradeWin").activeInHierarchy);
		Assert.NotNull(GameServer.Server.Find(GameServer.Server.Instance.World.Club(2).GetSFSArray("footballers"), "id", 6009));
		Assert.DoesNotContain(6009L, FootballManager.ClubCurrent.Footballers);
	}
}

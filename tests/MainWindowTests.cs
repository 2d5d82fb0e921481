// J6, J7, J29, J30: the game window's tabs and top bar, the club overview, the league table and another club's team info.
using System;
using System.Linq;
using GameServer;
using Sfs2X.Entities.Data;
using UnityEngine;
using Xunit;

public class MainWindowTests
{
	const string Club = "/UIRoot/WndIngame/PageOffice/PageClub", League = "/UIRoot/WndIngame/PageTournament/PageLeague",
		Info = "/UIRoot/CommonWindows/TeamInfoWindow";

	/// <summary>
	/// A guest whose new club has played each world club once, as the world's fixtures have it: scores 2-0, 1-1, 0-2, 3-1,
	/// 1-1, 0-3, 2-2, one a day, the last two days ago (the world's own fixtures are left out).
	/// </summary>
	static GameHost InGameAfterMatches(Action<Server> prepare = null)
	{
		GameHost host = Support.InGame(s =>
		{
			// prepare runs first, so any match list it sets is replaced by the fixtures built
			// below.
			prepare?.Invoke(s);
			int[] own = { 2, 1, 0, 3, 1, 0, 2 }, enemy = { 0, 1, 2, 1, 1, 3, 2 };
			SFSArray fixtures = new SFSArray();
			for (int k = 0; k < 7; k++)
			{
				SFSObject m = new SFSObject();
				// The k-th world club is the k-th opponent, so the world needs at least seven
				// clubs.
				int enemyId = s.World.Clubs.GetSFSObject(k).GetInt("id");
				m.PutInt("id", 901 + k);
				m.PutInt("enemy", enemyId);
				// k - 8 runs from -8 to -2. That gives one match a day, the last two days before
				// the server's now.
				m.PutLong("datetimestart", Server.Ms(s.Now.AddDays(k - 8)));
				// Odd k are marked as played at the guest arena.
				m.PutBool("isGuestArena", k % 2 == 1);
				SFSArray goals = new SFSArray();
				for (int g = 0; g < own[k] + enemy[k]; g++)
				{
					SFSObject e = new SFSObject();
					e.PutByte("type", 0);
					// Goal minutes count up from 10. The first own[k] goals go to club 0 and the
					// rest to the opponent's id. For example, 3-1 gives minutes 10, 11 and 12 to
					// club 0 and minute 13 to the enemy.
					e.PutInt("minute", 10 + g);
					e.PutInt("club", g < own[k] ? 0 : enemyId);
					goals.AddSFSObject(e);
				}
				m.PutSFSArray("events", goals);
				m.PutSFSArray("rating", new SFSArray());
				fixtures.AddSFSObject(m);
			}
			s.World.Root.PutSFSArray("matches", fixtures);
		});
		return host;
	}

	static void Click(GameHost host, string list, string text)
	{
		// The click goes to the first row whose shown text holds the quoted text. First throws if
		// no row matches.
		GameHost.Find(list).transform.Cast<Transform>().First(r => GameHost.Show(r.gameObject).Contains("\"" + text + "\"")).gameObject
			.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
		host.Wait(0.3f);
	}

	static readonly string[] Pages = { "PageMain", "PageOffice", "PageTeam", "PageTournament", "PageTransfers", "PageBuild", "PageMatch", "PageShop" };

	/// <summary>
	/// Single fails unless exactly one page is active.
	/// </summary>
	static string Open() { return Pages.Single(p => GameHost.Find("/UIRoot/WndIngame/" + p).activeSelf); }

	[Fact]
	public void TopBarHeaderAndTabsShowTheClub()
	{
		GameHost host = Support.InGame();
		SFSObject club = Server.Instance.World.Club(FootballManager.ClubCurrent.Id);
		string bar = Support.Screen("/UIRoot/WndIngame/TopBar");
		Assert.Contains("LabelClubMoney \"€ 5 M\"", bar);
		Assert.Contains("LabelClubCoins \"50\"", bar);
		Assert.Contains("LabelClubName \"Guest\"", bar);
		Assert.Contains("LabelClubFoundDate \"" + DateTime.UnixEpoch.AddMilliseconds(club.GetLong("founded")).ToString("dd/MM/yyyy") + "\"", bar);
		Assert.Contains("LabelHealPacks \"5\"", bar);
		Assert.Contains("LabelFormPacks \"10\"", bar);
		Assert.Contains("LabelMoralePacks \"5\"", bar);
		Assert.Contains("PageMain/countryName \"Russia\"", Support.Screen("/UIRoot/WndIngame/PageMain"));

		// Tab i opens Pages[i]. Going from 7 down to 0 checks each switch from a different page
		// than the one before.
		for (int i = 7; i >= 0; i--)
		{
			host.Execute("click /UIRoot/WndIngame/Tab" + i);
			Assert.Equal(Pages[i], Open());
		}
		host.Execute("call UIGame GotoTournament");
		Assert.Equal("PageTournament", Open());
		// 8 is past the last of the eight pages, so the open page must stay as it was.
		UIGame.instance.tabManager.GoToPage(8);
		Assert.Equal("PageTournament", Open());
	}

	[Fact]
	public void RestartingLoadsTheSceneAgain()
	{
		GameHost host = Support.InGame();
		GameObject old = GameHost.Find("/UIRoot/WndIngame");
		host.Execute("call FootballManager restartGame");
		// A destroyed Unity object compares as false, so this checks that the old window went with
		// the reload.
		Assert.False(old);
		Assert.True(GameHost.Find("/UIRoot/WndLogin").activeSelf);
		Assert.False(GameHost.Find("/UIRoot/WndIngame").activeSelf);
	}

	[Fact]
	public void AMergedScenePartJoinsTheSceneByPathAndItsHolderGoes()
	{
		GameHost host = Support.Start();
		GameObject part = new GameObject("Part"), root = new GameObject("UIRoot");
		// The holder is inactive before MergeScenes is added, so the fields below are set before
		// the component wakes on SetActive(true).
		part.SetActive(false);
		root.transform.parent = part.transform;
		new GameObject("WndExtra").transform.parent = root.transform;
		new GameObject("Camera").transform.parent = part.transform;
		MergeScenes merge = part.AddComponent<MergeScenes>();
		merge.unactivateList = new GameObject[0];
		merge.attachToTab = 0;
		part.SetActive(true);
		host.Wait(0.1f);
		// Children of the part's UIRoot join the scene's UIRoot by path. The part's other children
		// go to the top level.
		Assert.NotNull(GameHost.Find("/UIRoot/WndExtra"));
		Assert.NotNull(GameHost.Find("/Camera"));
		// The holder itself is destroyed once it has been merged.
		Assert.False(part);
	}

	[Fact]
	public void ASecondSingletonOfATypeGoesAndTheFirstStaysTheInstance()
	{
		GameHost host = Support.Start();
		host.Execute("add UIAutosubsController");
		host.Execute("add AlertWindowTemplate");
		Singleton first = Singleton.Instance;
		AlertWindowTemplate alert = AlertWindowTemplate.Instance;
		host.Execute("add UIAutosubsController");
		host.Execute("add AlertWindowTemplate");
		// The first instance survives the duplicates and stays the Instance.
		Assert.True(first && first == Singleton.Instance);
		Assert.True(alert && alert == AlertWindowTemplate.Instance);
	}

	[Fact]
	public void ClubOverviewShowsFansManagerStadiumPositionAndTheLastFiveResults()
	{
		GameHost host = InGameAfterMatches();
		host.Execute("click /UIRoot/WndIngame/Tab1");
		host.Execute("call UIPageOffice GoToClub");
		string page = Support.Screen(Club);
		Assert.Contains("LabelClubFans \"1,000\"", page);
		Assert.Contains("LabelManagerName \"Guest Name\"", page);
		Assert.Contains("LabelClubPlace \"Established in ", page);
		Assert.Contains("LabelClubPosition \"8\"", page);
		Assert.Contains("LabelStadiumName \"Guest Arena\"", page);
		Assert.Contains("LabelStadiumCapacity \"5000\"", page);
		Color[] form = Enumerable.Range(0, 5).Select(i => GameHost.Find(Club + "/form" + i).GetComponent<UISprite>().color).ToArray();
		// These are the last five fixtures, oldest first: 0-2 is a loss (red), 3-1 a win (green),
		// 1-1 a draw (yellow), 0-3 a loss (red) and 2-2 a draw (yellow).
		Assert.Equal(new[] { Color.red, Color.green, Color.yellow, Color.red, Color.yellow }, form);

		host.Execute("call UIPageOfficePageClub GoToBank");
		Assert.Equal("PageShop", Open());
	}

	[Fact]
	public void LeagueListsTheWorldsClubsByPositionWithTheOwnClubMarked()
	{
		GameHost host = InGameAfterMatches(s =>
		{
			SFSArray rows = new SFSArray();
			// The leaderboard is stored reversed, so the table order checked below has to come
			// from the page sorting the rows, not from the stored order.
			foreach (SFSObject row in s.World.League.GetSFSArray("leaderboard").Cast<SFSObject>().Reverse()) rows.AddSFSObject(row);
			s.World.League.PutSFSArray("leaderboard", rows);
		});
		host.Execute("click /UIRoot/WndIngame/Tab3");
		host.Execute("call UIPageTournament GoToLeague");
		string table = Support.Screen(League);
		string[] names = table.Split('\n').Where(l => l.Contains("/clubName ")).Select(l => l.Split('"')[1]).ToArray();
		Assert.Equal(Server.Instance.World.Clubs.Cast<SFSObject>().Select(c => c.GetUtfString("name")), names);
		Assert.Equal(new[] { "9", "7", "6", "4", "3", "1", "1", "0" }, table.Split('\n').Where(l => l.Contains("/pt ")).Select(l => l.Split('"')[1]));
		Assert.Equal("12345678", string.Concat(table.Split('\n').Where(l => l.Contains("/position ")).Select(l => l.Split('"')[1])));
		Assert.Contains("/gd \"-5\"", table);
		Color[] tints = GameHost.Find(League + "/clubsGrid").GetComponentsInChildren<UIClubLeague>()
			.Select(r => r.transform.FindChild("bg").GetComponent<UISprite>().color).ToArray();
		// The own club's row, last at position 8, is the only one tinted.
		Assert.Equal(new Color(0.85f, 0.9f, 0.85f), tints[7]);
		Assert.Single(tints, c => !c.Equals(Color.white));

		host.Execute("call UILeague ShowRules");
		Assert.Contains("RulesPopupWindow/LabelRules \"League rules\"", Support.Screen(League));
	}

	[Fact]
	public void AnotherClubsRowOpensTeamInfoWithBothClubs()
	{
		GameHost host = InGameAfterMatches();
		host.Execute("click /UIRoot/WndIngame/Tab3");
		host.Execute("call UIPageTournament GoToLeague");
		Click(host, League + "/clubsGrid", "Guest");
		// Clicking the own club's row opens no team info.
		Assert.False(GameHost.Find(Info).activeSelf);

		Click(host, League + "/clubsGrid", "Riverside Rovers");
		string info = Support.Screen(Info);
		Assert.Contains("TeamOwn/ClubName \"Guest\"", info);
		Assert.Contains("TeamOwn/CouchName \"Guest Name\"", info);
		Assert.Contains("TeamEnemy/ClubName \"Riverside Rovers\"", info);
		Assert.Contains("TeamEnemy/CouchName \"Paul Grant\"", info);
		Assert.Contains("TeamEnemy/AverageAge \"23\"", info);
		Assert.Contains("TeamEnemy/Budget \"3.5 M\"", info);
		Assert.Contains("TeamEnemy/LastSeasonResult \"5\"", info);
		host.Execute("call ButtonWindowClose Close");
		Assert.False(GameHost.Find(Info).activeSelf);
	}
}

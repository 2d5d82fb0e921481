// J23-J28: calendar, next-match alert and match-time lock, live match, line-ups, substitutions, match end.
using System;
using System.Linq;
using GameServer;
using Sfs2X.Entities.Data;
using UnityEngine;
using Xunit;

public class MatchTests
{
	const string Tournament = "/UIRoot/WndIngame/PageTournament/", Subs = Tournament + "PageMatchTactics/";

	/// <summary>Logs in as a guest after prepare; then, when kickOff, starts the next match and plays it for seconds.</summary>
	static GameHost Play(float seconds, Action<Server> prepare = null, bool kickOff = true)
	{
		GameHost host = Support.InGame(prepare);
		// Without kickOff the guest is left logged in and no match is requested.
		if (!kickOff) return host;
		host.Execute("call UIGame GotoTournament");
		host.Execute("call UIPageTournament StartQuickMatch");
		host.Wait(seconds);
		return host;
	}

	/// <summary>
	/// The live match is read from the server's world, so asserts on it check server state rather
	/// than the screen.
	/// </summary>
	static SFSObject Live() { return (SFSObject)Server.Instance.World.Clubs.Cast<SFSObject>().Last().GetSFSArray("matches").GetSFSObject(1); }

	static byte Position(int number)
	{
		// First throws if no footballer wears that number.
		return Server.Instance.World.Clubs.Cast<SFSObject>().Last().GetSFSArray("footballers").Cast<ISFSObject>().First(f => f.GetInt("num") == number).GetByte("position");
	}

	static int Count(string screen, string text) { return screen.Split('\n').Count(l => l.Contains(text)); }

	[Fact]
	public void CalendarMarksMatchDaysAndListsMatchesWithScoresOrStartTimesThatOpen()
	{
		GameHost host = Play(0, null, false);
		host.Execute("call UIGame GotoTournament");
		host.Execute("call UIPageTournament GoToCalendar");
		string screen = Support.Screen(Tournament + "PageCalendar");
		Assert.Contains("[sprite CalendarCircleCheckmark]", screen);
		Assert.Contains("PrefabMatch(Clone)/LabelScoreLeft \"1\"", screen);   // the played away match: host score left
		Assert.Contains("PrefabMatch(Clone)/LabelScoreRight \"2\"", screen);
		Assert.Equal(3, Count(screen, "ч\""));
		string rows = Tournament + "PageCalendar/GridMatches/PrefabMatch(Clone)";
		host.Execute("click " + rows + "[1]/ToggleEvents");   // the played match's events open
		host.Execute("click " + rows + "[2]/ToggleEvents");   // refused before kick-off
		screen = Support.Screen(Tournament + "PageCalendar");
		Assert.Contains("GridEvents/PrefabEventOwn(Clone)/LabelMinute \"21'\"", screen);
		Assert.Equal(4, Count(screen, "LabelMinute"));
		Assert.False(GameHost.Find(rows + "[2]/ToggleEvents").GetComponent<UIToggle>().value);
		host.Execute("call UICalendar GotoMonthSelector");
		host.Execute("call UICalendar GotoYearSelector");
		host.Execute("call UICalendar GotoNext");   // the next eleven years
		// The year selector shows eleven years starting with the current one. The next page
		// therefore runs from eleven to twenty-one years on.
		int year = DateTime.Today.Year + 11;
		Assert.Contains("LabelYearsTitle \"" + year + " -- " + (year + 10) + "\"", Support.Screen(Tournament + "PageCalendar/LabelYearsTitle"));
		GameHost.Find(rows + "[2]").GetComponent<UIMatchInCalendar>().ShowMatch();
		host.Wait(0.2f);
		Assert.True(GameHost.Find(Tournament + "PageCup").activeInHierarchy);
		Assert.Contains("\"Riverside Rovers\"", Support.Screen(Tournament + "PageCup/LabelClubNameGuest"));
	}

	[Fact]
	public void WithNoMatchPlayedYetTheCupPageAndTheMatchEndWindowOpenWithoutErrors()
	{
		// The first fixture is moved an hour (3,600,000 ms) ahead, so no match has been played
		// when the pages open.
		GameHost host = Play(0, s => s.World.Root.GetSFSArray("matches").GetSFSObject(0).PutLong("datetimestart", Server.Ms(s.Now) + 3600000), false);
		string log = Support.Logged(() =>
		{
			host.Execute("call UIGame GotoTournament");
			host.Execute("add AlertWindowMatch");
		});
		Assert.DoesNotContain("Exception", log);
		Assert.True(GameHost.Find(Tournament + "PageCup").activeInHierarchy);
	}

	[Fact]
	public void WaitingTowardsKickOffShowsTheNextMatchAlertAndLockedControlsShowTheLockedAlert()
	{
		// Kick-off is set 30,000 ms ahead. The alert is checked after 20 s, which is 10 s before
		// kick-off.
		GameHost host = Play(0, s => s.World.Root.GetSFSArray("matches").GetSFSObject(1).PutLong("datetimestart", Server.Ms(s.Now) + 30000), false);
		host.Wait(20);
		string alert = Support.Screen("/UIRoot/CommonWindows/WndAlert/NextMatch");
		Assert.Contains("ClubEnemyNextMatch/LabelTitle \"Riverside Rovers\"", alert);
		Assert.Contains("ClubOwnNextMatch/LabelTitle \"Guest\"", alert);
		Assert.Contains("LabelTimeBeforeNextMatch \"Start time", alert);

		host.Execute("click /UIRoot/WndIngame/Tab2");
		host.Execute("call UIPageTeam GoToTactics");
		// With a match this close, the formation control is locked and shows the locked alert
		// instead of opening.
		host.Execute("click PopupListFormation");
		Assert.Contains("LockedForMatchAlert/nameLabel \"Ken Adler\"", Support.Screen("/UIRoot/CommonWindows/LockedForMatchAlert"));
		Assert.Contains("ClubEnemyNextMatch/LabelTitle \"Steel City\"", Support.Screen("/UIRoot/CommonWindows/CurrentMatchAlert"));
		host.Wait(10);   // the match kicks off at its time
		Assert.InRange(Live().GetInt("minute"), 0, 5);
	}

	[Fact]
	public void LivePageShowsClubsMinuteScoreCommentsHighlightsAndRatingsAsUpdatesArrive()
	{
		GameHost host = Play(15);
		string screen = Support.Screen(Tournament + "PageCup");
		Assert.Contains("LabelClubNameHost \"Guest\"", screen);
		Assert.Contains("LabelClubNameGuest \"Riverside Rovers\"", screen);
		// The minute is checked within a range because updates arrive on their own timing.
		Assert.InRange(int.Parse(screen.Split('\n').First(l => l.Contains("LabelMatchMinute")).Split('"')[1]), 15, 22);
		Assert.Contains("LabelMatchResult \"1 : 0\"", screen);
		Assert.Contains("Comment 12/LabelText \"Rafael Costa scores!\"", screen);
		Assert.Contains("Event 12/LabelName \"Rafael Costa\"", screen);
		Assert.Contains("GridFootballersHost/PrefabFootballer(Clone)/Name \"Rafael Costa\"", screen);
		Assert.Contains("GridFootballersGuest/PrefabFootballer(Clone)/Rating \"8\"", screen);
		host.Execute("click " + Tournament + "Tab3");   // away and back: comments and highlights stay
		host.Execute("click " + Tournament + "Tab0");
		screen = Support.Screen(Tournament + "PageCup");
		Assert.Contains("Comment 12/LabelText \"Rafael Costa scores!\"", screen);
		Assert.Contains("Event 12/LabelName \"Rafael Costa\"", screen);
		host.Wait(25);
		Assert.Contains("LabelMatchResult \"1 : 1\"", Support.Screen(Tournament + "PageCup/LabelMatchResult"));
	}

	[Fact]
	public void AnEnemySubstitutionOfAnUnknownFootballerKeepsTheRestOfItsUpdate()
	{
		GameHost host = Play(15, s =>
		{
			SFSArray events = (SFSArray)s.World.Root.GetSFSArray("matches").GetSFSObject(1).GetSFSArray("events");
			ISFSObject goal = events.GetSFSObject(1);   // 12', played after the substitution in the same update
			events.RemoveElementAt(1);
			SFSObject sub = new SFSObject();
			foreach ((string key, int value) in new[] { ("minute", 12), ("club", 2), ("commentVariationId", 1) }) sub.PutInt(key, value);
			sub.PutByte("type", (byte)MatchEventTypes.Substitution);
			sub.PutLong("footballer", 2009);
			sub.PutLong("footballerother", 2099);
			// The goal is taken out and added back after the substitution. It is then the last
			// event of the update and must survive the unknown footballer 2099.
			events.AddSFSObject(sub);
			events.AddSFSObject(goal);
		});
		Assert.Contains("Comment 12/LabelText \"Rafael Costa scores!\"", Support.Screen(Tournament + "PageCup"));
	}

	[Fact]
	public void LineUpsShowBothElevensWithCardsAndInjuries()
	{
		GameHost host = Play(44);
		host.Execute("click " + Tournament + "Tab3");
		string screen = Support.Screen(Tournament + "PageFormation");
		Assert.Equal(11, Count(screen, "PlacerOwn/Prefab(Clone)/LabelNumber"));
		Assert.Equal(11, Count(screen, "PlacerEnemy/Prefab(Clone)/LabelNumber"));
		Assert.Equal(1, Count(screen, "PlacerOwn/Prefab(Clone)/SpriteInjure"));   // the own centre-back hurt at 40'
		Assert.Equal(1, Count(screen, "PlacerEnemy/Prefab(Clone)/SpriteCard"));   // the enemy booked at 27'
	}

	[Fact]
	public void SubstitutionsSavedDuringTheMatchAreConfirmedAndShownUpToThree()
	{
		GameHost host = Play(18);
		host.Execute("call UIPageTournamentPageCup GotoSubstitutions");
		host.Execute("click " + Subs + "GridSubstitution/PrefabFootballer(Clone)");   // the bench keeper for the selected keeper
		host.Execute("call UIPageTournamentPageMatchTactics OnSaveClicked");
		Assert.Contains("\"2\"", Support.Screen(Subs + "SubsLeftLabel"));
		Assert.Contains("LabelNumber \"12\"", Support.Screen(Subs + "Placer"));
		// Keeper 12 takes position 1 and keeper 1 moves to bench position 15. One substitution is
		// spent and two are left.
		Assert.Equal(1, Position(12));
		Assert.Equal(15, Position(1));
		Assert.Equal(1, Live().GetInt("subs"));
		Assert.Equal(new[] { "1", "13", "14" }, Bench());
		for (int i = 0; i < 2; i++)   // the benched keeper back on, then off again
		{
			host.Execute("click " + Subs + "GridSubstitution/PrefabFootballer(Clone)");
			host.Execute("call UIPageTournamentPageMatchTactics OnSaveClicked");
		}
		// Every saved swap counts, even one bringing a player back. That makes three in all, with
		// 12 ending on the pitch.
		Assert.Equal(3, Live().GetInt("subs"));
		Assert.Equal(1, Position(12));
		Assert.Equal(new[] { "1", "13", "14" }, Bench());
	}

	static string[] Bench()
	{
		return Support.Screen(Subs + "GridSubstitution").Split('\n').Where(l => l.Contains("/LabelNumber ")).Select(l => l.Split('"')[1]).ToArray();
	}

	[Fact]
	public void CancelledOrLeftSubstitutionsAreNotCountedOrSent()
	{
		GameHost host = Play(18);
		host.Execute("call UIPageTournamentPageCup GotoSubstitutions");
		string bench = "click " + Subs + "GridSubstitution/PrefabFootballer(Clone)";
		host.Execute(bench);
		host.Execute("call UIPageTournamentPageMatchTactics OnCancelClicked");
		// Cancelling restores keeper 1 and spends no substitution.
		Assert.Contains("\"3\"", Support.Screen(Subs + "SubsLeftLabel"));
		Assert.Contains("LabelNumber \"1\"", Support.Screen(Subs + "Placer"));
		host.Execute(bench);
		host.Execute("click /UIRoot/WndIngame/Tab2");   // to the team tab and back
		host.Execute("call UIGame GotoTournament");
		host.Execute("call UIPageTournamentPageCup GotoSubstitutions");
		// Leaving the page with an unsaved swap drops it, so three are still left.
		Assert.Contains("\"3\"", Support.Screen(Subs + "SubsLeftLabel"));
		host.Execute(bench);
		host.Execute("call UIPageTournamentPageMatchTactics OnCancelFormationClicked");
		// Cancelling the formation also hides the save button.
		Assert.False(GameHost.Find(Subs + "ButtonSave").activeSelf);
	}

	[Fact]
	public void PickingAnEmptySlotAfterASentOffPlayerOnlySelectsIt()
	{
		GameHost host = Play(10, s =>
		{
			// The eleventh footballer is moved to the bench, which leaves an empty slot on the
			// pitch.
			s.World.NewClub.GetSFSArray("footballers").GetSFSObject(10).PutByte("position", (byte)FootballerPositions.Sub);
			SFSObject red = new SFSObject();
			red.PutByte("type", (byte)MatchEventTypes.CardRed);
			red.PutInt("minute", 5);
			// A red card at 5' for footballer 2 sends off the player in slot 1.
			red.PutLong("footballer", 2);
			s.World.Root.GetSFSArray("matches").GetSFSObject(1).GetSFSArray("events").AddSFSObject(red);
		});
		host.Execute("call UIPageTournamentPageCup GotoSubstitutions");
		UIFootballerPosition[] slots = GameHost.Find(Subs + "Placer").GetComponent<UIPositionsPlacer>().Positions;
		Assert.Equal(CardState.Red, slots[1].Data.Card);
		// Clicking the sent-off slot and then the empty one may only select them. No exception may
		// be logged.
		Assert.DoesNotContain("Exception", Support.Logged(() => { Team.Click(host, slots[1].gameObject); Team.Click(host, slots[10].gameObject); }));
	}

	[Fact]
	public void SubstitutionIsRefusedWhenTheServerHasSpentTheLastOneFirst()
	{
		GameHost host = Play(76);   // two own substitutions played (50', 70'): one left
		host.Execute("call UIPageTournamentPageCup GotoSubstitutions");
		host.Execute("click " + Subs + "GridSubstitution/PrefabFootballer(Clone)");
		Assert.Contains("\"0\"", Support.Screen(Subs + "SubsLeftLabel"));
		Server.Instance.TimeOffset += TimeSpan.FromSeconds(10);   // the 85' substitution is played before the request arrives
		host.Execute("call UIPageTournamentPageMatchTactics OnSaveClicked");
		Assert.Contains("\"0\"", Support.Screen(Subs + "SubsLeftLabel"));
		// The refused swap leaves 12 on the bench and the server's count at three.
		Assert.DoesNotContain("LabelNumber \"12\"", Support.Screen(Subs + "Placer"));
		Assert.Equal(15, Position(12));
		Assert.Equal(3, Live().GetInt("subs"));
	}

	[Fact]
	public void MatchEndShowsTheResultAndTheAward()
	{
		Play(92);
		string alert = Support.Screen("/UIRoot/CommonWindows/WndAlert/MatchEnd");
		Assert.Contains("LabelScore \"2 : 1\"", alert);
		Assert.Contains("ClubRight/LabelTitle \"Riverside Rovers\"", alert);
		Assert.Contains("bonusPoints \"3\"", alert);
		Assert.Contains("bonusMoney \"250 K\"", alert);
		// 250 K on top of 5 M is 5.25 M, which the top bar shows rounded as 5.3 M.
		Assert.Contains("LabelClubMoney \"€ 5.3 M\"", Support.Screen("/UIRoot/WndIngame/TopBar"));   // 5 M and the award
		Assert.True(Live().ContainsKey("datetimeend"));
		Assert.Equal(2, Live().GetInt("scoreown"));
	}

	[Fact]
	public void AskingToStartDuringAMatchDoesNotRestartIt()
	{
		GameHost host = Play(20);
		// A second start request mid-match leaves the minute and the score running on from where
		// they were.
		host.Execute("call UIPageTournament StartQuickMatch");
		host.Wait(1);
		Assert.InRange(Live().GetInt("minute"), 20, 30);
		Assert.Contains("LabelMatchResult \"1 : 0\"", Support.Screen(Tournament + "PageCup/LabelMatchResult"));
	}
}

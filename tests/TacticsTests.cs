// J9 formation, J10 team orders, J11 set-piece takers, J12 auto-substitutes; the scheme and position rules they rest on.
using System;
using System.Linq;
using Sfs2X.Entities.Data;
using UnityEngine;
using Xunit;

/// <summary>The team tab's pages after a login with a prepared world (tactics and training tests).</summary>
public static class Team
{
	public const string Page = "/UIRoot/WndIngame/PageTeam/", Formation = Page + "PageTeamTactics/PageTactics", Orders = Page + "PageTeamTactics/PageTeamOrders";

	/// <summary>A guest's club made from the prepared new-club template, the server's clock at a time of day; team tab open.</summary>
	public static GameHost InGame(Action<SFSObject> newClub = null, TimeSpan? serverTimeOfDay = null)
	{
		// The template change and the clock offset both apply before the guest logs in.
		GameHost host = Support.InGame(s =>
		{
			newClub?.Invoke(s.World.NewClub);
			// The offset sets the server's clock to that time of day on today's UTC date. For
			// example, at 08:00 UTC real time, a target of 10:30 gives +2:30.
			if (serverTimeOfDay != null) s.TimeOffset = DateTime.UtcNow.Date + serverTimeOfDay.Value - DateTime.UtcNow;
		});
		host.Execute("click /UIRoot/WndIngame/Tab2");
		return host;
	}

	public static SFSObject Club() { return GameServer.Server.Instance.World.Club(FootballManager.ClubCurrent.Id); }
	/// <summary>
	/// First throws when no footballer wears the number.
	/// </summary>
	public static ISFSObject Footballer(int number) { return Club().GetSFSArray("footballers").Cast<ISFSObject>().First(f => f.GetInt("num") == number); }
	/// <summary>
	/// SendMessage here requires a receiver, so Unity logs an error when the object has no OnClick.
	/// The wait covers the server round trip.
	/// </summary>
	public static void Click(GameHost host, GameObject go) { go.SendMessage("OnClick"); host.Wait(0.5f); }
	public static GameObject Row(string grid, int number) =>
		GameHost.Find(grid).GetComponentsInChildren<UIFootballer>().First(f => f.Data.Number == number).gameObject;
}

public class TacticsTests
{
	static UIPositionsPlacer Placer => GameHost.Find(Team.Formation + "/Placer").GetComponent<UIPositionsPlacer>();
	static GameObject Save => GameHost.Find(Team.Formation + "/ButtonSave");

	static GameHost Formation(Action<SFSObject> newClub = null)
	{
		GameHost host = Team.InGame(newClub);
		host.Execute("call UIPageTeam GoToTactics");
		return host;
	}

	static void ChooseScheme(GameHost host, string scheme)
	{
		host.Execute("click " + Team.Formation + "/PopupListFormation");
		// The popup's entries are told apart by their parameter, which is the scheme's label.
		Team.Click(host, GameHost.Find("PopupScrollView List").GetComponentsInChildren<UIEventListener>().First(l => (string)l.parameter == scheme).gameObject);
	}

	[Fact]
	public void FormationShowsTheElevenAndTheBenchAndSavingASwapShowsTheServersUnderstanding()
	{
		GameHost host = Formation();
		Assert.Equal(TacticScheme.Scheme442.GetPositions(), Placer.Positions.Select(p => p.Position));
		Assert.Equal(Enumerable.Range(1, 11), Placer.Positions.Select(p => p.Data.Number));
		Assert.Contains("PopupListFormation/Label \"4 - 4 - 2\"", Support.Screen(Team.Formation));
		Assert.Equal(new[] { 12, 13, 14, 16, 15 }, GameHost.Find(Team.Formation + "/GridSubstitution").GetComponentsInChildren<UIFootballer>().Select(f => f.Data.Number));
		Assert.False(Save.activeSelf);

		// Index 10 is the eleventh slot. After number 15 is swapped in, the server records 15 as
		// St and 11 as Sub.
		Team.Click(host, Placer.Positions[10].gameObject);
		Team.Click(host, Team.Row(Team.Formation + "/GridSubstitution", 15));
		Assert.Equal(15, Placer.Positions[10].Data.Number);
		Assert.True(Save.activeSelf);
		// This is set on the server before saving, so the answer carries 80, which the bar shows
		// as 0.8.
		Team.Club().PutByte("teamwork", 80);
		host.Execute("call UIPageTeamPageTactics OnSaveFormationClicked");
		host.Wait(0.5f);

		Assert.Equal((byte)FootballerPositions.St, Team.Footballer(15).GetByte("position"));
		Assert.Equal((byte)FootballerPositions.Sub, Team.Footballer(11).GetByte("position"));
		Assert.Contains("ProgressBarUnderstanding [value 0.8]", Support.Screen(Team.Formation));
		Assert.False(Save.activeSelf);
	}

	[Fact]
	public void AnotherSchemeMovesTheMarkersAndSavingIsRefusedUntilElevenAreOnThePitch()
	{
		// The template's eleventh footballer is benched, which leaves ten on the pitch.
		GameHost host = Formation(c => c.GetSFSArray("footballers").GetSFSObject(10).PutByte("position", (byte)FootballerPositions.Sub));
		Vector3 before = Placer.Positions[10].transform.localPosition;
		ChooseScheme(host, "4 - 3 - 3");
		Assert.Equal(TacticScheme.Scheme433.GetPositions(), Placer.Positions.Select(p => p.Position));
		Assert.NotEqual(before, Placer.Positions[10].transform.localPosition);
		UIButton save = Save.GetComponent<UIButton>();
		Assert.Equal(UIButtonColor.State.Disabled, save.state);
		// Called directly while the button is disabled, the save changes nothing on the server:
		// the schema stays at the template's 12.
		host.Execute("call UIPageTeamPageTactics OnSaveFormationClicked");
		host.Wait(0.5f);
		Assert.Equal(12, Team.Club().GetSFSObject("tactic").GetByte("schema"));

		// Exactly one slot is empty after the scheme change.
		UIFootballerPosition empty = Placer.Positions.Single(p => p.Data == null);
		Team.Click(host, empty.gameObject);
		Team.Click(host, Team.Row(Team.Formation + "/GridSubstitution", 11));
		Assert.Equal(UIButtonColor.State.Normal, save.state);
		host.Execute("call UIPageTeamPageTactics OnSaveFormationClicked");
		host.Wait(0.5f);
		Assert.Equal((byte)TacticScheme.Scheme433, Team.Club().GetSFSObject("tactic").GetByte("schema"));
		Assert.Equal((byte)empty.Position, Team.Footballer(11).GetByte("position"));
	}

	[Fact]
	public void SwappedPlayersKeepTheirSlotsWhenTheFieldIsFilledAgain()
	{
		GameHost host = Formation();
		Team.Click(host, Placer.Positions[10].gameObject);
		Team.Click(host, Team.Row(Team.Formation + "/GridSubstitution", 15));
		Team.Click(host, Placer.Positions[1].gameObject);
		Team.Click(host, Team.Row(Team.Formation + "/GridSubstitution", 11));
		// Choosing the scheme again must keep both swaps in their slots.
		ChooseScheme(host, "4 - 4 - 2");
		Assert.Equal(11, Placer.Positions[1].Data.Number);
		Assert.Equal(15, Placer.Positions[10].Data.Number);
	}

	static DataMatch UnderWay()
	{
		SFSObject m = new SFSObject();
		m.PutInt("id", 99);
		m.PutDateTime("datetimestart", SmartFoxConnector.ServerTime.AddSeconds(-10));   // under way (and past for later tests)
		m.PutBool("isGuestArena", false);
		return FootballManager.ClubCurrent.lastMatch = new DataMatch(m) { ClubEnemy = FootballManager.ClubCurrent.Id };
	}

	[Fact]
	public void ABenchClickBeforeAnySlotIsPickedSwapsNothing()
	{
		GameHost host = Team.InGame();
		DataMatch match = UnderWay();
		host.Execute("call UIPageTeam GoToTactics");   // the first slot's selection is refused while the match is on
		host.Wait(0.5f);
		// Ending the match lets the bench click through, so only the earlier refused slot
		// selection is tested.
		match.DateTimeEnd = SmartFoxConnector.ServerTime;
		Assert.DoesNotContain("Exception", Support.Logged(() => Team.Click(host, Team.Row(Team.Formation + "/GridSubstitution", 15))));
		Assert.Equal(11, Placer.Positions[10].Data.Number);
	}

	[Fact]
	public void DuringMatchTimeTheBenchAndTheSlotsAreLocked()
	{
		GameHost host = Formation();
		UnderWay();

		Team.Click(host, Placer.Positions[10].gameObject);
		Assert.True(GameHost.Find("CurrentMatchAlert").activeSelf);
		Team.Click(host, Team.Row(Team.Formation + "/GridSubstitution", 15));
		Assert.Equal(11, Placer.Positions[10].Data.Number);
		Assert.False(Save.activeSelf);
	}

	[Fact]
	public void TeamOrdersReachTheServerAndItsAnswerComesBackIntoTheClub()
	{
		GameHost host = Team.InGame();
		DataClub club = FootballManager.ClubCurrent;
		club.Mentality = Mentalities.Attacking;
		club.PressingStyle = PressingStyles.WholePitch;
		club.MarkingStyle = MarkingStyles.ManOnMan;
		club.PlayOffsideTrap = true;
		int answers = 0;
		// Only successful updates of this club are counted, and exactly one answer is expected.
		DataClub.ClubUpdated += (id, old, ok) => answers += ok && id == club.Id ? 1 : 0;
		club.SetTactic();
		host.Wait(0.5f);

		ISFSObject tactic = Team.Club().GetSFSObject("tactic");
		Assert.Equal((byte)Mentalities.Attacking, tactic.GetByte("mentality"));
		Assert.Equal((byte)PressingStyles.WholePitch, tactic.GetByte("pressing"));
		Assert.Equal((byte)MarkingStyles.ManOnMan, tactic.GetByte("marking"));
		Assert.True(tactic.GetBool("playtrap"));
		Assert.Equal(1, answers);
	}

	[Fact]
	public void SetPieceButtonsShowTheirTakersAndAPlaceholderForAnUnknownOne()
	{
		// 99 matches no footballer, so the free-kick button shows the placeholder and flag 0.
		GameHost host = Team.InGame(c => c.PutLongArray("freekickers", new long[] { 99 }));
		host.Execute("call UIPageTeam GoToTactics");
		host.Execute("call UIPageTeamPageTactics GotoPageTactics");
		string screen = Support.Screen(Team.Orders);
		Assert.Contains("ButtonCaptain/nameLabel \"Rafael Costa\"", screen);
		Assert.Contains("ButtonCorner/nameLabel \"Tomas Volkov\"", screen);
		Assert.Contains("ButtonPenalty/flagSprite [sprite 4]", screen);
		Assert.Contains("ButtonFreekick/nameLabel \"Select player\"", screen);
		Assert.Contains("ButtonFreekick/flagSprite [sprite 0]", screen);
	}

	[Fact]
	public void AutosubsPickerListsEligibleBenchPlayersAndKeepsTheChoice()
	{
		GameHost host = Formation();
		host.Execute("call UIPageTeamPageTactics GotoPageTactics");
		host.Execute("call UIAutosubsController OnfirstStrikerClick");
		string list = Team.Orders + "/FootballersList";
		// Only 13 and 14 are offered as strikers from the bench.
		Assert.Equal(new[] { 13, 14 }, GameHost.Find(list).GetComponentsInChildren<UIFootballer>().Select(f => f.Data.Number));
		Team.Click(host, Team.Row(list + "/Grid", 14));

		Assert.False(GameHost.Find(list).activeSelf);
		Assert.Equal(Team.Footballer(14).GetLong("id"), DataClub.AutosubFootballers[PositionsForAutosubs.FirstStriker]);
		// Leaving the page and coming back must keep the chosen striker.
		host.Execute("call UIPageTeamPageTactics GotoPagePositions");
		host.Execute("call UIPageTeamPageTactics GotoPageTactics");
		string screen = Support.Screen(Team.Orders);
		Assert.Contains("FirstStrikerButton/nameLabel \"Anton Silva\"", screen);
		Assert.Contains("SecondStrikerButton/nameLabel \"Select player\"", screen);
	}
}

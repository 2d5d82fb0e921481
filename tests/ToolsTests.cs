// J36 music and sound, J37 tutorials, J39 debug and load-test tools placed in the scene.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class ToolsTests
{
	const string Tutorial = "/UIRoot/WndIngame/Tutorial";

	static AudioSource Source(string name) { return GameHost.Find("/MusicController/" + name).GetComponent<AudioSource>(); }

	[Fact]
	public void SoundSwitchTurnsMusicOffAndOnAndEventsPlayTheirNamedSounds()
	{
		GameHost host = Support.InGame();
		Assert.Equal("Mail", Source("sfxSource").clip.name);   // the unread mail counted on entering the game
		Assert.True(Source("musicLoop").isPlaying);

		host.Execute("click ButtonSound");
		// The switch deactivates the whole music controller, so Play then sounds nothing.
		Assert.False(GameHost.Find("/MusicController").activeSelf);
		Assert.Contains("ButtonSound/SpriteSoundOff [sprite SoundOff]", Support.Screen("/UIRoot/WndIngame/TopBar"));
		Assert.False(Source("musicLoop").isPlaying);
		host.Execute("call MusicController Play Sponsor");
		Assert.False(Source("sfxSource").isPlaying);

		host.Execute("click ButtonSound");
		Assert.True(Source("musicLoop").isPlaying);
		Assert.DoesNotContain("SpriteSoundOff", Support.Screen("/UIRoot/WndIngame/TopBar"));
		host.Execute("call MusicController FadeLoop MatchLoop");
		Assert.True(Source("fadeSource").isPlaying);
		Assert.True(Source("musicLoop").volume < 0.7f);   // the music ducks under the fading sound
	}

	[Fact]
	public void GivenStepsTheMainTutorialOpensWalksItsStepsAndOnceFinishedIsNotShownAgain()
	{
		string steps = Path.GetTempFileName();
		// Each line is tour|window text|commands run on moving on. FinishTutorial stores
		// "tutorial" = 1 in PlayerPrefs.
		File.WriteAllLines(steps, new[] { "Main|Start", "Main|This is your office|GoToOffice", "Main|This is your team|GoToTeam FinishTutorial" });
		Environment.SetEnvironmentVariable("GAME_TUTORIAL", steps);
		try
		{
			GameHost host = Support.InGame();
			// The first step after Start is already shown on entering the game.
			Assert.Contains("windowText \"This is your office\"", Support.Screen(Tutorial));
			host.Execute("call UIAnimatedTutorial GoToNextStep");
			Assert.True(GameHost.Find("/UIRoot/WndIngame/PageOffice").activeSelf);
			Assert.Contains("windowText \"This is your team\"", Support.Screen(Tutorial));
			host.Execute("call UIAnimatedTutorial GoToNextStep");
			Assert.True(GameHost.Find("/UIRoot/WndIngame/PageTeam").activeSelf);
			Assert.Equal(1, PlayerPrefs.GetInt("tutorial", 0));

			// The pref outlives the restart, so the tour stays hidden after the second login.
			host.Execute("call FootballManager restartGame");
			host.Wait(1);
			host.Execute("call UILogin OnGuestLoginClick");
			host.Wait(1);
			Assert.True(GameHost.Find("/UIRoot/WndIngame").activeSelf);
			Assert.False(GameHost.Find(Tutorial).activeSelf);
		}
		finally
		{
			// The variable is cleared and the file deleted even when an assertion fails, so no
			// other test picks up these steps.
			Environment.SetEnvironmentVariable("GAME_TUTORIAL", null);
			File.Delete(steps);
		}
	}

	[Fact]
	public void AStaffTourOpensAfterALongerMainTourHasEnded()
	{
		string steps = Path.GetTempFileName();
		// The main tour is finished at its second step although a third step follows. The staff
		// tour must still open.
		File.WriteAllLines(steps, new[] { "Main|Start", "Main|One|FinishTutorial", "Main|Done", "Personal|Start", "Personal|Your staff" });
		Environment.SetEnvironmentVariable("GAME_TUTORIAL", steps);
		try
		{
			GameHost host = Support.InGame();
			host.Execute("call UIAnimatedTutorial GoToNextStep");
			// The staff tour opens on the office's second tab.
			host.Execute("click /UIRoot/WndIngame/Tab1");
			host.Execute("click /UIRoot/WndIngame/PageOffice/Tab2");
			Assert.Contains("windowText \"Your staff\"", Support.Screen(Tutorial));
		}
		finally
		{
			Environment.SetEnvironmentVariable("GAME_TUTORIAL", null);
			File.Delete(steps);
		}
	}

	[Fact]
	public void LoginToolLogsInAndRegistersAClubOnTheServer()
	{
		GameHost host = Support.Start();
		// The tool is pointed at the same server the game uses.
		host.Execute("add Login ServerIP=" + SmartFoxConnector.ServerName);
		host.Wait(0.5f);
		string club = GameHost.Find("/Login").GetComponent<Login>().ClubName;
		Assert.Contains(GameServer.Server.Instance.World.Clubs.Cast<Sfs2X.Entities.Data.ISFSObject>(), c => c.GetUtfString("name") == club);
	}

	[Fact]
	public void TestRegistrationsRegistersEachRoundAndOverwritesTheSavedAccount()
	{
		GameHost host = Support.Start();
		host.Execute("add TestRegistrations registrationsNumber=3");
		host.Wait(0.5f);
		GameServer.World world = GameServer.Server.Instance.World;
		Assert.Equal(3, world.Users.Values.Count(u => u.ClubId != 0));
		// The saved account is the last one registered, and it owns a club.
		Assert.NotNull(world.ClubOf(PlayerPrefs.GetString("user", "")));
	}

	[Fact]
	public void ControllsFiresTheTriggerOfTheChosenButtonAndSetsTheRunSpeed()
	{
		GameHost host = Support.Start();
		host.Execute("add Controlls");
		host.Execute("click пенальти");
		host.Execute("click Бег");
		Assert.Contains("[animator trigger Penalty RunSpeed 2]", Support.Screen("/Controlls"));
	}

	[Fact]
	public void LabelToolsShowTheButtonStatesAndTheHoveredObjectOnAClick()
	{
		GameHost host = Support.Start();
		host.Execute("add ButtonActivityLabel UILabel");
		host.Execute("add CurrentClickedObjectLabel UILabel");
		Input.SimulateClick();   // a click over no object
		Assert.DoesNotContain("Exception", Support.Logged(() => host.Wait(0.1f)));
		host.Execute("click /UIRoot/WndLogin");
		Assert.Contains("/ButtonActivityLabel \"True True True\"", Support.Screen("/ButtonActivityLabel"));
		Assert.Contains("/CurrentClickedObjectLabel \"WndLogin\"", Support.Screen("/CurrentClickedObjectLabel"));
	}
}

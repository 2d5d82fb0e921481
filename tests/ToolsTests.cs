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

	/// <summary>Places a tool on a new object of the scene, wired as the scene completes it, and starts it.</summary>
	static T Place<T>(GameHost host, Action<T> set = null) where T : MonoBehaviour
	{
		GameObject go = new GameObject(typeof(T).Name);
		go.SetActive(false);
		T tool = go.AddComponent<T>();
		EngineLoop.Complete(go);
		set?.Invoke(tool);
		go.SetActive(true);
		host.Wait(0.5f);
		return tool;
	}

	[Fact]
	public void SoundSwitchTurnsMusicOffAndOnAndEventsPlayTheirNamedSounds()
	{
		GameHost host = Support.InGame();
		Assert.Equal("Mail", Source("sfxSource").clip.name);   // the unread mail counted on entering the game
		Assert.True(Source("musicLoop").isPlaying);

		host.Execute("click ButtonSound");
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
		File.WriteAllLines(steps, new[] { "Main|Start", "Main|This is your office|GoToOffice", "Main|This is your team|GoToTeam FinishTutorial" });
		Environment.SetEnvironmentVariable("GAME_TUTORIAL", steps);
		try
		{
			GameHost host = Support.InGame();
			Assert.Contains("windowText \"This is your office\"", Support.Screen(Tutorial));
			host.Execute("call UIAnimatedTutorial GoToNextStep");
			Assert.True(GameHost.Find("/UIRoot/WndIngame/PageOffice").activeSelf);
			Assert.Contains("windowText \"This is your team\"", Support.Screen(Tutorial));
			host.Execute("call UIAnimatedTutorial GoToNextStep");
			Assert.True(GameHost.Find("/UIRoot/WndIngame/PageTeam").activeSelf);
			Assert.Equal(1, PlayerPrefs.GetInt("tutorial", 0));

			host.Execute("call FootballManager restartGame");
			host.Wait(1);
			host.Execute("call UILogin OnGuestLoginClick");
			host.Wait(1);
			Assert.True(GameHost.Find("/UIRoot/WndIngame").activeSelf);
			Assert.False(GameHost.Find(Tutorial).activeSelf);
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
		Login login = Place<Login>(host, l => l.ServerIP = SmartFoxConnector.ServerName);
		Assert.Contains(GameServer.Server.Instance.World.Clubs.Cast<Sfs2X.Entities.Data.ISFSObject>(), c => c.GetUtfString("name") == login.ClubName);
	}

	[Fact]
	public void TestRegistrationsRegistersEachRoundAndOverwritesTheSavedAccount()
	{
		GameHost host = Support.Start();
		Place<TestRegistrations>(host, t => t.registrationsNumber = 3);
		GameServer.World world = GameServer.Server.Instance.World;
		Assert.Equal(3, world.Users.Values.Count(u => u.ClubId != 0));
		Assert.NotNull(world.ClubOf(PlayerPrefs.GetString("user", "")));
	}

	[Fact]
	public void ControllsFiresTheTriggerOfTheChosenButtonAndSetsTheRunSpeed()
	{
		GameHost host = Support.Start();
		Controlls controls = Place<Controlls>(host);
		GUI.Press("пенальти");
		host.Wait(0.1f);
		Assert.Equal("Penalty", controls.anim.lastTrigger);
		GUI.Press("Бег");
		host.Wait(0.1f);
		Assert.Equal(2f, controls.anim.floats["RunSpeed"]);
	}

	[Fact]
	public void LabelToolsShowTheButtonStatesAndTheHoveredObjectOnAClick()
	{
		GameHost host = Support.Start();
		ButtonActivityLabel buttons = Place<ButtonActivityLabel>(host, t => t.gameObject.AddComponent<UILabel>());
		CurrentClickedObjectLabel hovered = Place<CurrentClickedObjectLabel>(host, t => t.gameObject.AddComponent<UILabel>());
		UICamera.hoveredObject = GameHost.Find("/UIRoot/WndLogin");
		Input.SimulateClick();
		host.Wait(0.1f);
		Assert.Equal("True True True", buttons.GetComponent<UILabel>().text);
		Assert.Equal("WndLogin", hovered.GetComponent<UILabel>().text);
	}
}

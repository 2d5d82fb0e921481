// J1 guest path and J3: log in, load the account, enter the game; refused logins; keeping the session.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class LoginTests
{
	static bool Active(string path) { return GameHost.Find(path).activeInHierarchy; }

	[Fact]
	public void GuestLogsInBuildsAClubAndComesBackToItOnTheNextStart()
	{
		// One prefs file serves both starts, so the second guest login finds what the first one
		// stored. It is deleted only when every assert before it passes.
		string prefs = Path.GetTempFileName();
		GameHost host = Support.Start();
		PlayerPrefs.FilePath = prefs;
		host.Execute("call UILogin OnGuestLoginClick");
		host.Wait(1);
		Assert.Contains("LoadText \"Loading5\"", Support.Screen("/UIRoot/WndLogin"));
		host.Execute("call UIWndConstructor LogoSaveClicked");
		host.Execute("call UIWndConstructor ShirtSaveClicked");
		host.Execute("call UIWndConstructor ShirtSaveClicked");
		host.Wait(1);
		Assert.True(Active("/UIRoot/WndIngame"));
		Assert.False(Active("/UIRoot/WndLogin"));
		Assert.Contains("LabelClubName \"Guest\"", Support.Screen("/UIRoot/WndIngame/TopBar"));
		int clubId = FootballManager.ClubCurrent.Id;

		// freshServer false keeps the server's world, so the club built above still exists and the
		// constructor is not shown again.
		host = Support.Start(freshServer: false);
		PlayerPrefs.FilePath = prefs;
		host.Execute("call UILogin OnGuestLoginClick");
		host.Wait(1);
		Assert.True(Active("/UIRoot/WndIngame"));
		Assert.False(Active("/UIRoot/WndConstructor"));
		Assert.Equal(clubId, FootballManager.ClubCurrent.Id);
		File.Delete(prefs);
	}

	[Fact]
	public void RefusedLoginShowsTheServersErrorAndTheLoginButtonsAgain()
	{
		GameHost host = Support.Start(server => server.RefuseLogins = true);
		host.Execute("call UILogin OnGuestLoginClick");
		host.Wait(1);
		string screen = Support.Screen("/UIRoot/WndLogin");
		Assert.Contains("LoadingBar [value 0]", screen);
		Assert.DoesNotContain("LoadText \"Loading", screen);
		Assert.True(Active("/UIRoot/WndLogin/EnterTheGame"));
		Assert.False(Active("/UIRoot/WndLogin/Loader"));
		Assert.Null(FootballManager.ClubCurrent);
	}

	[Fact]
	public void ASecondFootballManagerGoesAndLeavesTheSessionConnected()
	{
		GameHost host = Support.InGame();
		// A second FootballManager has to go by itself without closing the connection the first
		// one holds.
		host.Execute("add FootballManager");
		host.Wait(1);
		Assert.True(SmartFoxConnector.smartFox.IsConnected);
		Assert.True(Active("/UIRoot/WndIngame"));
	}

	[Fact]
	public void ALostConnectionIsResumedThreeTimesThenTheGameRestarts()
	{
		GameHost host = Support.InGame();
		// Each of the first three drops is resumed in place. The fourth brings back the login
		// window.
		for (int i = 0; i < 3; i++)
		{
			GameServer.Server.Instance.DropConnection();
			host.Wait(1);
			Assert.True(Active("/UIRoot/WndIngame"));
			Assert.True(SmartFoxConnector.smartFox.IsConnected);
		}
		GameServer.Server.Instance.DropConnection();
		host.Wait(1);
		Assert.True(Active("/UIRoot/WndLogin"));
		Assert.False(Active("/UIRoot/WndIngame"));
		// After the restart exactly one FootballManager root is left.
		Assert.Single(EngineLoop.Roots, r => r.name == "FootballManager");
	}

	[Fact]
	public void APlayerWhoClicksEvery200SecondsStaysLoggedInAndIsLoggedOut240SecondsAfterTheLastClick()
	{
		GameHost host = Support.InGame();
		// Clicks land at 200 s and 400 s. At 500 s the player has been idle 100 s and is still in.
		// At 641 s the idle time is 241 s, just past 240.
		for (int i = 0; i < 2; i++)
		{
			host.Wait(200);
			host.Execute("click /UIRoot/WndIngame/TopBar");
		}
		host.Wait(100);
		Assert.True(Active("/UIRoot/WndIngame"));
		host.Wait(141);
		Assert.True(Active("/UIRoot/WndLogin"));
		Assert.False(Active("/UIRoot/WndIngame"));
	}
}

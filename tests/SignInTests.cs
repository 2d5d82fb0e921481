// J1 sign-in through Facebook, VK and the partner SDK, and J2 choosing the server.
using System;
using System.Linq;
using Xunit;

public class SignInTests
{
	/// <summary>Runs the test with the sign-in stand-ins' settings; they are cleared afterwards.</summary>
	static void With(string settings, Action test)
	{
		// Every pair must be NAME=value with no space or '=' in the value. Parsing runs before the
		// try, so a malformed pair throws before anything is set.
		string[][] pairs = settings.Split(' ').Select(p => p.Split('=')).ToArray();
		try
		{
			// The finally sets each variable to null, which removes it even when the test fails,
			// so later tests start without it.
			foreach (string[] p in pairs) Environment.SetEnvironmentVariable(p[0], p[1]);
			test();
		}
		finally { foreach (string[] p in pairs) Environment.SetEnvironmentVariable(p[0], null); }
	}

	/// <summary>
	/// Single throws unless the world holds exactly one account, so every caller also asserts that
	/// only one account was made.
	/// </summary>
	static GameServer.UserAccount User() { return GameServer.Server.Instance.World.Users.Values.Single(); }

	/// <summary>Saves the constructor's crest and both kits, as a new account does before it enters the game.</summary>
	[Theory]
	[InlineData("OnFbLoginClick", "FB_USER_ID", "fb", "FB")]
	[InlineData("OnVkLoginClick", "VK_USER_ID", "vk", "VK")]
	public void SocialLoginReachesTheGameWithAClubNamedAfterTheUser(string click, string setting, string type, string first)
	{
		// With user id 4242 the club is "4242 FC" and the manager is "FB 4242" or "VK 4242".
		With(setting + "=4242", () =>
		{
			GameHost host = Support.Start();
			host.Execute("call UILogin " + click);
			Support.SaveConstructor(host);
			Assert.True(GameHost.Find("/UIRoot/WndIngame").activeSelf);
			string top = Support.Screen("/UIRoot/WndIngame/TopBar");
			Assert.Contains("LabelClubName \"4242 FC\"", top);
			Assert.Contains("LabelClubManagerName \"" + first + " 4242\"", top);
			Assert.Equal(type, User().LoginType);
		});
	}

	[Theory]
	[InlineData("OnFbLoginClick", "FB_CANCEL")]
	[InlineData("OnVkLoginClick", "VK_CANCEL")]
	public void CancelledSocialLoginShowsTheLoginButtonsAgain(string click, string setting)
	{
		With(setting + "=1", () =>
		{
			GameHost host = Support.Start();
			host.Execute("call UILogin " + click);
			host.Wait(1);
			Assert.True(GameHost.Find("/UIRoot/WndLogin/EnterTheGame").activeSelf);
			Assert.False(GameHost.Find("/UIRoot/WndLogin/Loader").activeSelf);
			// A cancelled sign-in must leave no account on the server.
			Assert.Empty(GameServer.Server.Instance.World.Users);
		});
	}

	[Fact]
	public void PartnerSignInHidesSocialButtonsLogsInWithItsCodeAndSignsOutOnLogout()
	{
		With("PARTNER_SIGNIN=1 T2_USER_ID=77", () =>
		{
			GameHost host = Support.Start();
			string login = Support.Screen("/UIRoot/WndLogin");
			Assert.Contains("windowTitle \"World of Football\"", login);
			Assert.Contains("guestBtn \"Enter game\"", login);
			// Find throws when no object matches, so these assert that partner sign-in removes the
			// social buttons.
			Assert.Throws<ArgumentException>(() => GameHost.Find("fbBtn"));
			Assert.Throws<ArgumentException>(() => GameHost.Find("vkBtn"));
			host.Execute("call UILogin OnGuestLoginClick");
			Support.SaveConstructor(host);
			Assert.True(GameHost.Find("/UIRoot/WndIngame").activeSelf);
			Assert.Equal("t2", User().LoginType);
			Assert.Equal("code-77", FootballManager.t2SignInCode);

			// The SDK is taken before logout so that the sign-out is checked on the same SDK the
			// session used.
			JalraRia.INativeSDK sdk = FootballManager.Instance.jalraRia;
			host.Execute("call FootballManager LogoutBtnClick");
			host.Wait(1);
			Assert.Null(sdk.GetSignInCode());
			Assert.True(GameHost.Find("/UIRoot/WndLogin").activeSelf);
		});
	}

	[Fact]
	public void ConnectingFromTheServerPanelHidesItAndLogsIn()
	{
		GameHost host = Support.Start();
		host.Execute("set /UIRoot/WndLogin/IpChangePanel/Server global_ip");
		// SwitchIP reads the server field set just above, so these two steps must stay in this
		// order.
		host.Execute("call UILogin SwitchIP /UIRoot/WndLogin/IpChangePanel/Server");
		host.Execute("call UILogin ButtonConnect");
		host.Wait(1);
		Assert.False(GameHost.Find("/UIRoot/WndLogin/IpChangePanel").activeSelf);
		Assert.NotNull(User());
		Assert.True(GameHost.Find("/UIRoot/WndConstructor").activeSelf);
	}
}

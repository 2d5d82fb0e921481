// J1 guest path and J3: log in, load the account, enter the game; refused logins; lost connections.
using System;
using UnityEngine;
using Xunit;

public class LoginTests
{
	[Fact]
	public void GuestLogsInBuildsAClubAndReachesTheGameWindow()
	{
		Support.InGame();
		Assert.True(GameHost.Find("/UIRoot/WndIngame").activeSelf);
		Assert.False(GameHost.Find("/UIRoot/WndLogin").activeSelf);
		Assert.Contains("LabelClubName \"Guest\"", Support.Screen("/UIRoot/WndIngame/TopBar"));
	}
}

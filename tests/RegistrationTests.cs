// J5 logo and kit constructors (default path) and J4 registration form: a new account gets a club, a logo and two kits.
using System;
using System.Linq;
using Sfs2X.Entities.Data;
using UnityEngine;
using Xunit;

public class RegistrationTests
{
	const string Logo = "/UIRoot/WndConstructor/LogoCreator/", Kit = "/UIRoot/WndConstructor/ShirtCreator/";
	const string Form = "/UIRoot/WndRegister/ClubRegistration";

	static SFSObject Club() { return GameServer.Server.Instance.World.Club(FootballManager.ClubCurrent.Id); }

	static ISFSObject Item(string array, int id) { return GameServer.Server.Find(Club().GetSFSArray(array), "id", id); }

	/// <summary>Clicks the i-th button that a screen built under a table at runtime.</summary>
	static void ClickChild(GameHost host, string parent, int i)
	{
		// Sends OnClick directly, because these buttons exist only after the screen builds them.
		// The wait lets the screen react.
		GameHost.Find(parent).transform.GetChild(i).gameObject.SendMessage("OnClick");
		host.Wait(0.2f);
	}

	[Fact]
	public void ConstructorEditsTheCrestAndBothKitsAndEntersTheGame()
	{
		GameHost host = Support.Start();
		host.Execute("call UILogin OnGuestLoginClick");
		host.Wait(1);
		Assert.True(GameHost.Find(Logo + "Logo").activeInHierarchy);
		foreach (string click in new[] { "Shape3", "Pattern7", "Image11" }) host.Execute("click " + Logo + click);
		// Hue 0.5, saturation 1 and brightness 1 give RGB (0, 255, 255), which is stored as
		// "00FFFF".
		host.Execute("set " + Logo + "MainColor/Sliders/Hue 0.5");
		host.Execute("set " + Logo + "MainColor/Sliders/Saturation 1");
		host.Execute("set " + Logo + "MainColor/Sliders/Brightness 1");
		host.Execute("call UIWndConstructor LogoSaveClicked");
		host.Wait(0.5f);
		Assert.Contains("shirtContructorTitle \"Shirt constructor title\"", Support.Screen("/UIRoot/WndConstructor"));
		host.Execute("click " + Kit + "Pattern5");
		// Brightness 0 makes the pattern colour black, stored as the home kit's color2 "000000".
		host.Execute("set " + Kit + "PatternColor/Sliders/Brightness 0");
		host.Execute("call UIWndConstructor ShirtSaveClicked");
		// After the home kit is saved, the same constructor opens again for the away kit.
		Assert.Contains("shirtContructorTitle \"Away shirt constructor title\"", Support.Screen("/UIRoot/WndConstructor"));
		host.Execute("click " + Kit + "Pattern9");
		host.Execute("call UIWndConstructor ShirtSaveClicked");
		host.Wait(1);

		Assert.True(GameHost.Find("/UIRoot/WndIngame").activeSelf);
		Assert.False(GameHost.Find("/UIRoot/WndConstructor").activeSelf);
		ISFSObject logo = Item("logos", Club().GetInt("logo"));
		Assert.Equal(new byte[] { 3, 7, 11 }, new[] { logo.GetByte("shape"), logo.GetByte("pattern"), logo.GetByte("image") });
		Assert.Equal("00FFFF", logo.GetUtfString("color1"));
		ISFSObject home = Item("shirts", Club().GetInt("shirthome")), away = Item("shirts", Club().GetInt("shirtguest"));
		Assert.Equal(5, home.GetByte("pattern"));
		Assert.Equal("000000", home.GetUtfString("color2"));
		Assert.Equal(9, away.GetByte("pattern"));
		Assert.Equal(3, FootballManager.ClubCurrent.logo.shape);
		Assert.Equal(5, FootballManager.ClubCurrent.shirtHome.pattern);
		Assert.Equal(9, FootballManager.ClubCurrent.shirtAway.pattern);
	}

	[Fact]
	public void WithoutTheConstructorRandomKitsAreSentAndTheClubKeepsTheServersKitIds()
	{
		GameHost host = Support.Start();
		// The flag is read at guest login, so it has to be set before the login call.
		UILogin.USE_CONSTRUCTOR = false;
		host.Execute("call UILogin OnGuestLoginClick");
		host.Wait(1);
		Assert.True(GameHost.Find("/UIRoot/WndIngame").activeSelf);
		Assert.Equal(Club().GetInt("shirthome"), FootballManager.ClubCurrent.ShirtHomeId);
		// The kit ids the client keeps are the ones the server assigned, never 0.
		Assert.DoesNotContain(0, FootballManager.ClubCurrent.Shirts);
	}

	static GameHost OpenForm()
	{
		GameHost host = null;
		// The host reads this at start-up to open the registration form. It is cleared afterwards
		// so later starts skip the form.
		Environment.SetEnvironmentVariable("GAME_REGISTRATION", "1");   // the host's --registration 1
		string log = Support.Logged(() => { host = Support.Start(); host.Execute("call UILogin OnGuestLoginClick"); host.Wait(1); });
		Environment.SetEnvironmentVariable("GAME_REGISTRATION", null);
		// Any exception logged while the form opens fails the test, even when the form still
		// shows.
		Assert.DoesNotContain("Exception", log);
		Assert.True(GameHost.Find(Form).activeInHierarchy);
		host.Execute("set " + Form + "/InputManagerNameFirst Anna");
		host.Execute("call UIRegistrationClub InputManagerNameFirstChanged");
		host.Execute("set " + Form + "/InputManagerNameLast Berg");
		host.Execute("call UIRegistrationClub InputManagerNameLastChanged");
		host.Execute("set " + Form + "/InputClubCity Riga");
		host.Execute("call UIRegistrationClub InputClubCityChanged");
		return host;
	}

	[Fact]
	public void RegistrationFormMakesTheClubThenTheLogoAndKits()
	{
		GameHost host = OpenForm();
		host.Execute("click " + Form + "/PopupListClubCountry");
		// The country list's children follow the Countries order, so the enum value is the child
		// index.
		ClickChild(host, Form + "/PopupScrollView List", (int)Countries.Latvia);
		Assert.Contains("PopupListClubCountry/Label \"Latvia\"", Support.Screen(Form));
		// The club name is filled in from the manager's first name plus " FC".
		Assert.Contains("InputClubName [input \"Anna FC\"]", Support.Screen(Form));
		host.Execute("call UIRegistrationClub OnButtonCreateClick");
		host.Wait(1);

		Assert.True(GameHost.Find("/UIRoot/WndRegister/LogoCreator").activeInHierarchy);
		// Table children are numbered from 0 and stored ids from 1. Child 3 is stored as shape 4,
		// and pattern child 11 becomes pattern 12.
		ClickChild(host, "/UIRoot/WndRegister/LogoCreator/TableShape", 3);
		host.Execute("call UILogoCreator OnClickBuy");
		host.Wait(1);
		Assert.True(GameHost.Find("/UIRoot/WndRegister/ShirtCreator").activeInHierarchy);
		// Switches the creator to the away kit, so the chosen pattern lands in shirtguest.
		host.Execute("call UIShirtCreator OnClickButtonShirtAwake");
		ClickChild(host, "/UIRoot/WndRegister/ShirtCreator/TablePatterns", 11);
		host.Execute("call UIShirtCreator OnClickBuy");
		host.Wait(1);

		Assert.True(GameHost.Find("/UIRoot/WndIngame").activeSelf);
		Assert.False(GameHost.Find("/UIRoot/WndRegister").activeSelf);
		string top = Support.Screen("/UIRoot/WndIngame/TopBar");
		Assert.Contains("LabelClubName \"Anna FC\"", top);
		Assert.Contains("LabelClubManagerName \"Anna Berg\"", top);
		Assert.Equal("Riga", Club().GetUtfString("city"));
		Assert.Equal((int)Countries.Latvia, Club().GetByte("country"));
		Assert.Equal(4, Item("logos", Club().GetInt("logo")).GetByte("shape"));
		Assert.Equal(12, Item("shirts", Club().GetInt("shirtguest")).GetByte("pattern"));
		Assert.NotEqual(0, Club().GetInt("shirthome"));
	}

	[Fact]
	public void CreatorsShownAgainKeepOneButtonEachSoTheLastShapePatternAndColourAreStored()
	{
		GameHost host = OpenForm();
		host.Execute("click " + Form + "/PopupListClubCountry");
		ClickChild(host, Form + "/PopupScrollView List", (int)Countries.Latvia);
		host.Execute("call UIRegistrationClub OnButtonCreateClick");
		host.Wait(1);
		void Last(string table) { ClickChild(host, table, GameHost.Find(table).transform.childCount - 1); }
		// Hiding and showing the window makes the creators set up again. The last child must still
		// be the last real button, not a duplicate.
		void HiddenAndShown() { GameHost.Find("/UIRoot/WndRegister").SetActive(false); GameHost.Find("/UIRoot/WndRegister").SetActive(true); }
		string log = Support.Logged(() =>
		{
			HiddenAndShown();
			Last("/UIRoot/WndRegister/LogoCreator/TableShape");
			Last("/UIRoot/WndRegister/LogoCreator/TableColorsMain");
			host.Execute("call UILogoCreator OnClickBuy");
			host.Wait(1);
			HiddenAndShown();
			Last("/UIRoot/WndRegister/ShirtCreator/TablePatterns");
			Last("/UIRoot/WndRegister/ShirtCreator/TableColorsShape");
			host.Execute("call UIShirtCreator OnClickBuy");
			host.Wait(1);
		});
		Assert.DoesNotContain("Exception", log);
		// The last colour button stores the last entry of DataShopItem.Colors as a hex string.
		string last = ColorToHexConverter.ColorToHex(DataShopItem.Colors[DataShopItem.Colors.Length - 1]);
		ISFSObject logo = Item("logos", Club().GetInt("logo")), home = Item("shirts", Club().GetInt("shirthome"));
		// With one button each, the last shape is 10 and the last pattern is 14.
		Assert.Equal(10, logo.GetByte("shape"));
		Assert.Equal(last, logo.GetUtfString("color1"));
		Assert.Equal(14, home.GetByte("pattern"));
		Assert.Equal(last, home.GetUtfString("color1"));
	}

	[Fact]
	public void FormLeftOnUnknownCountryIsRefusedAndSendsNothing()
	{
		GameHost host = OpenForm();
		host.Execute("call UIRegistrationClub OnButtonCreateClick");
		host.Wait(1);
		Assert.True(GameHost.Find(Form + "/LabelCountryError").activeSelf);
		Assert.True(GameHost.Find(Form).activeInHierarchy);
		// ClubId 0 on the only user means no club was created.
		Assert.Equal(0, GameServer.Server.Instance.World.Users.Values.Single().ClubId);
	}
}

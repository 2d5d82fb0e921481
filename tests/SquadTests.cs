// J8, J13, J14, J15: the squad list, the footballer card, renaming, contract actions, learning and healing from the card.
using System;
using System.Linq;
using GameServer;
using Sfs2X.Entities.Data;
using UnityEngine;
using Xunit;

public class SquadTests
{
	internal const string Grid = "/UIRoot/WndIngame/PageTeam/PageLineup/Grid", Card = "/UIRoot/WndIngame/PageTeam/PageFootballer";

	/// <summary>Logs in as a guest (the new-club template first changed by prepare) and opens the line-up.</summary>
	static GameHost LineUp(Action<SFSObject> prepare = null)
	{
		// prepare edits the new-club template before the guest logs in, so the club created at
		// login carries the change.
		GameHost host = Support.InGame(s => prepare?.Invoke(s.World.NewClub));
		host.Execute("click /UIRoot/WndIngame/Tab2");
		host.Execute("call UIPageTeam GoToLineUp");
		return host;
	}

	/// <summary>Clicks the row of a list whose widgets show the text.</summary>
	internal static void Click(GameHost host, string list, string text)
	{
		// The text is matched with its quotes, so a name must equal a whole label. First throws
		// when no row shows it. The wait lets the click's reply arrive.
		GameHost.Find(list).transform.Cast<Transform>().First(r => GameHost.Show(r.gameObject).Contains("\"" + text + "\"")).gameObject
			.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
		host.Wait(0.3f);
	}

	static GameHost Open(string name, Action<SFSObject> prepare = null)
	{
		GameHost host = LineUp(prepare);
		Click(host, Grid, name);
		return host;
	}

	/// <summary>
	/// This reads from the server's world, so assertions check what the server stored rather than
	/// the client's copy.
	/// </summary>
	static SFSObject Club { get { return Server.Instance.World.Club(FootballManager.ClubCurrent.Id); } }

	static SFSObject Player(string name)
	{
		// Returns null when no footballer has the name; the sale and release tests rely on that.
		return Club.GetSFSArray("footballers").Cast<SFSObject>().FirstOrDefault(f => f.GetUtfString("namefirst") + " " + f.GetUtfString("namelast") == name);
	}

	static bool Shown(string path) { return GameHost.Find(path).activeInHierarchy; }

	static bool Enabled(string button) { return GameHost.Find(Card + "/" + button).GetComponent<UIButton>().isEnabled; }

	[Fact]
	public void LineUpListsTheSquadByLineAndARowOpensTheCard()
	{
		// Reversing the template's order proves that the grid sorts by line itself.
		GameHost host = LineUp(c => { SFSArray a = new SFSArray(); c.GetSFSArray("footballers").Cast<SFSObject>().Reverse().ToList().ForEach(a.AddSFSObject); c.PutSFSArray("footballers", a); });
		string rows = Support.Screen(Grid);
		string[] lines = { "Gk", "Lb Cb Rb", "Lm Cm Rm", "St", "Sub", "Res" };
		// Each row's position maps to its line's index, e.g. Cb gives 1 and Sub gives 4. A sorted
		// sequence means the goalkeeper comes first and the reserves last.
		int[] order = rows.Split('\n').Where(l => l.Contains("/LabelCurrentPosition ")).Select(l => l.Split('"')[1])
			.Select(p => Array.FindIndex(lines, g => g.Split(' ').Contains(p))).ToArray();
		Assert.Equal(16, order.Length);
		Assert.Equal(order.OrderBy(i => i), order);
		foreach (string shown in new[] { "LabelName \"Adam Sokolov\"", "LabelNumber \"1\"", "LabelAge \"29\"", "LabelPrice \"225 K\"", "SpriteLevel [sprite Stars2]" })
			Assert.Contains("FootballerRow(Clone)/" + shown, rows);
		Color.RGBToHSV(DataClub.instance.allMyShirts[FootballManager.ClubCurrent.ShirtHomeId].color1, out float h, out float s, out float v);   // the rows wear the home kit
		// The slider text uses at most two decimals with a dot, whatever the machine's culture.
		foreach ((string bar, float value) in new[] { ("hue", h), ("saturation", s), ("brightness", v) })
			Assert.Contains("FootballerRow(Clone)/Shirt/mainColorSelector/" + bar + "Slider [value " + value.ToString("0.##", System.Globalization.CultureInfo.InvariantCulture) + "]", rows);
		Click(host, Grid, "Felix Holm");
		Assert.Contains("PageFootballer/LabelName \"Felix Holm\"", Support.Screen(Card));
		Assert.Contains("PageFootballer/LabelTerm \"1\"", Support.Screen(Card));
	}

	[Fact]
	public void RenamingSendsNamesAndTheChosenCountryAndRefusesAnUnchosenOne()
	{
		GameHost host = Open("Adam Sokolov");
		host.Execute("call UIPageTeamPageFootballer EditInfo");
		host.Execute("set " + Card + "/GameObjectEdit/InputName \" Ivan \"");
		// With no country chosen the save is refused: the name stays as it was and the edit panel
		// stays open.
		host.Execute("call UIPopupListCustom set_Value \"\"");
		host.Execute("call UIPageTeamPageFootballer SaveInfo");
		Assert.Equal("Adam", Player("Adam Sokolov").GetUtfString("namefirst"));
		Assert.True(Shown(Card + "/GameObjectEdit"));

		host.Execute("click " + Card + "/GameObjectEdit/PopupCountry");
		Click(host, Card + "/GameObjectEdit/PopupScrollView List", "Germany");
		host.Execute("call UIPageTeamPageFootballer SaveInfo");
		host.Wait(0.3f);
		// The name typed with surrounding spaces is stored trimmed.
		Assert.Equal((byte)Countries.Germany, Player("Ivan Sokolov").GetByte("country"));
		Assert.False(Shown(Card + "/GameObjectEdit"));
		Assert.Contains("PageFootballer/LabelCountry \"Germany\"", Support.Screen(Card));
		host.Execute("call UIPageTeam GoToLineUp");
		Assert.Contains("LabelName \"Ivan Sokolov\"", Support.Screen(Grid));
	}

	[Fact]
	public void RenewAndAuctionSellShowTheServersAnswerOnTheCard()
	{
		GameHost host = Open("Felix Holm");
		host.Execute("call UIPageTeamPageFootballer ShowRenewAlertWindow");
		Assert.Contains("AlertWindow/alertLabel \"Renew the contract of Felix Holm for ", Support.Screen(Card));
		host.Execute("call SimpleAlertWindow OkButtonPress");
		host.Wait(0.3f);
		Assert.Contains("PageFootballer/LabelTerm \"3\"", Support.Screen(Card));
		// The template starts with 5,000,000, and renewing Felix Holm costs 7,150.
		Assert.Equal(5000000 - 7150, Club.GetLong("moneys"));
		Assert.False(Enabled("RenewButton"));

		host.Execute("call UIPageTeamPageFootballer ShowAuctionAlertWindow");
		host.Execute("call UIPageTeam GoToLineUp");   // leaving the card closes the dialog; it is opened again on return
		Click(host, Grid, "Felix Holm");
		host.Execute("call UIPageTeamPageFootballer ShowAuctionAlertWindow");
		host.Execute("call SimpleAlertWindow OkButtonPress");
		host.Wait(0.3f);
		Assert.Equal(1, Player("Felix Holm").GetByte("transfer"));
		Assert.Single(Server.Instance.Lots.Cast<ISFSObject>(), l => l.GetLong("footballer") == Player("Felix Holm").GetLong("id"));
		Assert.False(Shown(Card + "/EditSprite"));
		Assert.False(Enabled("FireButton") || Enabled("AuctionButton") || Enabled("SimpleSellButton"));
	}

	[Fact]
	public void InstantSellAndFireTakeTheFootballerOffTheList()
	{
		GameHost host = Open("Milan Horvat");
		host.Execute("call UIPageTeamPageFootballer ShowSellAlertWindow");
		host.Execute("call SimpleAlertWindow OkButtonPress");
		host.Wait(0.3f);
		Assert.Null(Player("Milan Horvat"));
		// The starting 5,000,000 plus the instant sale makes 5,100,000, shown rounded as "€ 5.1
		// M".
		Assert.Equal(5100000, Club.GetLong("moneys"));
		Assert.Contains("LabelClubMoney \"€ 5.1 M\"", Support.Screen("/UIRoot/WndIngame/TopBar"));

		host.Execute("call UIPageTeam GoToLineUp");
		Assert.DoesNotContain("Milan Horvat", Support.Screen(Grid));
		Click(host, Grid, "Adam Sokolov");
		host.Execute("call UIPageTeamPageFootballer ShowFireAlertWindow");
		host.Execute("call SimpleAlertWindow OkButtonPress");
		host.Wait(0.3f);
		Assert.Null(Player("Adam Sokolov"));
		Assert.Equal(5100000 - 236250, Club.GetLong("moneys"));   // the release price the card showed
		Assert.True(Shown(Grid));
		string rows = Support.Screen(Grid);
		Assert.DoesNotContain("Adam Sokolov", rows);
		// The template's 16 minus the sold footballer and the released one.
		Assert.Equal(14, rows.Split('\n').Count(l => l.Contains("/LabelName ")));
		// Another footballer's card opens and closes after the release.
		Assert.DoesNotContain("Exception", Support.Logged(() => { Click(host, Grid, "Felix Holm"); host.Execute("call UIPageTeam GoToLineUp"); }));
	}

	[Fact]
	public void AOneFootballerUpdateKeepsTheRestOfTheSquad()
	{
		GameHost host = Open("Felix Holm");
		// A footballer.update carrying only one footballer must merge into the squad, not replace
		// it; all 16 rows remain.
		SFSObject one = new SFSObject();
		one.PutInt("id", Club.GetInt("id"));
		SFSArray list = new SFSArray();
		list.AddSFSObject(Player("Felix Holm"));
		one.PutSFSArray("footballers", list);
		Server.Instance.SessionsOf(Club.GetInt("id")).Single().Reply("footballer.update", one);
		host.Wait(0.3f);
		host.Execute("call UIPageTeam GoToLineUp");
		Assert.Equal(16, Support.Screen(Grid).Split('\n').Count(l => l.Contains("/LabelName ")));
	}

	[Fact]
	public void ContractButtonsFollowTheTermAndTheSquadSize()
	{
		Open("Adam Sokolov");
		Assert.False(Enabled("RenewButton"));
		Assert.True(Enabled("FireButton") && Enabled("AuctionButton") && Enabled("SimpleSellButton"));

		// Removing the first element twice drops two footballers and leaves 14. At that size
		// selling and releasing are closed, while Felix Holm's term of 1 opens renewal.
		Open("Felix Holm", c => { var a = (SFSArray)c.GetSFSArray("footballers"); a.RemoveElementAt(0); a.RemoveElementAt(0); });
		Assert.True(Enabled("RenewButton"));
		Assert.False(Enabled("FireButton") || Enabled("AuctionButton") || Enabled("SimpleSellButton"));
	}

	[Fact]
	public void TrainingPointsAreSpentAndARoleAndAnAbilityLearnt()
	{
		GameHost host = Open("Stefan Lind");
		host.Execute("call UIPageTeamPageFootballer OpenPositionLearning");
		Assert.True(Shown(Card + "/LearningPositions"));
		// DM is offered to this footballer and ST is not.
		Assert.True(GameHost.Find(Card + "/LearningPositions/DM").GetComponent<UIButton>().enabled);
		Assert.False(GameHost.Find(Card + "/LearningPositions/ST").GetComponent<UIButton>().enabled);
		host.Execute("call UIPageTeamPageFootballer SelectRole " + Card + "/LearningPositions/DM");
		host.Execute("call UIPageTeamPageFootballer OpenAbilityLearning");
		host.Execute("call UIPageTeamPageFootballer SelectAbility " + Card + "/LearningAbilities/leader");
		host.Wait(0.3f);
		Assert.False(Shown(Card + "/LearningPositions") || Shown(Card + "/LearningAbilities"));
		Assert.Contains((byte)FootballerPositions.Dm, Player("Stefan Lind").GetByteArray("positions").Bytes);
		Assert.Equal((byte)SpecialAbility.Leader, Player("Stefan Lind").GetByte("ability"));
		// After learning the role and the ability, the club has 100 points left.
		Assert.Equal(100, Club.GetInt("points"));
		// The card shows the learnt role and ability only after this wait.
		host.Wait(6);
		string card = Support.Screen(Card);
		Assert.Contains("PageFootballer/SpriteAbility [sprite AbilityLeader]", card);
		Assert.Contains("PageFootballer/LabelLearningPosition \"DM\"", card);
		Assert.Equal(new[] { "CB", "DM" }, card.Split('\n').Where(l => l.Contains("/GridPositions/") && l.Contains("\"")).Select(l => l.Split('"')[1]));

		// The spend starts at all 100 points, and forty steps of one leave 60. Spending those
		// leaves 40 on the club.
		for (int i = 0; i < 40; i++) host.Execute("call UIPageTeamPageFootballer DecreaseSpendingPoints");
		Assert.Contains("SpendingPanel/pointsCount \"60\"", Support.Screen(Card));
		host.Execute("call UIPageTeamPageFootballer SpendTrainingPoints");
		host.Wait(0.3f);
		Assert.Equal(40, Club.GetInt("points"));
		Assert.Equal(60, Player("Stefan Lind").GetInt("abilityprogress"));
	}

	[Fact]
	public void LearningStaysClosedBelowAHundredPoints()
	{
		// 99 is one below the 100 points that learning needs, so nothing opens and nothing is
		// spent.
		GameHost host = Open("Stefan Lind", c => c.PutInt("points", 99));
		host.Execute("call UIPageTeamPageFootballer OpenPositionLearning");
		host.Execute("call UIPageTeamPageFootballer OpenAbilityLearning");
		Assert.False(Shown(Card + "/LearningPositions") || Shown(Card + "/LearningAbilities"));
		Assert.False(GameHost.Find(Card + "/ProgressLearningAbility").GetComponent<UIButton>().enabled);
		Assert.Equal(99, Club.GetInt("points"));
	}

	[Fact]
	public void FormMoraleAndHealthAreRestoredFromPacks()
	{
		GameHost host = Open("Tomas Volkov");
		host.Execute("call UIPageTeamPageFootballer OnClickPhysics");
		// Increase raises the dialog from one pack to two.
		host.Execute("call UIHealAlert Increase");
		Assert.Contains("HealAlertWindow/PacksCountLabel \"2\"", Support.Screen(Card));
		host.Execute("call UIHealAlert OkButtonPress");
		host.Wait(0.3f);
		// From form 45, two packs reach 95, which the bar shows as 0.95. The top bar's form packs
		// drop from 10 to 8.
		Assert.Equal(95f, Player("Tomas Volkov").GetFloat("form"));
		Assert.Contains("PageFootballer/ProgressForm [value 0.95]", Support.Screen(Card));
		Assert.Contains("LabelFormPacks \"8\"", Support.Screen("/UIRoot/WndIngame/TopBar"));

		foreach ((string name, string click, string pack) in new[] { ("Tomas Novak", "OnClickMorale", "moralepack"), ("Andre Popescu", "OnClickHealth", "treatmentpack") })
		{
			host.Execute("call UIPageTeam GoToLineUp");
			Click(host, Grid, name);
			host.Execute("call UIPageTeamPageFootballer " + click);
			host.Execute("call UIHealAlert OkButtonPress");
			host.Wait(0.3f);
			// The dialog's default of one pack is spent, leaving 4.
			Assert.Equal(4, Club.GetInt(pack));
		}
		Assert.Equal(70, Player("Tomas Novak").GetInt("morale"));
		// Healing moves the injury end to less than 4.1 days from now.
		Assert.True(Player("Andre Popescu").GetLong("injureends") < Server.Ms(Server.Instance.Now.AddDays(4.1)));
	}

	[Fact]
	public void WithoutEnoughPacksTheShopOpensAndTheDialogComesBack()
	{
		GameHost host = Open("Tomas Volkov", c => c.PutInt("restpack", 1));
		host.Execute("call UIPageTeamPageFootballer OnClickPhysics");
		host.Execute("call UIHealAlert Increase");
		// One pack against the two asked for opens the shop and leaves form at 45. Going back
		// reopens the dialog.
		host.Execute("call UIHealAlert OkButtonPress");
		Assert.True(Shown("/UIRoot/WndIngame/PageShop"));
		Assert.Equal(45f, Player("Tomas Volkov").GetFloat("form"));
		host.Execute("call UIShop OnBackToFootballerClick");
		Assert.True(Shown(Card + "/HealAlertWindow"));

		// With no packs at all, the shop opens without the dialog.
		host = Open("Tomas Volkov", c => c.PutInt("restpack", 0));
		host.Execute("call UIPageTeamPageFootballer OnClickPhysics");
		Assert.True(Shown("/UIRoot/WndIngame/PageShop"));
		Assert.False(Shown(Card + "/HealAlertWindow"));
	}
}

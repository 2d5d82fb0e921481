// J16 training (rows, training by intensity, rest boost, form-recovery timer) and J17 clinic.
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class TrainingTests
{
	const string Training = Team.Page + "PageTraining", Clinic = Team.Page + "PageClinic";

	static UIFootballerTraining Row(int number) =>
		GameHost.Find(Training + "/footballersGrid").GetComponentsInChildren<UIFootballerTraining>().First(r => r.data.Number == number);

	static GameHost Open(string page, Action<Sfs2X.Entities.Data.SFSObject> newClub = null, TimeSpan? serverTimeOfDay = null)
	{
		GameHost host = Team.InGame(newClub, serverTimeOfDay);
		host.Execute("call UIPageTeam GoTo" + page);
		return host;
	}

	[Fact]
	public void TrainingListsTheSquadUnderHeadersAndTheTrainedRowsShowTheServersAnswer()
	{
		GameHost host = Open("Training");
		string screen = Support.Screen(Training);
		// The headers must appear in this order: main cast, substitutes, reserve.
		int main = screen.IndexOf("\"Main cast\""), sub = screen.IndexOf("\"Substitute\""), reserve = screen.IndexOf("\"Reserve\"");
		Assert.True(main >= 0 && main < sub && sub < reserve);
		Assert.Equal(16, GameHost.Find(Training + "/footballersGrid").GetComponentsInChildren<UIFootballerTraining>().Length);

		Team.Click(host, Row(10).gameObject);
		Team.Click(host, Row(13).gameObject);
		// Number 10 trains defence. Number 13 keeps the default skill and gains attack.
		host.Execute("set \"" + GameHost.PathOf(Row(10).gameObject) + "/TrainingSkillPopup\" Defence");
		float attack = Team.Footballer(13).GetFloat("atack");
		host.Execute("click " + Training + "/ButtonTwoSide");
		Assert.Equal("Training: Two Side", GameHost.Find(Training + "/Training3D/playerAnimation").GetComponent<Animator>().lastTrigger);
		Assert.False(GameHost.Find(Training + "/ButtonTwoSide").GetComponent<UIButton>().isEnabled);
		host.Wait(0.5f);

		// Number 10's attack stays at exactly 62, so only the chosen skill moves.
		Assert.True(Team.Footballer(10).GetFloat("defence") > 15 && Team.Footballer(10).GetFloat("atack") == 62);
		Assert.True(Team.Footballer(13).GetFloat("atack") > attack);
		// Number 1 was not selected and keeps full form.
		Assert.Equal(100f, Team.Footballer(1).GetFloat("form"));
		foreach (int n in new[] { 10, 13 })
		{
			// The bar shows form cut to a whole number over 100, e.g. 87.6 gives 0.87.
			Assert.Equal((int)Team.Footballer(n).GetFloat("form") / 100f, Row(n).ProgressBarForm.value, 3);
			Assert.DoesNotContain("LastTrainingProgress \"+0.00\"", Support.Screen(GameHost.PathOf(Row(n).gameObject)));
		}
		// Once the animation ends, the button comes back and the 3D view closes.
		host.Wait(2);
		Assert.True(GameHost.Find(Training + "/ButtonTwoSide").GetComponent<UIButton>().isEnabled);
		Assert.False(GameHost.Find(Training + "/Training3D").activeSelf);
	}

	[Fact]
	public void RestBoostRestoresConditionAndWithFewerThanFivePacksSendsToTheShop()
	{
		// With exactly five packs the boost takes all five. With none left, the next boost sends
		// the player to the shop.
		GameHost host = Open("Training", c => c.PutInt("restpack", 5));
		Team.Click(host, Row(13).gameObject);
		host.Execute("call UIPageTraining OnBoostRestClick");
		Assert.Contains("RestBoostAlert/alertLabel \"Rest boost info\"", Support.Screen(Training));
		host.Execute("call UIRestBoostAlert OkButtonPress");
		host.Wait(0.5f);
		Assert.Equal(100f, Team.Footballer(13).GetFloat("form"));
		Assert.Equal(0, Team.Club().GetInt("restpack"));
		Assert.Equal(1f, Row(13).ProgressBarForm.value);

		host.Execute("call UIPageTraining OnBoostRestClick");
		string screen = Support.Screen(Training);
		Assert.Contains("RestBoostAlert/alertLabel \"Rest boost no packs\"", screen);
		Assert.Contains("RestBoostAlert/okLabel \"TO BANK\"", screen);
		host.Execute("call UIRestBoostAlert OkButtonPress");
		Assert.True(GameHost.Find("/UIRoot/WndIngame/PageShop").activeSelf);
		Assert.False(GameHost.Find(Training).activeInHierarchy);
	}

	[Fact]
	public void FormRecoveryTimerCountsDownToTheNextNoonOrMidnightByServerTime()
	{
		GameHost host = Open("Training", serverTimeOfDay: new TimeSpan(10, 30, 0));
		// At 10:30 the next noon is 1 h 30 min away, shown as 01 : 29 while the seconds run. With
		// 10.5 of the 12 hours gone, the bar is at about 0.875.
		Assert.StartsWith("01 : 29 : ", GameHost.Find(Training + "/FormRecoveryTimer").GetComponent<UILabel>().text);
		Assert.InRange(GameHost.Find(Training + "/FormRecoveryProgressBar").GetComponent<UIProgressBar>().value, 0.87f, 0.88f);

		// At 14:30 the next midnight is 9 h 30 min away.
		GameServer.Server.Instance.TimeOffset = DateTime.UtcNow.Date.AddHours(14.5) - DateTime.UtcNow;
		host.Execute("click " + Training + "/ButtonWarmUp");   // any answer carries the server's time
		host.Wait(0.5f);
		Assert.StartsWith("09 : 29 : ", GameHost.Find(Training + "/FormRecoveryTimer").GetComponent<UILabel>().text);
	}

	[Fact]
	public void ClinicListsTheIllInTheirTabsWithTheDoctorHealsFromPacksAndSendsToTheShopWithoutPacks()
	{
		// With no morale packs, clicking a morale patient opens the shop.
		GameHost host = Open("Clinic", c => c.PutInt("moralepack", 0));
		string screen = Support.Screen(Clinic);
		Assert.Contains("DoctorName \"Rui Faria\"", screen);
		Assert.Contains("DoctorLevel \"2\"", screen);
		Assert.Contains("FormPackCount \"10\"", screen);
		Assert.Contains("ClinicPrefab(Clone)/diseaseLabel \"Low Health 2\"", screen);
		string[] shown() => GameHost.Find(Clinic + "/Grid").GetComponentsInChildren<UIFootballerClinic>().Select(r => r.Data.NameFull).ToArray();
		Assert.Equal(new[] { "Andre Popescu" }, shown());
		host.Execute("call UIPageClinic ShowIllMorale");
		Assert.Equal(new[] { "Tomas Novak", "Anton Silva" }, shown());
		host.Execute("call UIPageClinic ShowIllForm");
		Assert.Equal(new[] { "Tomas Volkov", "Erik Belov" }, shown());

		UIFootballerClinic row = GameHost.Find(Clinic + "/Grid").GetComponentsInChildren<UIFootballerClinic>().First(r => r.Data.Number == 13);
		Team.Click(host, row.gameObject);
		Team.Click(host, GameHost.Find(Clinic + "/Grid").GetComponentsInChildren<UIFootballerClinic>().First(r => r.Data.Number == 6).gameObject);   // ignored while the dialog is open
		host.Execute("call UIHealAlert Increase");
		Assert.Contains("PacksCountLabel \"2\"", Support.Screen(Clinic + "/HealAlert"));
		host.Execute("call UIHealAlert OkButtonPress");
		host.Wait(0.5f);
		// Two packs lift number 13 to form 85, and it leaves the form tab. Form packs drop from 10
		// to 8.
		Assert.Equal(85f, Team.Footballer(13).GetFloat("form"));
		Assert.Equal(new[] { "Tomas Volkov" }, shown());
		Assert.Contains("FormPackCount \"8\"", Support.Screen(Clinic));

		host.Execute("call UIPageClinic ShowIllMorale");
		Team.Click(host, GameHost.Find(Clinic + "/Grid").GetComponentsInChildren<UIFootballerClinic>().First().gameObject);
		Assert.False(GameHost.Find(Clinic + "/HealAlert").activeSelf);
		Assert.True(GameHost.Find("/UIRoot/WndIngame/PageShop").activeSelf);
	}
}

// The scene the host builds in Unity's place: the FootballManager object, its windows and the screens that the
// code reaches by static instance or tab index. The engine stand-in completes every other reference.
using System;
using UnityEngine;

public static class Scene
{
	static GameObject Add(GameObject parent, string name, bool active, params Type[] components)
	{
		GameObject go = new GameObject(name);
		go.SetActive(active);
		if (parent != null) go.transform.parent = parent.transform;
		foreach (Type t in components)
			typeof(GameObject).GetMethod("AddComponent").MakeGenericMethod(t).Invoke(go, null);
		return go;
	}

	static UITabManager Tabs(GameObject owner, int current, params GameObject[] pages)
	{
		UITabManager tabs = owner.GetComponent<UITabManager>() ?? owner.AddComponent<UITabManager>();
		tabs.Pages = pages;
		tabs.Tabs = new UIEventListener[pages.Length];
		for (int i = 0; i < pages.Length; i++)
		{
			tabs.Tabs[i] = Add(owner, "Tab" + i, true, typeof(UIButton)).AddComponent<UIEventListener>();
			pages[i].transform.parent = owner.transform;
		}
		tabs.Current = current;
		return tabs;
	}

	static readonly string[] Sounds = { "Mail", "MailDelete", "MatchStart", "MatchLoop", "MatchEnd", "MatchGoal", "MatchDanger",
		"MatchRed", "MatchYellow", "MatchInjure", "Sell", "Sponsor", "SpecialistUp", "Forents", "Training" };

	/// <summary>Builds the scene's root objects, completes them and activates them, as loading scene 0 does.</summary>
	public static void Build()
	{
		GameObject wof = Add(null, "WOF1", false, typeof(Animator), typeof(SmoothEffectsSwitch));
		Add(wof, "Logo", true);
		Add(wof, "Players", true, typeof(Animator));

		GameObject music = Add(null, "MusicController", false, typeof(MusicController));
		MusicController mc = music.GetComponent<MusicController>();
		mc.sounds = new MusicController.GameSound[Sounds.Length];
		for (int i = 0; i < Sounds.Length; i++)
			mc.sounds[i] = new MusicController.GameSound { name = Sounds[i], clip = Resources.Load<AudioClip>("Sounds/" + Sounds[i]) };

		GameObject ui = Add(null, "UIRoot", false);
		// The scene's atlas, which every unwired atlas reference under the root points at: its level sprites in star order
		// (UIFootballer.SpriteLevel takes the Stars-th one).
		UIAtlas atlas = ui.AddComponent<UIAtlas>();
		for (int i = 1; i <= 10; i++) atlas.spriteNames.Add("Stars" + i);
		GameObject login = Add(ui, "WndLogin", true, typeof(UILogin));
		GameObject register = Add(ui, "WndRegister", false, typeof(UIWndRegistration));
		GameObject constructor = Add(ui, "WndConstructor", false, typeof(UIWndConstructor));

		GameObject ingame = Add(ui, "WndIngame", false, typeof(UIGame));
		Add(ingame, "TopBar", true, typeof(UITopBar));
		GameObject office = Add(null, "PageOffice", false, typeof(UIPageOffice));
		office.GetComponent<UIPageOffice>().TabManager = Tabs(office, 0,
			Add(null, "PageOfficeMain", true), Add(null, "PageSponsors", false, typeof(UIPageSponsors)),
			Add(null, "PagePersonal", false, typeof(UIPersonalPage)), Add(null, "PageClub", false, typeof(UIPageOfficePageClub)),
			Add(null, "PageTrophies", false), Add(null, "PageFinance", false, typeof(UIPageFinance)));
		GameObject team = Add(null, "PageTeam", false, typeof(UIPageTeam));
		team.GetComponent<UIPageTeam>().TabManager = Tabs(team, 0,
			Add(null, "PageTeamMain", true), Add(null, "PageLineup", false, typeof(UIPageTeamPageLineup)),
			Add(null, "PageTactics", false, typeof(UIPageTeamPageTactics)), Add(null, "PageTraining", false, typeof(UIPageTraining)),
			Add(null, "PageClinic", false, typeof(UIPageClinic)), Add(null, "PageFootballer", false, typeof(UIPageTeamPageFootballer)));
		GameObject tournament = Add(null, "PageTournament", false, typeof(UIPageTournament));
		// Tournament tabs: 0 live match, 1 league, 2 calendar ([3,2]), 3 line-ups, 6 in-match tactics (it sets Current = 6 and
		// is the live page's subs window); 4 and 5 hold no screen in src. Calendar weekday labels, day cell and line-up markers
		// are scene data; the bench row prefab is kept in a hidden holder.
		GameObject cup = Add(null, "PageCup", false, typeof(UIPageTournamentPageCup)), calendar = Add(null, "PageCalendar", false, typeof(UICalendar), typeof(UIPageTournamentPageCalendar));
		GameObject lineups = Add(null, "PageFormation", false, typeof(UIPageTournamentPageCupPageFormation));
		GameObject matchTactics = Add(null, "PageMatchTactics", false, typeof(UIPageTournamentPageMatchTactics));
		Tabs(tournament, 0, cup, Add(null, "PageLeague", false, typeof(UILeague)), calendar, lineups, Add(null, "Page4", false), Add(null, "Page5", false), matchTactics);
		typeof(UIPageTournamentPageCup).GetField("MatchSubsWindow", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(cup.GetComponent<UIPageTournamentPageCup>(), matchTactics);
		Add(cup, "Venue", true, typeof(UIVenue));
		matchTactics.GetComponent<UIPageTournamentPageMatchTactics>().PrefabFootballer = Add(Add(matchTactics, "Prefabs", false), "PrefabFootballer", true, typeof(UIFootballer), typeof(UIEventTrigger));
		UICalendar cal = calendar.GetComponent<UICalendar>();
		cal.LabelsWeekDays = new UILabel[7];
		cal.dayPrefab = Add(calendar, "DayPrefab", true, typeof(UICalendarDay), typeof(UIEventTrigger), typeof(UIWidget));
		cal.dayPrefab.GetComponent<UICalendarDay>().markerSpriteName = "CalendarCircleCheckmark";
		GameObject transfers = Add(null, "PageTransfers", false, typeof(UIPageTransfers));
		transfers.GetComponent<UIPageTransfers>().tabManager = Tabs(transfers, 0, Add(null, "PageTransfersAll", true),
			Add(null, "PageTransfersZero", false), Add(null, "PageScouts", false), Add(null, "PageNegotiations", false), Add(null, "PageNegotiationsPre", false));
		UITabManager main = Tabs(ingame, 0, Add(null, "PageMain", true, typeof(UIMainWindow)), office, team, tournament, transfers,
			Add(null, "PageBuild", false, typeof(UIPageBuild)), Add(null, "PageMatch", false), Add(null, "PageShop", false, typeof(UIShop)));
		ingame.GetComponent<UIGame>().tabManager = main;

		GameObject common = Add(ui, "CommonWindows", true);
		Add(common, "SponsorPopup", true, typeof(UISponsorPopup));
		Add(common, "CurrentMatchAlert", true, typeof(UICurrentMatchAlert), typeof(UIWidget), typeof(TweenPosition));   // slides in and out
		Add(common, "Mail", false, typeof(UIPageMail));
		GameObject alert = Add(common, "WndAlert", false, typeof(UIAlert));
		Add(alert, "TradeWin", true, typeof(TradeWinAlert));
		Add(alert, "BuildingDone", true, typeof(BuildingDoneAlert));

		GameObject fmObject = Add(null, "FootballManager", false, typeof(FootballManager));
		FootballManager fm = fmObject.GetComponent<FootballManager>();
		fm.WndLogin = login;
		fm.WndRegister = register.GetComponent<UIWndRegistration>();
		fm.WndConstructor = constructor.GetComponent<UIWndConstructor>();
		fm.WndIngame = ingame;
		fm.WndAlert = alert;
		fm.LabelMailBadge = Add(ingame, "LabelMailBadge", true, typeof(UILabel)).GetComponent<UILabel>();
		fm.LabelMailBadge.text = "0";
		fm.WndDlgWait = Add(common, "WndDlgWait", false, typeof(UIWindow)).GetComponent<UIWindow>();
		fm.purchasePopup = Add(common, "PurchasePopup", false, typeof(UIPopupPurchase)).GetComponent<UIPopupPurchase>();
		typeof(FootballManager).GetField("CommonWindowsRoot", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(fm, common);
		if (Environment.GetEnvironmentVariable("PARTNER_SIGNIN") == "1")
			fm.jalraRia = new JalraRia.NativeSDK();

		foreach (GameObject root in new[] { wof, music, ui, fmObject })
			EngineLoop.Complete(root);
		foreach (UIPositionsPlacerCup placer in new[] { lineups.GetComponent<UIPageTournamentPageCupPageFormation>().PlacerOwn, lineups.GetComponent<UIPageTournamentPageCupPageFormation>().PlacerEnemy })
		{
			UIFootballerFieldPos marker = placer.Prefab.GetComponent<UIFootballerFieldPos>();
			marker.SpriteCard.spriteName = "Card";
			marker.SpriteInjure.spriteName = "Injure";
			marker.SpriteCard.gameObject.SetActive(false);
			marker.SpriteInjure.gameObject.SetActive(false);
		}
		foreach (GameObject root in new[] { wof, music, ui, fmObject })
			root.SetActive(true);
	}
}

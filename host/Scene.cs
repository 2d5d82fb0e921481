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
			Add(null, "PageClinic", false, typeof(UIPageClinic)), Add(null, "PageFootballer", false, typeof(UIPageTeamPageFootballer), typeof(UIFootballer)));   // the card carries a UIFootballer: the mail finds it on tab [2,5]
		GameObject tournament = Add(null, "PageTournament", false, typeof(UIPageTournament));
		Tabs(tournament, 0, Add(null, "PageCup", true, typeof(UIPageTournamentPageCup)), Add(null, "PageLeague", false, typeof(UILeague)),
			Add(null, "PageCalendar", false, typeof(UICalendar)), Add(null, "PageFormation", false, typeof(UIPageTournamentPageCupPageFormation)),
			Add(null, "PageMatchTactics", false, typeof(UIPageTournamentPageMatchTactics)));
		GameObject transfers = Add(null, "PageTransfers", false, typeof(UIPageTransfers));
		UIPageTransfers market = transfers.GetComponent<UIPageTransfers>();
		GameObject marketAll = Add(null, "PageTransfersAll", true);
		market.tabManager = Tabs(transfers, 0, marketAll,
			Add(null, "PageTransfersZero", false), Add(null, "PageScouts", false), Add(null, "PageNegotiations", false), Add(null, "PageNegotiationsPre", false));
		// The negotiation and lot lists sit in panels: the code resizes and re-anchors their parents.
		market.negotiationGrid = Add(Add(marketAll, "NegotiationsPanel", true, typeof(UIPanel)), "negotiationGrid", true, typeof(UIGrid)).GetComponent<UIGrid>();
		market.transferGrid = Add(Add(marketAll, "AllPanel", true, typeof(UIPanel)), "transferGrid", true, typeof(UIGrid)).GetComponent<UIGrid>();
		GameObject sorts = Add(marketAll, "SortButtons", true);
		foreach (string column in new[] { "Name", "Roles", "Age", "Spec", "Level", "Value", "Deadline" })
			Add(sorts, column, true, typeof(UIButton));   // sortClick tells the column by the clicked button's name
		GameObject filters = Add(marketAll, "FilterButtons", true);
		foreach (string position in new[] { "AM", "ST", "RW", "LW", "LM", "CM", "RM", "RWB", "DM", "LWB", "LB", "CD", "RB", "GK" })
			typeof(UIPageTransfers).GetField(position).SetValue(market, Add(filters, position, true, typeof(UIButton)).GetComponent<UIButton>());
		UITabManager main = Tabs(ingame, 0, Add(null, "PageMain", true, typeof(UIMainWindow)), office, team, tournament, transfers,
			Add(null, "PageBuild", false, typeof(UIPageBuild)), Add(null, "PageMatch", false), Add(null, "PageShop", false, typeof(UIShop)));
		ingame.GetComponent<UIGame>().tabManager = main;

		GameObject common = Add(ui, "CommonWindows", true);
		Add(common, "SponsorPopup", true, typeof(UISponsorPopup));
		Add(common, "CurrentMatchAlert", true, typeof(UICurrentMatchAlert));
		GameObject mail = Add(common, "Mail", false, typeof(UIPageMail));
		GameObject alert = Add(common, "WndAlert", false, typeof(UIAlert));
		GameObject tradeWin = Add(alert, "TradeWin", true, typeof(TradeWinAlert));
		tradeWin.GetComponent<TradeWinAlert>().role = new UISprite[2];   // role slots: Set fills one per known position
		tradeWin.GetComponent<TradeWinAlert>().roleLabel = new UILabel[2];
		typeof(UIAlert).GetField("TradeWin", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(alert.GetComponent<UIAlert>(), tradeWin);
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
		// The mail button beside the badge opens the mail window (scene wiring).
		Add(ingame, "ButtonMail", true, typeof(UIButton)).GetComponent<UIButton>().onClick.Add(new EventDelegate(() => mail.SetActive(true)));
		fm.WndDlgWait = Add(common, "WndDlgWait", false, typeof(UIWindow)).GetComponent<UIWindow>();
		fm.purchasePopup = Add(common, "PurchasePopup", false, typeof(UIPopupPurchase)).GetComponent<UIPopupPurchase>();
		// The confirmation panel is the popup itself (a serializable part the scene fills): Set/SetNoForints/SetNoMoney show it.
		GameObject panel = fm.purchasePopup.gameObject;
		fm.purchasePopup.purchaseUI = new PurchaseUI { go = panel, actionDescr = Add(panel, "actionDescr", true, typeof(UILabel)).GetComponent<UILabel>(),
			objectDescr = Add(panel, "objectDescr", true, typeof(UILabel)).GetComponent<UILabel>() };
		typeof(FootballManager).GetField("CommonWindowsRoot", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(fm, common);
		if (Environment.GetEnvironmentVariable("PARTNER_SIGNIN") == "1")
			fm.jalraRia = new JalraRia.NativeSDK();

		foreach (GameObject root in new[] { wof, music, ui, fmObject })
			EngineLoop.Complete(root);
		foreach (GameObject root in new[] { wof, music, ui, fmObject })
			root.SetActive(true);
	}
}

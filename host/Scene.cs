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
		Tabs(tournament, 0, Add(null, "PageCup", true, typeof(UIPageTournamentPageCup)), Add(null, "PageLeague", false, typeof(UILeague)),
			Add(null, "PageCalendar", false, typeof(UICalendar)), Add(null, "PageFormation", false, typeof(UIPageTournamentPageCupPageFormation)),
			Add(null, "PageMatchTactics", false, typeof(UIPageTournamentPageMatchTactics)));
		GameObject transfers = Add(null, "PageTransfers", false, typeof(UIPageTransfers));
		transfers.GetComponent<UIPageTransfers>().tabManager = Tabs(transfers, 0, Add(null, "PageTransfersAll", true),
			Add(null, "PageTransfersZero", false), Add(null, "PageScouts", false), Add(null, "PageNegotiations", false), Add(null, "PageNegotiationsPre", false));
		UITabManager main = Tabs(ingame, 0, Add(null, "PageMain", true, typeof(UIMainWindow)), office, team, tournament, transfers,
			Add(null, "PageBuild", false, typeof(UIPageBuild)), Add(null, "PageMatch", false), Add(null, "PageShop", false, typeof(UIShop)));
		ingame.GetComponent<UIGame>().tabManager = main;

		GameObject common = Add(ui, "CommonWindows", true);
		Add(common, "SponsorPopup", true, typeof(UISponsorPopup));
		Add(common, "CurrentMatchAlert", true, typeof(UICurrentMatchAlert));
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

		TeamPages(team.GetComponent<UIPageTeam>().TabManager);
		foreach (GameObject root in new[] { wof, music, ui, fmObject })
			EngineLoop.Complete(root);
		foreach (GameObject root in new[] { wof, music, ui, fmObject })
			root.SetActive(true);
	}

	/// <summary>Sets a serialized field (private or internal in the game) of a scene component.</summary>
	static void SetField(object target, string field, object value)
	{
		target.GetType().GetField(field, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(target, value);
	}

	/// <summary>
	/// The team tab's tactics, training and clinic pages. UIPageTeamPageTactics opens [6,0]/[6,1] of its TabManagerParent,
	/// the team tabs: page 6 (also page 2) holds the formation page (0) and the team orders page (1; no screen in src), which
	/// carries the set-piece takers and the auto-substitutes picker. Row prefabs (under a hidden holder) have their own
	/// children; alert windows start hidden.
	/// </summary>
	static void TeamPages(UITabManager team)
	{
		GameObject[] pages = team.Pages, prefabs = { Add(team.gameObject, "Prefabs", false) };
		GameObject formation = pages[2], orders = Add(null, "PageTeamOrders", false, typeof(UIAutosubsController));
		GameObject tactics = Add(team.gameObject, "PageTeamTactics", false);
		Tabs(tactics, 0, formation, orders);
		team.Pages = new[] { pages[0], pages[1], tactics, pages[3], pages[4], pages[5], tactics };
		team.Tabs = new[] { team.Tabs[0], team.Tabs[1], team.Tabs[2], team.Tabs[3], team.Tabs[4], team.Tabs[5],
			Add(team.gameObject, "Tab6", true, typeof(UIButton)).AddComponent<UIEventListener>() };

		UIPageTeamPageTactics page = formation.GetComponent<UIPageTeamPageTactics>();
		page.TabManagerParent = team;
		page.PrefabFootballer = Add(prefabs[0], "PrefabFootballer", true, typeof(UIFootballer), typeof(UIEventTrigger));
		page.PopupListFormation = Add(formation, "PopupListFormation", true, typeof(UIPopupListCustom)).GetComponent<UIPopupListCustom>();
		page.PopupListFormation.OnChange.Add(new EventDelegate(page.OnFormationChanged));
		foreach (TacticPosition p in Enum.GetValues(typeof(TacticPosition)))
			SetField(Add(orders, "Button" + p, true, typeof(UIButton), typeof(TacticPositionButton)).GetComponent<TacticPositionButton>(), "Position", p);
		GameObject list = Add(orders, "FootballersList", false, typeof(FootballersForAutosubsList));
		list.GetComponent<FootballersForAutosubsList>().Prefab = Add(prefabs[0], "AutosubPrefab", true, typeof(FootballerForAutosubInGrid), typeof(UIFootballer)).transform;
		SetField(orders.GetComponent<UIAutosubsController>(), "FootballersListController", list.GetComponent<FootballersForAutosubsList>());

		UIPageTraining training = pages[3].GetComponent<UIPageTraining>();
		SetField(training, "RestBoostAlertWindow", Add(pages[3], "RestBoostAlert", false, typeof(UIRestBoostAlert)).GetComponent<UIRestBoostAlert>());
		Training3DAnimationController players = Add(pages[3], "Training3D", false, typeof(Training3DAnimationController)).GetComponent<Training3DAnimationController>();
		foreach (TrainingIntensity i in Enum.GetValues(typeof(TrainingIntensity)))
		{
			GameObject button = Add(pages[3], "Button" + i, true, typeof(UIButton), typeof(TrainingIntensityButton));
			Add(button, "ProgressBar", true, typeof(UIProgressBar));
			SetField(button.GetComponent<TrainingIntensityButton>(), "Intensity", i);
			button.GetComponent<TrainingIntensityButton>().animationController = players;
			button.GetComponent<UIButton>().onClick.Add(new EventDelegate(training, "Set" + i));
		}
		GameObject row = Add(prefabs[0], "TrainingPrefab", true, typeof(UIFootballerTraining));
		SetField(row.GetComponent<UIFootballerTraining>(), "SelectChecker", Add(row, "SelectChecker", false));
		UIPopupList skills = Add(row, "TrainingSkillPopup", true, typeof(UIPopupList)).GetComponent<UIPopupList>();
		skills.items.AddRange(new[] { "Attack", "Defence", "Phys/Ment" });
		SetField(row.GetComponent<UIFootballerTraining>(), "TrainingSkillPopup", skills);
		training.footballerPref = row.GetComponent<UIFootballerTraining>();

		UIPageClinic clinic = pages[4].GetComponent<UIPageClinic>();
		clinic.Prefab = Add(prefabs[0], "ClinicPrefab", true, typeof(UIFootballerClinic));
		clinic.footballerPref = clinic.Prefab.GetComponent<UIFootballerClinic>();
		SetField(clinic, "HealAlertWindow", Add(pages[4], "HealAlert", false, typeof(UIHealAlert)).GetComponent<UIHealAlert>());
	}
}

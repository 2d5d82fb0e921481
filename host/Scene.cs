// The scene the host builds in Unity's place: the FootballManager object, its windows and the screens that the
// code reaches by static instance or tab index. The engine stand-in completes every other reference.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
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
		MainWindowParts(main);
		SquadParts(team.GetComponent<UIPageTeam>().TabManager);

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
		GameObject teamInfo = Add(common, "TeamInfoWindow", false, typeof(UITeamInfoWindow));
		// The team info window; its close button's targets are wired to what its own fallbacks pick (window, parent).
		ButtonWindowClose close = Add(teamInfo, "ButtonClose", true, typeof(ButtonWindowClose)).GetComponent<ButtonWindowClose>();
		Wire(close, "CurrentWindow", teamInfo);
		Wire(close, "PreviousWindow", common);
		typeof(FootballManager).GetField("TeamInfoWindow", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(fm, teamInfo.GetComponent<UITeamInfoWindow>());
		fm.purchasePopup = Add(common, "PurchasePopup", false, typeof(UIPopupPurchase)).GetComponent<UIPopupPurchase>();
		typeof(FootballManager).GetField("CommonWindowsRoot", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(fm, common);
		if (Environment.GetEnvironmentVariable("PARTNER_SIGNIN") == "1")
			fm.jalraRia = new JalraRia.NativeSDK();

		foreach (GameObject root in new[] { wof, music, ui, fmObject })
			EngineLoop.Complete(root);
		foreach (GameObject root in new[] { wof, music, ui, fmObject })
			root.SetActive(true);
	}

	/// <summary>The club overview (office page 3): its links go through the main tab bar; five form dots. The league's rules popup is closed.</summary>
	static void MainWindowParts(UITabManager main)
	{
		UIPageOfficePageClub club = main.Pages[1].GetComponent<UITabManager>().Pages[3].GetComponent<UIPageOfficePageClub>();
		club.TabManagerMain = main;
		club.form = new UISprite[5];
		GameObject league = Array.Find(main.Pages[3].GetComponent<UITabManager>().Pages, p => p.GetComponent<UILeague>() != null);
		Wire(league.GetComponent<UILeague>(), "RulesPopupWindow", Add(league, "RulesPopupWindow", false));
	}

	/// <summary>
	/// The line-up's row prefab (a footballer card that opens the footballer page on click, kept in a hidden holder), and
	/// the footballer page (team page 5): its own card view, the update listener that repaints it, and its learning panels.
	/// </summary>
	static void SquadParts(UITabManager team)
	{
		GameObject lineup = team.Pages[1];
		lineup.GetComponent<UIPageTeamPageLineup>().Prefab = Add(Add(lineup, "Prefabs", false), "FootballerRow", true, typeof(UIFootballer), typeof(UIFootballerLineUp));
		GameObject page = team.Pages[5];
		UIPageTeamPageFootballer card = page.GetComponent<UIPageTeamPageFootballer>();
		page.AddComponent<UIFootballer>();
		page.AddComponent<UIFootballerUpdateEventListener>().OnUpdate = new EventDelegate(card.Repaint);
		// Its dialogs and the edit panel (with the name inputs and the country list) are closed until opened.
		Wire(card, "AlertWindow", Add(page, "AlertWindow", false, typeof(SimpleAlertWindow)).GetComponent<SimpleAlertWindow>());
		Wire(card, "HealAlertWindow", Add(page, "HealAlertWindow", false, typeof(UIHealAlert)).GetComponent<UIHealAlert>());
		card.GameObjectEdit = Add(page, "GameObjectEdit", false);
		card.InputName = Add(card.GameObjectEdit, "InputName", true, typeof(UIInput)).GetComponent<UIInput>();
		card.InputSurname = Add(card.GameObjectEdit, "InputSurname", true, typeof(UIInput)).GetComponent<UIInput>();
		card.PopupCountry = Add(card.GameObjectEdit, "PopupCountry", true, typeof(UIPopupListCustom)).GetComponent<UIPopupListCustom>();
		card.learningPositions = Parts<LearningField>(page, "LearningPositions", false);
		card.learningAbilities = Parts<LearningAbilityPanel>(page, "LearningAbilities", false);
		card.spendingPanel = Parts<TrainingPointSpending>(page, "SpendingPanel", true);
	}

	static void Wire(object target, string field, object value)
	{
		target.GetType().GetField(field, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance).SetValue(target, value);
	}

	/// <summary>A screen's [Serializable] part holder: its panel holds a child per field (a button per GameObject); arrays list the buttons.</summary>
	static T Parts<T>(GameObject page, string name, bool shown) where T : new()
	{
		T parts = new T();
		GameObject panel = Add(page, name, shown);
		List<GameObject> buttons = new List<GameObject>();
		foreach (FieldInfo f in typeof(T).GetFields())
			if (f.Name == "panel") f.SetValue(parts, panel);
			else if (f.FieldType == typeof(GameObject)) { buttons.Add(Add(panel, f.Name, true, typeof(UIButton))); f.SetValue(parts, buttons[buttons.Count - 1]); }
			else if (typeof(Component).IsAssignableFrom(f.FieldType))
				f.SetValue(parts, Add(panel, f.Name, true, f.FieldType).transform.GetComponents<Component>().First(f.FieldType.IsInstanceOfType));
		foreach (FieldInfo f in typeof(T).GetFields())
			if (f.FieldType == typeof(GameObject[])) f.SetValue(parts, buttons.ToArray());
		return parts;
	}
}

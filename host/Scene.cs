// The scene the host builds in Unity's place: the FootballManager object, its windows and the screens that the
// code reaches by static instance or tab index, plus the scene data jobs need (the registration steps, the
// constructor's pickers, the server chooser). The engine stand-in completes every other reference.
using System;
using System.Collections.Generic;
using System.IO;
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

	static UITabManager Tabs(GameObject owner, params GameObject[] pages)
	{
		UITabManager tabs = owner.GetComponent<UITabManager>() ?? owner.AddComponent<UITabManager>();
		tabs.Pages = pages;
		tabs.Tabs = new UIEventListener[pages.Length];
		for (int i = 0; i < pages.Length; i++)
		{
			tabs.Tabs[i] = Add(owner, "Tab" + i, true, typeof(UIButton)).AddComponent<UIEventListener>();
			pages[i].transform.parent = owner.transform;
		}
		return tabs;
	}

	/// <summary>An HSL colour picker as the constructor's prefab holds it: three sliders on gradient textures.</summary>
	static UIHSLColorSelector ColorSelector(GameObject parent, string name, MonoBehaviour target, string handler)
	{
		UIHSLColorSelector selector = Add(parent, name, true, typeof(UIHSLColorSelector)).GetComponent<UIHSLColorSelector>();
		selector.onChange.Add(new EventDelegate(target, handler));
		UIHSLSlider hsl = Add(selector.gameObject, "Sliders", true, typeof(UIHSLSlider)).GetComponent<UIHSLSlider>();
		UISlider[] sliders = new UISlider[3];
		for (int i = 0; i < 3; i++)
		{
			sliders[i] = Add(hsl.gameObject, ((UIHSLSlider.UIHSLSliderType)i).ToString(), true, typeof(UISlider)).GetComponent<UISlider>();
			sliders[i].onChange.Add(new EventDelegate(hsl, "valueChanged"));
		}
		selector.hueSlider = hsl.hueSlider = sliders[0];
		selector.saturationSlider = hsl.saturationSlider = sliders[1];
		selector.brightnessSlider = hsl.brightnessSlider = sliders[2];
		hsl.saturationBg = Add(hsl.gameObject, "SaturationBg", true, typeof(UITexture)).GetComponent<UITexture>();
		hsl.brightnessBg = Add(hsl.gameObject, "BrightnessBg", true, typeof(UITexture)).GetComponent<UITexture>();
		hsl.saturationBg.material = new Material();
		hsl.brightnessBg.material = new Material();
		return selector;
	}

	/// <summary>The constructor's choice buttons: Shape1, Shape2, ... each sending its number to the target.</summary>
	static void Choices(GameObject parent, GameObject target, UIConstructorPropertySelector.PropertyType type, int count)
	{
		for (int i = 1; i <= count; i++)
		{
			UIConstructorPropertySelector choice = Add(parent, type.ToString() + i, true, typeof(UIEventListener), typeof(UIConstructorPropertySelector))
				.GetComponent<UIConstructorPropertySelector>();
			choice.value = i;
			choice.target = target;
			choice.propertyType = type;
		}
	}

	static readonly string[] Sounds = { "Mail", "MailDelete", "MatchStart", "MatchLoop", "MatchEnd", "MatchGoal", "MatchDanger",
		"MatchRed", "MatchYellow", "MatchInjure", "Sell", "Sponsor", "SpecialistUp", "Forents", "Training" };

	static T Get<T>(GameObject parent, string name, params Type[] more) where T : Component
	{
		return Add(parent, name, true, more.Prepend(typeof(T)).ToArray()).GetComponent<T>();
	}

	/// <summary>
	/// The shop page: the top menu (the category menu, each entry opening its list), the list (scroll, page strip
	/// holding the first grid, page dots, the offer and health-pack filters), the storage popup, and the tile prefabs
	/// under an inactive holder, as prefab assets are outside the scene.
	/// </summary>
	static GameObject Shop(GameObject page)
	{
		UIShop shop = page.GetComponent<UIShop>();
		shop.itemList = Add(page, "itemList", false);
		shop.scroll = Add(shop.itemList, "scroll", true, typeof(UIScrollView));
		shop.itemListPages = Get<UIGrid>(shop.scroll, "itemListPages");
		shop.shopGrid = Get<UIGrid>(shop.itemListPages.gameObject, "shopGrid");
		shop.shopGrid.maxPerLine = 4;
		shop.pageIndicator = Add(shop.itemList, "pageIndicator", false, typeof(UIPageIndicator)).GetComponent<UIPageIndicator>();
		shop.pageIndicator.sprites = new[] { Get<UISprite>(shop.pageIndicator.gameObject, "dot") };
		shop.offersPopup = Get<UIPopupList>(shop.itemList, "offersPopup");
		shop.offersPopup.items.AddRange(new[] { "Offers", "New", "On sale", "Logos", "Shirts" });
		shop.offersPopup.onChange.Add(new EventDelegate(() => shop.RequestOffers(shop.offersPopup)));
		shop.heatlthPacksPopup = Get<UIPopupList>(shop.itemList, "heatlthPacksPopup");
		shop.heatlthPacksPopup.items.AddRange(new[] { "Kits", "Treatments", "Morale", "Rests" });
		shop.heatlthPacksPopup.onChange.Add(new EventDelegate(() => shop.RequestHealthPacks(shop.heatlthPacksPopup)));
		shop.topMenu = Add(page, "topMenu", false);
		MenuAccordeon menu = Get<MenuAccordeon>(shop.topMenu, "menu", typeof(UITable));
		menu.table = menu.GetComponent<UITable>();
		menu.marker = Get<AccordeonMarker>(menu.gameObject, "marker");
		// Each entry is named after the UIShop method (Open...) that opens its list.
		string[][] groups = { new[] { "1 ItemShop", "LogosMenu", "ShirtsMenu" }, new[] { "2 ItemBank", "Forents", "Moneys" },
			new[] { "3 ItemKits", "MedKits", "MoraleKits", "RestKits" } };
		menu.items = new GameObject[groups.Length];
		for (int i = 0; i < groups.Length; i++)
		{
			AccordeonItem item = Get<AccordeonItem>(menu.gameObject, groups[i][0], typeof(UIButton), typeof(UILabel));
			item.GetComponent<UILabel>().text = groups[i][0].Substring(2);
			item.GetComponent<UIButton>().onClick.Add(new EventDelegate(menu, "AccordeonItemClicked"));
			item.collapsible = Add(item.gameObject, "collapsible", true, typeof(UISprite));
			item.collapsible.GetComponent<UISprite>().height = 40 * (groups[i].Length - 1);
			foreach (string type in groups[i].Skip(1))
			{
				AccordeonSubitem sub = Get<AccordeonSubitem>(item.collapsible, type, typeof(UIButton), typeof(UILabel));
				sub.GetComponent<UILabel>().text = type;
				sub.GetComponent<UIButton>().onClick.Add(new EventDelegate(shop, "Open" + type));
				sub.GetComponent<UIButton>().onClick.Add(new EventDelegate(menu, "AccordeonSubItemClicked"));
				item.defaultCollapsibleItem = item.defaultCollapsibleItem ?? sub.transform;
			}
			menu.items[i] = item.gameObject;
		}
		shop.storagePopup = Add(page, "storagePopup", false);
		shop.storagePopupLabel = Get<UILocalize>(shop.storagePopup, "storagePopupLabel", typeof(UILabel));
		shop.selectedLogo = Get<UILogo>(shop.storagePopup, "selectedLogo");
		shop.selectedShirt = Get<UITShirt>(shop.storagePopup, "selectedShirt");
		GameObject prefabs = Add(page, "Prefabs", false);
		shop.itemPref = Get<UIShopPack>(prefabs, "ShopPack");
		shop.itemPref.logosAtlas = new UIAtlas[2];
		shop.itemPref.shirtsAtlas = new UIAtlas[2];
		shop.bankItemEmptyPref = Add(prefabs, "EmptyCell", true);
		shop.backItemPref = Cell(prefabs, "Back");
		shop.buyItemPref = Cell(prefabs, "Buy");
		shop.freeItemPref = Cell(prefabs, "Free");
		return page;
	}

	static GameObject Cell(GameObject parent, string text)
	{
		UILabel label = Get<UILabel>(parent, text + "Cell", typeof(UIButton));
		label.text = text;
		return label.gameObject;
	}

	/// <summary>
	/// The tutorials' steps are scene data, given by a run in a file (--tutorial / GAME_TUTORIAL), one step a line:
	/// "Type|text|Action Action ..." (Type: Main, Personal, Finance or Infrastructure; each action names one of the
	/// tutorial's own methods, e.g. GoToOffice or FinishTutorial). A tour opens at its second step (step 1), as the
	/// code starts it, so each tour a run opens needs two steps at least. Without the file the scene has no tutorial.
	/// </summary>
	static bool Tutorial(GameObject ingame)
	{
		string file = Environment.GetEnvironmentVariable("GAME_TUTORIAL");
		if (string.IsNullOrEmpty(file)) return false;
		GameObject root = Add(ingame, "Tutorial", false, typeof(UITutorial));
		UIAnimatedTutorial animated = Add(root, "AnimatedTutorial", false, typeof(UIAnimatedTutorial)).GetComponent<UIAnimatedTutorial>();
		root.GetComponent<UITutorial>().animatedTutorial = animated;
		Dictionary<string, List<UITutorialStepInfo>> tours = new Dictionary<string, List<UITutorialStepInfo>>();
		foreach (string[] parts in File.ReadAllLines(file).Where(l => l.Trim().Length > 0 && !l.StartsWith("#")).Select(l => l.Split('|')))
		{
			string type = Enum.Parse<UIAnimatedTutorial.TutorialType>(parts[0].Trim(), true).ToString();
			if (!tours.ContainsKey(type)) tours[type] = new List<UITutorialStepInfo>();
			UITutorialStepInfo step = Add(animated.gameObject, type + tours[type].Count, true, typeof(UITutorialStepInfo)).GetComponent<UITutorialStepInfo>();
			step.text = parts.Length > 1 ? parts[1].Trim() : "";
			foreach (string action in (parts.Length > 2 ? parts[2] : "").Split(' ', StringSplitOptions.RemoveEmptyEntries))
				step.actions.Add(new EventDelegate(animated, action));
			tours[type].Add(step);
		}
		Func<string, UITutorialStepInfo[]> steps = t => tours.ContainsKey(t) ? tours[t].ToArray() : new UITutorialStepInfo[0];
		animated.targetInfo = steps("Main");
		animated.personalTargetInfo = steps("Personal");
		animated.financeTargetInfo = steps("Finance");
		animated.infraTargetInfo = steps("Infrastructure");
		ingame.GetComponent<UIGame>().tutorial = root.GetComponent<UITutorial>();
		return true;
	}

	/// <summary>Builds the scene's root objects, completes them and activates them, as loading scene 0 does.</summary>
	public static void Build()
	{
		// Every view that draws a logo or a kit holds two premium atlases (completed with the scene's atlas).
		EngineLoop.Completing = c =>
		{
			if (c is UILogo logo && logo.atlasPart == null) logo.atlasPart = new UIAtlas[2];
			if (c is UITShirt shirt && shirt.premiumAtlas == null) shirt.premiumAtlas = new UIAtlas[2];
		};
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
		UIWndRegistration wr = register.GetComponent<UIWndRegistration>();
		wr.ClubRegistration = Add(register, "ClubRegistration", false, typeof(UIRegistrationClub));
		wr.LogoCreator = Add(register, "LogoCreator", false, typeof(UILogoCreator));
		wr.ShirtCreator = Add(register, "ShirtCreator", false, typeof(UIShirtCreator));
		// The steps' tab manager holds them as pages, with no tabs: UIWndRegistration opens each step itself.
		wr.TabManager = register.AddComponent<UITabManager>();
		wr.TabManager.Pages = new[] { wr.ClubRegistration, wr.LogoCreator, wr.ShirtCreator };
		wr.TabManager.Tabs = new UIEventListener[0];
		UIRegistrationClub form = wr.ClubRegistration.GetComponent<UIRegistrationClub>();
		form.PopupListClubCountry = Add(wr.ClubRegistration, "PopupListClubCountry", true, typeof(UIPopupListCustom)).GetComponent<UIPopupListCustom>();
		form.PopupListClubCountry.OnChange.Add(new EventDelegate(form, "OnPopupClubCountryValueChange"));
		UIWndConstructor wc = constructor.GetComponent<UIWndConstructor>();
		wc.LogoCreator = Add(constructor, "LogoCreator", false);
		wc.ShirtCreator = Add(constructor, "ShirtCreator", false);
		wc.logo = Add(wc.LogoCreator, "Logo", true, typeof(UILogo)).GetComponent<UILogo>();
		wc.logo.ignoreRepaint = true;
		wc.logo.mainColorSelector = ColorSelector(wc.LogoCreator, "MainColor", wc.logo, "handleHSLMainColorChanged");
		wc.logo.patternColorSelector = ColorSelector(wc.LogoCreator, "PatternColor", wc.logo, "handleHSLPatternColorChanged");
		wc.logo.imageColorSelector = ColorSelector(wc.LogoCreator, "ImageColor", wc.logo, "handleHSLImageColorChanged");
		Choices(wc.LogoCreator, wc.logo.gameObject, UIConstructorPropertySelector.PropertyType.Shape, 8);
		Choices(wc.LogoCreator, wc.logo.gameObject, UIConstructorPropertySelector.PropertyType.Pattern, 16);
		Choices(wc.LogoCreator, wc.logo.gameObject, UIConstructorPropertySelector.PropertyType.Image, 12);
		wc.shirt = Add(wc.ShirtCreator, "Shirt", true, typeof(UITShirt)).GetComponent<UITShirt>();
		wc.shirt.mainColorSelector = ColorSelector(wc.ShirtCreator, "MainColor", wc.shirt, "handleHSLMainColorChanged");
		wc.shirt.patternColorSelector = ColorSelector(wc.ShirtCreator, "PatternColor", wc.shirt, "handleHSLPatternColorChanged");
		Choices(wc.ShirtCreator, wc.shirt.gameObject, UIConstructorPropertySelector.PropertyType.Pattern, 16);
		GameObject ipPanel = Add(login, "IpChangePanel", true);
		Add(ipPanel, "Server", true, typeof(UIPopupList)).GetComponent<UIPopupList>().items.AddRange(new[] { "global_ip", "local_ip" });

		GameObject ingame = Add(ui, "WndIngame", false, typeof(UIGame));
		// The sound switch in the top bar holds the sound-off mark (outside the MusicController it switches off).
		UIButton sound = Get<UIButton>(Add(ingame, "TopBar", true, typeof(UITopBar)), "ButtonSound");
		sound.onClick.Add(new EventDelegate(mc, "SwitchPlay"));
		GameObject soundOff = Add(sound.gameObject, "SpriteSoundOff", false, typeof(UISprite));
		soundOff.GetComponent<UISprite>().spriteName = "SoundOff";
		SetField(mc, "SpriteSoundOff", soundOff);
		GameObject office = Add(null, "PageOffice", false, typeof(UIPageOffice));
		GameObject sponsors = Add(null, "PageSponsors", false, typeof(UIPageSponsors));
		office.GetComponent<UIPageOffice>().TabManager = Tabs(office,
			Add(null, "PageOfficeMain", true), sponsors,
			Add(null, "PagePersonal", false, typeof(UIPersonalPage)), Add(null, "PageClub", false, typeof(UIPageOfficePageClub)),
			Add(null, "PageTrophies", false), Add(null, "PageFinance", false, typeof(UIPageFinance)));
		// The eight staff slots sit together (a slot's click deselects its siblings).
		GameObject slots = Add(office, "Personals", true);
		for (int i = 0; i < 8; i++)
			office.GetComponent<UIPageOffice>().personals[i] = Add(slots, "Personal" + i, true, typeof(UIPersonal), typeof(UIButton), typeof(UISprite));
		// The candidate row prefabs sit in a hidden holder; a row's hire button hires its own candidate.
		GameObject officePrefabs = Add(office, "Prefabs", false);
		UIPersonalForHire candidate = office.GetComponent<UIPageOffice>().personalForHirePref = Get<UIPersonalForHire>(officePrefabs, "personalForHirePref");
		Get<UIButton>(candidate.gameObject, "ButtonHire").onClick.Add(new EventDelegate(candidate, "HireSpecialist"));
		office.GetComponent<UIPageOffice>().personalForHireEmptyPref = Add(officePrefabs, "personalForHireEmptyPref", true);
		// The sponsor cards' background sprites by contract state.
		SetField(sponsors.GetComponent<UIPageSponsors>(), "ContractEnabledSpritName", "ContractEnabled");
		SetField(sponsors.GetComponent<UIPageSponsors>(), "ContractDisabledSpriteName", "ContractDisabled");
		SetField(sponsors.GetComponent<UIPageSponsors>(), "ContractSignedSpriteName", "ContractSigned");
		GameObject team = Add(null, "PageTeam", false, typeof(UIPageTeam));
		team.GetComponent<UIPageTeam>().TabManager = Tabs(team,
			Add(null, "PageTeamMain", true), Add(null, "PageLineup", false, typeof(UIPageTeamPageLineup)),
			Add(null, "PageTactics", false, typeof(UIPageTeamPageTactics)), Add(null, "PageTraining", false, typeof(UIPageTraining)),
			Add(null, "PageClinic", false, typeof(UIPageClinic)), Add(null, "PageFootballer", false, typeof(UIPageTeamPageFootballer), typeof(UIFootballer)));   // the card carries a UIFootballer: the mail finds it on tab [2,5]
		GameObject tournament = Add(null, "PageTournament", false, typeof(UIPageTournament));
		// Tournament tabs: 0 live match, 1 league, 2 calendar ([3,2]), 3 line-ups, 6 in-match tactics (it sets Current = 6 and
		// is the live page's subs window); 4 and 5 hold no screen in src. Calendar weekday labels, day cell and line-up markers
		// are scene data; the bench row prefab is kept in a hidden holder.
		GameObject cup = Add(null, "PageCup", false, typeof(UIPageTournamentPageCup)), calendar = Add(null, "PageCalendar", false, typeof(UICalendar), typeof(UIPageTournamentPageCalendar));
		GameObject lineups = Add(null, "PageFormation", false, typeof(UIPageTournamentPageCupPageFormation));
		GameObject matchTactics = Add(null, "PageMatchTactics", false, typeof(UIPageTournamentPageMatchTactics));
		tournament.GetComponent<UIPageTournament>().TabManager = Tabs(tournament, cup, Add(null, "PageLeague", false, typeof(UILeague)), calendar, lineups, Add(null, "Page4", false), Add(null, "Page5", false), matchTactics);
		SetField(cup.GetComponent<UIPageTournamentPageCup>(), "MatchSubsWindow", matchTactics);
		Add(cup, "Venue", true, typeof(UIVenue));
		matchTactics.GetComponent<UIPageTournamentPageMatchTactics>().PrefabFootballer = Add(Add(matchTactics, "Prefabs", false), "PrefabFootballer", true, typeof(UIFootballer), typeof(UIEventTrigger));
		UICalendar cal = calendar.GetComponent<UICalendar>();
		cal.LabelsWeekDays = new UILabel[7];
		cal.dayPrefab = Add(calendar, "DayPrefab", true, typeof(UICalendarDay), typeof(UIEventTrigger), typeof(UIWidget));
		cal.dayPrefab.GetComponent<UICalendarDay>().markerSpriteName = "CalendarCircleCheckmark";
		// The match row prefab (hidden holder): its toggle opens and closes the match's events.
		UIMatchInCalendar matchRow = Get<UIMatchInCalendar>(Add(calendar, "Prefabs", false), "PrefabMatch");
		Get<UIToggle>(matchRow.gameObject, "ToggleEvents").onChange.Add(new EventDelegate(matchRow, "OnToggleEvents"));
		calendar.GetComponent<UIPageTournamentPageCalendar>().PrefabMatch = matchRow.gameObject;
		GameObject transfers = Add(null, "PageTransfers", false, typeof(UIPageTransfers));
		UIPageTransfers market = transfers.GetComponent<UIPageTransfers>();
		GameObject marketAll = Add(null, "PageTransfersAll", true);
		market.tabManager = Tabs(transfers, marketAll,
			Add(null, "PageTransfersZero", false), Add(null, "PageScouts", false), Add(null, "PageNegotiations", false), Add(null, "PageNegotiationsPre", false));
		GameObject build = Add(null, "PageBuild", false, typeof(UIPageBuild));
		for (int i = 0; i < 7; i++)
		{
			UIBuilding building = Add(build, ((Buildings)(i + 1)).ToString(), true, typeof(UIBuilding)).GetComponent<UIBuilding>();
			building.buildingType = (Buildings)(i + 1);
			building.type = (byte)(i + 1);
			// The countdown and the speed-up button sit in the block shown while building; the upgrade button holds its label.
			building.BlockUpgrade = Add(building.gameObject, "BlockUpgrade", false);
			building.ProgressUpgrade = Add(building.BlockUpgrade, "ProgressUpgrade", true, typeof(UIProgressBar)).GetComponent<UIProgressBar>();
			building.LabelTimeLeft = Add(building.BlockUpgrade, "LabelTimeLeft", true, typeof(UILabel)).GetComponent<UILabel>();
			building.ButtonUpgrade = Add(building.gameObject, "ButtonUpgrade", true, typeof(UIButton)).GetComponent<UIButton>();
			building.UpgradeLabel = Add(building.ButtonUpgrade.gameObject, "UpgradeLabel", true, typeof(UILabel)).GetComponent<UILabel>();
			building.ButtonUpgrade.onClick.Add(new EventDelegate(building, "OnButtonUpgradeClick"));
			building.ButtonSpeedUp = Get<UIButton>(building.BlockUpgrade, "ButtonSpeedUp");
			building.ButtonSpeedUp.onClick.Add(new EventDelegate(building, "OnButtonSpeedUpClick"));
			build.GetComponent<UIPageBuild>().buildings[i] = building;
		}
		// The negotiation and lot lists sit in panels: the code resizes and re-anchors their parents.
		market.negotiationGrid = Add(Add(marketAll, "NegotiationsPanel", true, typeof(UIPanel)), "negotiationGrid", true, typeof(UIGrid)).GetComponent<UIGrid>();
		market.transferGrid = Add(Add(marketAll, "AllPanel", true, typeof(UIPanel)), "transferGrid", true, typeof(UIGrid)).GetComponent<UIGrid>();
		GameObject sorts = Add(marketAll, "SortButtons", true);
		foreach (string column in new[] { "Name", "Roles", "Age", "Spec", "Level", "Value", "Deadline" })
			Add(sorts, column, true, typeof(UIButton));   // sortClick tells the column by the clicked button's name
		GameObject filters = Add(marketAll, "FilterButtons", true);
		foreach (string position in new[] { "AM", "ST", "RW", "LW", "LM", "CM", "RM", "RWB", "DM", "LWB", "LB", "CD", "RB", "GK" })
			typeof(UIPageTransfers).GetField(position).SetValue(market, Add(filters, position, true, typeof(UIButton)).GetComponent<UIButton>());
		UITabManager main = Tabs(ingame, Add(null, "PageMain", true, typeof(UIMainWindow)), office, team, tournament, transfers,
			build, Add(null, "PageMatch", false), Shop(Add(null, "PageShop", false, typeof(UIShop))));
		ingame.GetComponent<UIGame>().tabManager = main;
		bool tutorial = Tutorial(ingame);
		MainWindowParts(main);
		SquadParts(team.GetComponent<UIPageTeam>().TabManager);

		GameObject common = Add(ui, "CommonWindows", true);
		GameObject sponsorPopup = Add(common, "SponsorPopup", true, typeof(UISponsorPopup));
		sponsorPopup.GetComponent<UISponsorPopup>().purchaseUI = new PurchaseUI { go = sponsorPopup };
		Add(common, "CurrentMatchAlert", true, typeof(UICurrentMatchAlert), typeof(UIWidget), typeof(TweenPosition));   // slides in and out
		GameObject mail = Add(common, "Mail", false, typeof(UIPageMail));
		// A letter row (kept in a hidden holder): its checkbox marks the letter.
		UIMailItem letter = Get<UIMailItem>(Add(mail, "Prefabs", false), "PrefabMailItem", typeof(UIButton), typeof(UIEventListener));
		letter.Checkbox = Get<UIToggle>(letter.gameObject, "Checkbox");
		letter.Checkbox.onChange.Add(new EventDelegate(letter, "OnCheckboxClick"));
		mail.GetComponent<UIPageMail>().PrefabMailItem = letter.gameObject;
		GameObject alert = Add(common, "WndAlert", false, typeof(UIAlert));
		GameObject tradeWin = Add(alert, "TradeWin", true, typeof(TradeWinAlert));
		tradeWin.GetComponent<TradeWinAlert>().role = new UISprite[2];   // role slots: Set fills one per known position
		tradeWin.GetComponent<TradeWinAlert>().roleLabel = new UILabel[2];
		SetField(alert.GetComponent<UIAlert>(), "TradeWin", tradeWin);
		SetField(alert.GetComponent<UIAlert>(), "BuildingDone", Add(alert, "BuildingDone", true, typeof(BuildingDoneAlert)));

		GameObject fmObject = Add(null, "FootballManager", false, typeof(FootballManager));
		FootballManager fm = fmObject.GetComponent<FootballManager>();
		fm.WndLogin = login;
		fm.WndRegister = register.GetComponent<UIWndRegistration>();
		fm.WndConstructor = constructor.GetComponent<UIWndConstructor>();
		fm.WndIngame = ingame;
		fm.WndAlert = alert;
		fm.ipChangePanel = ipPanel;
		fm.LabelMailBadge = Add(ingame, "LabelMailBadge", true, typeof(UILabel)).GetComponent<UILabel>();
		fm.LabelMailBadge.text = "0";
		// The mail button beside the badge opens the mail window (scene wiring).
		Add(ingame, "ButtonMail", true, typeof(UIButton)).GetComponent<UIButton>().onClick.Add(new EventDelegate(() => mail.SetActive(true)));
		fm.WndDlgWait = Add(common, "WndDlgWait", false, typeof(UIWindow)).GetComponent<UIWindow>();
		GameObject teamInfo = Add(common, "TeamInfoWindow", false, typeof(UITeamInfoWindow));
		// The team info window; its close button's targets are wired to what its own fallbacks pick (window, parent).
		ButtonWindowClose close = Add(teamInfo, "ButtonClose", true, typeof(ButtonWindowClose)).GetComponent<ButtonWindowClose>();
		SetField(close, "CurrentWindow", teamInfo);
		SetField(close, "PreviousWindow", common);
		SetField(fm, "TeamInfoWindow", teamInfo.GetComponent<UITeamInfoWindow>());
		// The purchase popup and the match-time lock alert show the manager's portrait (UIRestBoostAlert answers RepaintManager).
		fm.purchasePopup = Add(common, "PurchasePopup", false, typeof(UIPopupPurchase), typeof(UIRestBoostAlert)).GetComponent<UIPopupPurchase>();
		fm.purchasePopup.purchaseUI = new PurchaseUI { go = fm.purchasePopup.gameObject };
		fm.LockedForMatchAlert = Add(common, "LockedForMatchAlert", false, typeof(AlertWindowWithNoFunctions), typeof(UIRestBoostAlert)).GetComponent<AlertWindowWithNoFunctions>();
		SetField(fm, "CommonWindowsRoot", common);
		if (Environment.GetEnvironmentVariable("PARTNER_SIGNIN") == "1")
			fm.jalraRia = new JalraRia.NativeSDK();

		TeamPages(team.GetComponent<UIPageTeam>().TabManager);
		foreach (GameObject root in new[] { wof, music, ui, fmObject })
			EngineLoop.Complete(root);
		if (!tutorial)
		{
			// No steps given: the scene has no tutorial (UIGame checks for one).
			UnityEngine.Object.DestroyImmediate(ingame.GetComponent<UIGame>().tutorial.gameObject);
			ingame.GetComponent<UIGame>().tutorial = null;
		}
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

	/// <summary>The club overview (office page 3): its links go through the main tab bar; five form dots. The league's rules popup (its text) is closed.</summary>
	static void MainWindowParts(UITabManager main)
	{
		UIPageOfficePageClub club = main.Pages[1].GetComponent<UITabManager>().Pages[3].GetComponent<UIPageOfficePageClub>();
		club.TabManagerMain = main;
		club.form = new UISprite[5];
		GameObject league = Array.Find(main.Pages[3].GetComponent<UITabManager>().Pages, p => p.GetComponent<UILeague>() != null);
		GameObject rules = Add(league, "RulesPopupWindow", false);
		Get<UILocalize>(rules, "LabelRules", typeof(UILabel)).key = "League rules";
		SetField(league.GetComponent<UILeague>(), "RulesPopupWindow", rules);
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
		page.AddComponent<UIFootballerUpdateEventListener>().OnUpdate = new EventDelegate(card.Repaint);
		// Its dialogs and the edit panel (with the name inputs and the country list) are closed until opened.
		SetField(card, "AlertWindow", Add(page, "AlertWindow", false, typeof(SimpleAlertWindow)).GetComponent<SimpleAlertWindow>());
		SetField(card, "HealAlertWindow", Add(page, "HealAlertWindow", false, typeof(UIHealAlert)).GetComponent<UIHealAlert>());
		card.GameObjectEdit = Add(page, "GameObjectEdit", false);
		card.InputName = Add(card.GameObjectEdit, "InputName", true, typeof(UIInput)).GetComponent<UIInput>();
		card.InputSurname = Add(card.GameObjectEdit, "InputSurname", true, typeof(UIInput)).GetComponent<UIInput>();
		card.PopupCountry = Add(card.GameObjectEdit, "PopupCountry", true, typeof(UIPopupListCustom)).GetComponent<UIPopupListCustom>();
		card.learningPositions = Parts<LearningField>(page, "LearningPositions", false);
		card.learningAbilities = Parts<LearningAbilityPanel>(page, "LearningAbilities", false);
		card.spendingPanel = Parts<TrainingPointSpending>(page, "SpendingPanel", true);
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

	/// <summary>Sets a serialized field (private or internal in the game) of a scene component.</summary>
	static void SetField(object target, string field, object value)
	{
		target.GetType().GetField(field, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance).SetValue(target, value);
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
		Tabs(tactics, formation, orders);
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
		// A training row: a click selects it, its skill popup sets the skill trained.
		GameObject row = Add(prefabs[0], "TrainingPrefab", true, typeof(UIFootballerTraining), typeof(UIButton));
		row.GetComponent<UIButton>().onClick.Add(new EventDelegate(row.GetComponent<UIFootballerTraining>(), "SwitchSelect"));
		GameObject selected = Add(row, "SelectChecker", false, typeof(UISprite));
		selected.GetComponent<UISprite>().spriteName = "Selected";
		SetField(row.GetComponent<UIFootballerTraining>(), "SelectChecker", selected);
		UIPopupList skills = Add(row, "TrainingSkillPopup", true, typeof(UIPopupList)).GetComponent<UIPopupList>();
		skills.items.AddRange(new[] { "Attack", "Defence", "Phys/Ment" });
		skills.onChange.Add(new EventDelegate(row.GetComponent<UIFootballerTraining>(), "SetSkill"));
		SetField(row.GetComponent<UIFootballerTraining>(), "TrainingSkillPopup", skills);
		training.footballerPref = row.GetComponent<UIFootballerTraining>();

		UIPageClinic clinic = pages[4].GetComponent<UIPageClinic>();
		clinic.Prefab = Add(prefabs[0], "ClinicPrefab", true, typeof(UIFootballerClinic));
		clinic.footballerPref = clinic.Prefab.GetComponent<UIFootballerClinic>();
		SetField(clinic, "HealAlertWindow", Add(pages[4], "HealAlert", false, typeof(UIHealAlert)).GetComponent<UIHealAlert>());
	}
}

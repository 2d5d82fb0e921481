using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Tournament tab (main tab 3). Its UITabManager, on the same object, holds the cup (match) page,
/// the league table and the calendar (page 2); each is opened by finding the page that holds its
/// screen, nested tab pages included.
/// </summary>
[RequireComponent(typeof(UITabManager))]
public class UIPageTournament : MonoBehaviour
{
	/// <summary>
	/// Holds whichever instance woke last.
	/// </summary>
	public static UIPageTournament instance;

	void Awake()
	{
		instance = this;
	}

	public void GoToCup()
	{
		GoTo<UIPageTournamentPageCup>();
	}

	public void GoToLeague()
	{
		GoTo<UILeague>();
	}

	public void GoToCalendar()
	{
		if (!GoTo<UICalendar>())
			GetComponent<UITabManager>().GoToPage(2);
	}

	/// <summary>
	/// The team tactics page: the tournament's own if it has one, else the one on the team tab
	/// (main tab 2, page 2).
	/// </summary>
	public void GoToTeamTactics()
	{
		if (GoTo<UIPageTeamPageTactics>())
			return;
		var queue = new Queue<int>();
		queue.Enqueue(2);
		queue.Enqueue(2);
		UIGame.instance.tabManager.GoToPage(queue);
	}

	/// <summary>
	/// Opens the match page and asks the server to start a match, as that page's start button does.
	/// </summary>
	public void StartQuickMatch()
	{
		GoToCup();
		DataMatch.StartMatch();
	}

	/// <summary>
	/// Opens the page that holds a T, going down through the tab managers of nested pages; false
	/// when no page holds one.
	/// </summary>
	private bool GoTo<T>() where T : Component
	{
		UITabManager tabs = GetComponent<UITabManager>();
		while (tabs != null)
		{
			int i = Array.FindIndex(tabs.Pages, p => p != null && p.transform.GetComponentsInChildren<T>(true).Length > 0);
			if (i < 0)
				return false;
			tabs.GoToPage(i);
			if (tabs.Pages[i].GetComponent<T>() != null)
				return true;
			tabs = tabs.Pages[i].GetComponent<UITabManager>();
		}
		return true;
	}
}

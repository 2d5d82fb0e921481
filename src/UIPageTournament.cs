using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Tournament tab (main tab 3). Its tabs hold the cup (match) page (0), the league table (1) and the
/// calendar (2).
/// </summary>
public class UIPageTournament : MonoBehaviour
{
	public UITabManager TabManager;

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
		TabManager.GoToPage(0);
	}

	public void GoToLeague()
	{
		TabManager.GoToPage(1);
	}

	public void GoToCalendar()
	{
		TabManager.GoToPage(2);
	}

	/// <summary>
	/// The team tactics page: main tab 2 (my team), its page 2.
	/// </summary>
	public void GoToTeamTactics()
	{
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
}

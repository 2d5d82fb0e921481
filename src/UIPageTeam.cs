/*
 * Team page that exposes itself through a static instance and switches its tab manager between
 * fixed page indices.
 */
using UnityEngine;

public class UIPageTeam : MonoBehaviour 
{
	public UITabManager TabManager;

	public static UIPageTeam instance;

	void Awake()
	{
		instance = this;
	}

	void Start ()
	{
	
	}
	

	void Update ()
	{
	
	}

	public void OnEnable()
	{
		// Each enable returns to the first tab rather than keeping the last one opened.
		TabManager.GoToPage(0);
	}

	public void GoToLineUp()
	{
		TabManager.GoToPage(1);
	}

	public void GoToTactics()
	{
		TabManager.GoToPage(2);
   	}

	public void GoToTraining()
	{
		TabManager.GoToPage(3);
	}

	public void GoToClinic()
	{
		TabManager.GoToPage(4);
	}

	public void OpenFootballerInfo()
	{
		TabManager.GoToPage(5);
	}

}

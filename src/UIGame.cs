/*
 * Publishes itself as a static instance in Start, opens the main tutorial on enable, and sends
 * GotoTournament to tab page 3.
 */
using UnityEngine;

public class UIGame : MonoBehaviour
{
	public UITabManager tabManager;
	public UITutorial tutorial;
	
	public static UIGame instance;

	void Start()
	{
		instance = this;
	}

	void Update()
	{
	}

	void OnEnable()
	{
		if(tutorial != null)
		{
			tutorial.OpenTutorial(false, UIAnimatedTutorial.TutorialType.Main);
		}
	}

	public void GotoTournament()
	{
		tabManager.GoToPage(3);
	}
}

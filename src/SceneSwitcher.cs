/*
 * Publishes itself through the static instance once Start runs. loadWindowScenes hides gameRoot
 * and additively loads each non-empty named scene; with no non-empty name, gameRoot stays active.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneSwitcher : MonoBehaviour
{
	public GameObject gameRoot;
	public Object[] windowScenesToLoad = null;
	[HideInInspector]
	public string[] windowSceneNames;

	public static SceneSwitcher instance;

	void Start()
	{
		instance = this;
	}
	
	public void loadWindowScenes()
	{
		for (int i = 0; i < windowSceneNames.Length; ++i)
		{
			if (windowSceneNames[i] != string.Empty)
			{
				gameRoot.SetActive(false);
				SceneManager.LoadScene(windowSceneNames[i], LoadSceneMode.Additive);
			}
		}
	}
}

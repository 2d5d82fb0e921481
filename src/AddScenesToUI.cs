/*
 * During Awake, additively loads each non-empty scene named in windowSceneNames, unless the parent
 * carries a MergeScenes component, in which case nothing loads here.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class AddScenesToUI : MonoBehaviour {

	public Object[] windowScenesToLoad = null;
	[HideInInspector]
	public string[] windowSceneNames;

	void Awake () {  
		if (transform.parent && transform.parent.GetComponent<MergeScenes>()) return;
		loadWindowScenes();
	} 
	
	public void loadWindowScenes()
	{
		for (int i = 0; i < windowSceneNames.Length; ++i)
		{
			if (windowSceneNames[i] != string.Empty)
			{
				SceneManager.LoadScene(windowSceneNames[i], LoadSceneMode.Additive);
			}
		}
	}
}

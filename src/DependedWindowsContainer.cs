using UnityEngine;

public class DependedWindowsContainer : MonoBehaviour {

    [SerializeField]
    GameObject[] DependedWindows = new GameObject[] { };

	// Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// Hiding this window also hides every linked window. No entry may be null.
    /// </summary>
    void OnDisable()
    {
        foreach (GameObject w  in DependedWindows)
        {
            w.SetActive(false);
        }
    }
}

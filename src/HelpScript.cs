using UnityEngine;

public class HelpScript : MonoBehaviour
{
    /// <summary>
    /// Unused field; the component does nothing.
    /// </summary>
    public Font newFont;

    // Use this for initialization
    void Start () {
    }
	
	// Update is called once per frame
	void Update () {
	}
}

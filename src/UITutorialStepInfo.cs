using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One step of the animated tutorial. The object's own transform is where the tutorial window
/// moves to; initializations run when the step opens, actions when NEXT is pressed.
/// </summary>
public class UITutorialStepInfo : MonoBehaviour
{
	public string text;
	public int height = 200;
	public bool nextBtnVisible = true;
	/// <summary>
	/// Localization key of the NEXT button text; empty keeps "NEXT".
	/// </summary>
	public string customNextBtnText = string.Empty;
	public GameObject arrow;
	public GameObject shadow;
	public List<EventDelegate> initializations = new List<EventDelegate>();
	public List<EventDelegate> actions = new List<EventDelegate>();
}

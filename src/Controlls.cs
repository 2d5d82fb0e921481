/*
 * Draws an immediate-mode GUI that drives an Animator: a window at the bottom picks a looping run
 * state, and a grid of buttons fires one-shot trick triggers. Each OnGUI call draws both, then
 * setSpeed pushes the chosen state into RunSpeed.
 */
using UnityEngine;

public class Controlls : MonoBehaviour {
	public GUISkin mySkin;
	public Animator anim;

	private enum AnimationState{
		IDLE,
		RUN,
		SLOW_RUN,
		FAST_RUN,
		BACK_RUN
	};
	private AnimationState state = AnimationState.IDLE;

	private string[] trickNames = new string[]{
		"Остановил мяч", "поймал ногой", "поймал грудью", "поймал головой", "подбросить",
		"свободный удар", "длинный пас", "короткий пас", "пенальти", "через голову",
		"360", "Атака", "Бросок", "Принял пас" ,"Ускорение"};

	/// <summary>
	/// Matched to trickNames by index, so a button fires the trigger at its own position; both
	/// arrays must keep the same order and length.
	/// </summary>
	private string[] trickTriggers = new string[]{
		"StopGround", "Stop", "StopChest", "Header", "Heel",
		"FreeKick", "LongPass", "ShortPass", "Penalty", "Overhead",
		"360", "Tackle", "Throw", "Intercept", "Accelerate"};

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void WindowFunction(int windowID){
		// The labels follow the enum order, so the grid index casts straight to AnimationState.
		int newState = GUI.SelectionGrid (new Rect(0,0,550,30),(int)state,new string[]{"Покой", "Бег", "Медленный бег", "Бестрый бег", "Бег назад" },5);
		if (newState != (int)state) {
			state = (AnimationState)newState;
		}
	}
	
	void OnGUI(){
		GUI.skin = mySkin;
		GUI.Window (1, new Rect (0,Screen.height-50,550,30),WindowFunction,string.Empty);
		int index = -1;
		// Passing -1 on every call leaves no button selected, so the grid returns an index only on
		// the call that handles a click.
		int trick = GUI.SelectionGrid (new Rect(0,0,600,100),index, trickNames,5);

		if (trick >= 0) {
			anim.SetTrigger(trickTriggers[trick]);
		}


		setSpeed ();
		
		
	}

	void setSpeed(){
		switch(state){
		case AnimationState.IDLE:
			anim.SetFloat ("RunSpeed", 0);
			break;
		case AnimationState.RUN:
			anim.SetFloat ("RunSpeed", 2);
			break;
		case AnimationState.SLOW_RUN:
			anim.SetFloat ("RunSpeed", 1);
			break;
		case AnimationState.FAST_RUN:
			anim.SetFloat ("RunSpeed", 3);
			break;
		case AnimationState.BACK_RUN:
			anim.SetFloat ("RunSpeed", -1);
			break;
		}
	}
}

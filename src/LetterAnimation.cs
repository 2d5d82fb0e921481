/*
 * Each time the object is enabled, waits delay seconds, then restarts the animId state from its
 * start.
 */
using UnityEngine;
using System.Collections;

using System.Collections.Generic;

public class LetterAnimation : MonoBehaviour {
	
	public string animId;
	public float delay;
	Animator anim;
	
	void Start () {
		anim = GetComponent<Animator>();
	}
	public void OnEnable()
    {
		StartCoroutine(delayedPlay());
    }
	
	public IEnumerator delayedPlay () {
		yield return new WaitForSeconds(delay);
		// Skips playback when no Animator was found.
		if(anim)
		{
			anim.Play(animId, -1, 0);
		}
	}
}

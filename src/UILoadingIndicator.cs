/*
 * Plays a staggered dot animation. When the object is enabled, a coroutine resets each dot's
 * transform and waits for the end of the frame. It then starts AnimName on each dot, Delay seconds
 * after the previous dot.
 */
using System.Collections.Generic;

using UnityEngine;

public class UILoadingIndicator : MonoBehaviour 
{
	public GameObject[] Dots;
	public string AnimName;
	public float Delay = 0.1f;
	
	public void OnEnable()
	{
		StartCoroutine(LoadingCoroutine());
	}
	
	public void OnDisable()
	{
		StopCoroutine("LoadingCoroutine");
	}
	
	
	System.Collections.IEnumerator LoadingCoroutine()
	{
		foreach(var dot in Dots)
		{
			dot.transform.localPosition = Vector3.zero;
			dot.transform.localRotation = Quaternion.identity;
			dot.transform.localScale = Vector3.one;
			
		}
		yield return new WaitForEndOfFrame();
		foreach(var dot in Dots)
		{
			yield return new WaitForSeconds(Delay);
			dot.GetComponent<Animation>().Play(AnimName);			
		}
	}

	public void StartLoading()
	{
		StartCoroutine(LoadingCoroutine());
	}
	public void StopLoading()
	{
	}
}

/*
 * Fades a blur and a saturation image effect in or out over duration seconds, after a one-second
 * wait.
 */
using UnityEngine;
using System.Collections;
using UnityStandardAssets.ImageEffects;

public class SmoothEffectsSwitch : MonoBehaviour
{
	public BlurOptimized blur;
	public SaturationCorrection saturation;
	public float duration = 3f;
	public float blurValue = 2f;
	public float saturationValue = 0.5f;
	// Use this for initialization
	void Start ()
	{
	
    }

	// Update is called once per frame
	void Update ()
	{
	
    }

	public void animateEffects(bool on)
	{
		// Stopping any running fade first keeps fade-in and fade-out from writing the same effects
		// at once.
		StopAllCoroutines();
		StartCoroutine(on ? "smothOn":"smothOff");
    }

	IEnumerator smothOn()
	{
		yield return new WaitForSeconds(1f);
		blur.enabled=true;
		saturation.enabled=true;
		saturation.saturation=1;
		float time = Time.time;
		while( (Time.time-time) < duration)
		{
			// With duration 3 and 1.5 seconds elapsed, progress is 0.5, so the defaults give
			// saturation 0.75 and blur 1.
			float progress = (Time.time-time)/duration;
			saturation.saturation=Mathf.Lerp(1,saturationValue,progress);
			blur.blurSize=Mathf.Lerp(0,blurValue,progress);
			yield return 0;
		}
		// The loop ends before progress reaches 1, so the exact targets are set here.
		blur.blurSize=blurValue;
		saturation.saturation=saturationValue;
	}

	IEnumerator smothOff()
	{
		yield return new WaitForSeconds(1f);
		float time = Time.time;
		while( (Time.time-time) < duration)
		{
			float progress = (Time.time-time)/duration;
			saturation.saturation=Mathf.Lerp(saturationValue,1,progress);
			blur.blurSize=Mathf.Lerp(blurValue,0,progress);
			yield return 0;
		}
		blur.blurSize=0f;
		saturation.saturation=1f;
		// Effects are disabled only once fully faded out.
		blur.enabled=false;
		saturation.enabled=false;
	}

}

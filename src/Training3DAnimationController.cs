/*
 * Shows the training player and fires the animation trigger for a training intensity; stop zeroes
 * RunSpeed and hides it again.
 */
using UnityEngine;

/**
 * Управление анимацией во время тренировочной сцены
 * */
public class Training3DAnimationController : MonoBehaviour {
	public Animator playerAnimation;

	public Training3DAnimationController()
	{
	}

	public void play(TrainingIntensity type)
	{
		gameObject.SetActive(true);
		// Intensities with no case here leave the object shown and fire no trigger.
		switch(type)
		{
		case TrainingIntensity.WarmUp:
			playerAnimation.SetTrigger("Training: Warm Up");
			break;
		case TrainingIntensity.Scamper:
			playerAnimation.SetTrigger("Training: Scamper");
			break;
		case TrainingIntensity.TwoSide:
			playerAnimation.SetTrigger("Training: Two Side");
			break;
		}

	}

	public void stop()
	{
		playerAnimation.SetFloat("RunSpeed", 0);
		gameObject.SetActive(false);
	}
}

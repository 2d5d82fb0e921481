/*
 * Drives one training-intensity button. A click disables the button, resets and shows a child
 * progress bar, plays the training animation for this button's intensity and fades in the training
 * music. Each frame the bar then fills until it is full, which hides the bar, stops the animation
 * and re-enables the button.
 */
using UnityEngine;

[RequireComponent(typeof(UIButton))]
public class TrainingIntensityButton : MonoBehaviour
{
	[SerializeField]
	private Color SelectedColor = Color.yellow;
	[SerializeField]
	private Color DefaultColor = Color.white;
	[SerializeField]
	private float PBFillTime = 2;
	[SerializeField]
	internal TrainingIntensity Intensity;
	[SerializeField]
	private UILabel CaptionLabel;
	[SerializeField]
	private UILabel ValueLabel;
	[SerializeField]
	private Color PBColor;
	private UIProgressBar PB;
	private UIButton button;
	public Training3DAnimationController animationController;

	private void Awake()
	{	
	}


	void Start()
	{
		PB = this.GetComponentInChildren<UIProgressBar>();
		if (PB != null) 
		{
			PB.foregroundWidget.color = PBColor;
			PB.gameObject.SetActive(false);
		}
		button = this.GetComponent<UIButton>();
	}

	void Update()
	{
		UpdateProgressBar();
	}

	void FixedUpdate()
	{

	}


	private void UpdateProgressBar()
	{
		if (PB != null && PB.gameObject.activeSelf)
		{
			// Completion is detected only when the value equals exactly 1.
			if (PB.value == 1)
			{
				PB.gameObject.SetActive(false);
				animationController.stop();
				button.isEnabled = true;
			}
			else
				PB.value += Time.deltaTime/PBFillTime;
		}
	}

	void OnClick()
	{
		ShowVisual();
		// Keeps the button disabled until the bar completes, so a running session cannot be
		// restarted.
		button.isEnabled = false;
	}

	public void ShowVisual()
	{
		PB.value = 0;
		animationController.play(Intensity);
		PB.gameObject.SetActive(true);
		MusicController.instance.FadePlay("Training", 5);
	}
	
}

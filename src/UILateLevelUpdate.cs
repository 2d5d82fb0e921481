using UnityEngine;

/// <summary>
/// Level number of a training row. A new level is written to the label only after a delay, so
/// it changes once the training result has been seen, and then blinks if the label has a
/// UIBlinker. The first value, or one set while hidden, is written at once.
/// </summary>
public class UILateLevelUpdate : MonoBehaviour
{
	public UILabel label;
	public float delay = 1f;

	private string pending;
	private float showAt;

	public string text
	{
		get { return pending ?? (label ? label.text : null); }
		set
		{
			if (!label || label.text == value)
			{
				pending = null;
				return;
			}
			if (string.IsNullOrEmpty(label.text) || !isActiveAndEnabled)
			{
				label.text = value;
				pending = null;
				return;
			}
			pending = value;
			showAt = Time.time + delay;
		}
	}

	void Awake()
	{
		if (!label)
			label = GetComponent<UILabel>();
	}

	void Update()
	{
		if (pending == null || Time.time < showAt)
			return;
		label.text = pending;
		pending = null;
		UIBlinker blinker = label.GetComponent<UIBlinker>();
		if (blinker)
			blinker.StartBlinking();
	}
}

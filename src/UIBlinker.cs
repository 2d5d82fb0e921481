using UnityEngine;

/// <summary>
/// Makes the object's widget blink (alpha off and on every period) for duration seconds, then
/// leaves it as it was.
/// </summary>
public class UIBlinker : MonoBehaviour
{
	public float duration = 1f;
	public float period = 0.2f;

	private UIWidget widget;
	private float alpha = 1f;
	private float timeLeft;

	public void StartBlinking()
	{
		if (widget == null)
			widget = GetComponent<UIWidget>();
		if (widget == null)
			return;
		if (timeLeft <= 0f)
			alpha = widget.color.a;
		timeLeft = duration;
	}

	void Update()
	{
		if (timeLeft <= 0f || widget == null)
			return;
		timeLeft -= Time.deltaTime;
		bool visible = timeLeft <= 0f || Mathf.Repeat(timeLeft, period * 2f) < period;
		Color c = widget.color;
		c.a = visible ? alpha : 0f;
		widget.color = c;
	}
}

using System;
using UnityEngine;

/// <summary>
/// Fades the object's widget in (Show) or out (Hide) over duration seconds; after fading out the
/// object is switched off. Without a widget it is simply switched on or off.
/// </summary>
public class UIAlphaFade : MonoBehaviour
{
	public float duration = 0.3f;

	private UIWidget widget;
	private float target = 1f;

	public void Show()
	{
		target = 1f;
		if (!gameObject.activeSelf)
		{
			SetAlpha(0f);
			gameObject.SetActive(true);
		}
	}

	public void Hide()
	{
		target = 0f;
		if (Widget == null)
			gameObject.SetActive(false);
	}

	void Update()
	{
		if (Widget == null)
			return;
		float a = widget.color.a;
		float step = duration > 0f ? Time.deltaTime / duration : 1f;
		if (a < target)
			SetAlpha(Math.Min(target, a + step));
		else if (a > target)
			SetAlpha(Math.Max(target, a - step));
		else if (target == 0f)
			gameObject.SetActive(false);
	}

	private UIWidget Widget
	{
		get
		{
			if (widget == null)
				widget = GetComponent<UIWidget>();
			return widget;
		}
	}

	private void SetAlpha(float a)
	{
		if (Widget == null)
			return;
		Color c = widget.color;
		c.a = a;
		widget.color = c;
	}
}

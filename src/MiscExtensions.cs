using System;
using System.IO;
using UnityEngine;

/// <summary>
/// Small extension helpers for delegates, transforms and NGUI widgets.
/// </summary>
public static class MiscExtensions
{
	public static void CallIfNotNull(this Action action)
	{
		if (action != null)
			action();
	}

	/// <summary>
	/// Leaves exactly count children: extra ones are detached and destroyed, missing ones are
	/// cloned from the prefab or, without one, from the first child.
	/// </summary>
	public static void SetChildAmountToRequired(this Transform parent, int count, Transform prefab = null)
	{
		for (int i = parent.childCount - 1; i >= count; i--)
		{
			Transform child = parent.GetChild(i);
			child.parent = null;
			UnityEngine.Object.Destroy(child.gameObject);
		}
		Transform template = prefab != null ? prefab : (parent.childCount > 0 ? parent.GetChild(0) : null);
		if (template == null)
			return;
		while (parent.childCount < count)
		{
			Transform t = UnityEngine.Object.Instantiate(template.gameObject).transform;
			t.parent = parent;
			t.localScale = template.localScale;
			t.gameObject.SetActive(true);
		}
	}

	public static void SetValueIfNotNull(this UILabel label, string value)
	{
		if (label)
			label.text = value;
	}

	/// <summary>
	/// Shows or hides the bar's percent label and writes the current value into it.
	/// </summary>
	public static void SetProgresBarPercentLabelActive(this UIProgressBar bar, bool active)
	{
		UILabel[] labels = bar.GetComponentsInChildren<UILabel>(true);
		if (labels.Length == 0)
			return;
		labels[0].gameObject.SetActive(active);
		if (active)
			labels[0].text = Mathf.RoundToInt(bar.value * 100f).ToString(Utils.CultureInvariant) + "%";
	}

	/// <summary>
	/// Debug dump of a payload, written only in the editor (to the temp folder).
	/// </summary>
	public static void ToFile(this string text, string fileName)
	{
		if (Application.isEditor)
			File.WriteAllText(Path.Combine(Path.GetTempPath(), fileName + ".txt"), text);
	}
}

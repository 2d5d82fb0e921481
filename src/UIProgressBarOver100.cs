using UnityEngine;

/// <summary>
/// Bar for a points count that may pass 100 (e.g. learning points): value is the count, shown in
/// valueLabel. With RealValueInBar the bar shows the count against 100; otherwise callers drive
/// the bar through ProgressBarValue.
/// </summary>
public class UIProgressBarOver100 : UIProgressBar
{
	public UILabel valueLabel;
	public bool RealValueInBar = true;

	private int mCount;

	public new int value
	{
		get { return mCount; }
		set
		{
			mCount = value;
			valueLabel.SetValueIfNotNull(value.ToString(Utils.CultureInvariant));
		}
	}

	public float ProgressBarValue
	{
		get { return base.value; }
		set { base.value = value; }
	}

	public void SetProgressBarValueToValue()
	{
		if (RealValueInBar)
			base.value = Mathf.Clamp01(mCount / 100f);
	}
}

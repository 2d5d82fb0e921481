/*
 * Keeps the saturation and brightness gradient backgrounds in step with the slider values and
 * passes each change on to the parent UIHSLColorSelector, which it looks up once and hands its
 * sliders to.
 */
using UnityEngine;

public class UIHSLSlider : MonoBehaviour {

	public enum UIHSLSliderType
	{
		Hue,
		Saturation,
		Brightness
	}

	public UISlider saturationSlider;
	public UITexture saturationBg;
	public UISlider brightnessSlider;
	public UITexture brightnessBg;
	public UISlider hueSlider;

	public UIHSLSliderType type;

	private UIHSLColorSelector _hslSelector;

	public void valueChanged()
	{
		// Each background runs its own axis from 0 to 1 at the current values of the other two.
		// With hue 0 and brightness 1, the saturation bar runs from white to pure red.
		saturationBg.material.SetColor("_ColorLeft", Color.HSVToRGB(hueSlider.value, 0, brightnessSlider.value));
		saturationBg.material.SetColor("_ColorRight", Color.HSVToRGB(hueSlider.value, 1, brightnessSlider.value));
		brightnessBg.material.SetColor("_ColorLeft", Color.HSVToRGB(hueSlider.value, saturationSlider.value, 0));
		brightnessBg.material.SetColor("_ColorRight", Color.HSVToRGB(hueSlider.value, saturationSlider.value, 1));
		if(saturationBg.panel != null)
		{
			saturationBg.panel.Refresh();
		}
		if(brightnessBg.panel != null)
		{
			brightnessBg.panel.Refresh();
		}
		hslSelector.colorChangedInternal();
	}

	UIHSLColorSelector hslSelector
	{
		get 
		{
			if(_hslSelector == null)
			{
				_hslSelector = this.GetComponentInParent<UIHSLColorSelector>();
				if(_hslSelector != null)
				{
					// The hue slider is always taken from here. Saturation and brightness are
					// filled in only when the selector has none yet.
					_hslSelector.hueSlider = hueSlider;
					if(_hslSelector.saturationSlider == null)
					{
						_hslSelector.saturationSlider = saturationSlider;
					}
					if(hslSelector.brightnessSlider == null)
					{
						_hslSelector.brightnessSlider = brightnessSlider;
					}
				}
			}
			return _hslSelector;
		}
	}
}

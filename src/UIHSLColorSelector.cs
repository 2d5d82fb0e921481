/*
 * Holds a colour that is edited through hue, saturation and brightness sliders. Assigning color
 * moves the sliders, and colorChangedInternal rebuilds the colour from them and notifies the
 * onChange listeners. The sliders come from a child UIHSLSlider in Start, or that slider fills
 * them in when it first finds this selector.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIHSLColorSelector : MonoBehaviour
{

	Color _color;

	[HideInInspector]
	public UISlider hueSlider;
	[HideInInspector]
	public UISlider saturationSlider;
	[HideInInspector]
	public UISlider brightnessSlider;

	/// <summary>
	/// Set to the selector whose listeners are running, so a shared handler can tell which selector
	/// changed.
	/// </summary>
	public static UIHSLColorSelector current;

	public List<EventDelegate> onChange = new List<EventDelegate>();
	
	[HideInInspector]
	public Color color
	{
		get{
			return _color;
		}
		set
		{
			_color = value;
			setSliderValuesToColor(value);
		}
	}

	void setSliderValuesToColor(Color c)
	{
		float hue, saturation, brightness;
		Color.RGBToHSV(_color, out hue, out saturation, out brightness);
		if(hueSlider != null)
		{
			hueSlider.value = hue;
		}
		if(saturationSlider != null)
		{
			saturationSlider.value = saturation;
		}
		if(brightnessSlider != null)
		{
			brightnessSlider.value = brightness;
		}
	}

	void Start()
	{
		UIHSLSlider slider = this.GetComponentInChildren<UIHSLSlider>();
		if(slider != null)
		{
			hueSlider = slider.hueSlider;
			saturationSlider = slider.saturationSlider;
			brightnessSlider = slider.brightnessSlider;

			setSliderValuesToColor(_color);
		}
	}

	public void colorChangedInternal()
	{
		_color = Color.HSVToRGB(hueSlider.value, saturationSlider.value, brightnessSlider.value);
		if (EventDelegate.IsValid (onChange))
		{
			current = this;
			EventDelegate.Execute(onChange);
		}
	}
}

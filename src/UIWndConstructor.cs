/*
 * Switches a dialog between a logo editor and a shirt editor, each opening with the busy indicator
 * off. A save click shows the busy indicator and raises onLogoSave or onShirtSave, but only when a
 * handler is subscribed.
 */
using UnityEngine;
using System;

public class UIWndConstructor : MonoBehaviour {

	public GameObject ShirtCreator;	
	public GameObject LogoCreator;	
	public GameObject busy;

	public UILogo logo;
	public UITShirt shirt;

	public event Action onLogoSave;
	public event Action onShirtSave;

	public UILocalize shirtContructorTitle;

	public void openLogoConstructor()
	{
		busy.SetActive(false);
		ShirtCreator.SetActive(false);
		LogoCreator.SetActive(true);
	}
	
	/// <summary>
	/// A null key falls back to the default shirt title. The key, the stored value and the label
	/// text all get the localized string, so they agree.
	/// </summary>
	public void openShirtConstructor(string titleKey=null)
	{
		if (titleKey == null)
		{
			titleKey="Shirt constructor title";
		}

		shirtContructorTitle.key = titleKey;
		UILabel lbl = shirtContructorTitle.GetComponent<UILabel>();
		string loc = Localization.Get(titleKey);
		shirtContructorTitle.value = loc;
		lbl.text = loc;
		
		busy.SetActive(false);
		ShirtCreator.SetActive(true);
		LogoCreator.SetActive(false);
	}
	
	public void ShirtSaveClicked()
	{
		if(onShirtSave!=null)
		{
			busy.SetActive(true);
			onShirtSave.CallIfNotNull();
		}
	}
	
	public void LogoSaveClicked()
	{
		if(onLogoSave!=null)
		{
			busy.SetActive(true);
			onLogoSave.CallIfNotNull();
		}
	}
}

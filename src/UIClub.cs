/*
 * Shows one club's name, flag, country and manager name. It repaints whenever Data is set and
 * again in Start. Any label, sprite or logo left unassigned is skipped.
 */
using System;
using UnityEngine;

public class UIClub : MonoBehaviour
{
	#region NEW!!! Public members

	public UILabel LabelTitle;
	public UISprite SpriteFlag;
	public UILabel LabelCountry;
	public UILabel LabelManagerName;
	public UILogo Logo;

	[NonSerialized]
	private DataClub _data;
	public DataClub Data {
		get 
		{
			return _data;
		}
		set
		{
			_data = value;
			Repaint ();
		}
	}
	#endregion

	#region NEW!!! Private members
	
	#endregion

	private void Start ()
	{
		Repaint ();
	}
	
	public void Repaint ()
	{
		if (_data == null)
			return;
		if (LabelTitle != null)
		{
			LabelTitle.text = _data.Name;
		}
		if (SpriteFlag != null)
		{
			// The flag sprite is named by the country's numeric value, the same number used to
			// index CountriesHelper.All.
			SpriteFlag.spriteName = ((int)_data.Country).ToString(Utils.CultureInvariant);
		}
		if (LabelCountry != null)
		{
			LabelCountry.text = CountriesHelper.All [(int)_data.Country];
		}
		if (LabelManagerName != null)
		{
			LabelManagerName.text = _data.ManagerNameFirst + " " + _data.ManagerNameLast;
		}
		if (Logo != null)
		{
			Logo.Repaint ();
		}
	}


}

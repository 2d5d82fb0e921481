/*
 * Shows an opponent club the same way UIClub does, and also points the logo at this club as a
 * non-own logo. A click opens the shared team info window for that club, unless it is the player's
 * own club.
 */
using System;
using UnityEngine;

/// <summary>
/// Скрипт на клон врага
/// </summary>
public class UIClubEnemy : MonoBehaviour
{
	#region NEW!!! Public members
	
	public UILabel LabelTitle;
	public UISprite SpriteFlag;
	public UILabel LabelCountry;
	public UILabel LabelManagerName;
	public UILogo Logo;

	[NonSerialized]
	private DataClub _data;
	UITeamInfoWindow TeamInfoWindow;
	public DataClub Data {
		get { return _data;}
		set {
			_data = value;
			Repaint();
		}
	}
	#endregion

	#region NEW!!! Private members
	
	#endregion

	private void Start ()
	{
		Repaint ();
		// The window reference is taken in Start, so OnClick relies on Start having run first.
		TeamInfoWindow = FootballManager.Instance.TeamInfoWindow;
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
			Logo._club = _data;
			Logo.own = false;
			Logo.Repaint();
		}
	}


	/// <summary>
	/// The club is compared with DataClub.instance by Id, so clicking the player's own club does
	/// nothing.
	/// </summary>
	public void OnClick(){
		if(_data.Id != DataClub.instance.Id){
			TeamInfoWindow.gameObject.SetActive(true);
			TeamInfoWindow.SetEnemyTeam(_data.Id);
		}
	}
}

/*
 * One row of the league table, holding labels for its statistics. A click opens the team info
 * window for the row's club, unless the row is the player's own club.
 */
using UnityEngine;

/// <summary>
/// Скрипт на позицию в листе лиги
/// </summary>
public class UIClubLeague : MonoBehaviour {
	#region NEW!!! Public members
	
	public LeaderboardClub myself;

	public UILabel position, mp, w, d, l, gf, ga, gd, pt;
	
	public UISprite country;

	public UILabel clubName;

	[SerializeField] internal UISprite bg;

	public UISprite[] formSprites = new UISprite[5];
	#endregion
	UITeamInfoWindow TeamInfoWindow;
	void Start(){
		TeamInfoWindow = FootballManager.Instance.TeamInfoWindow;
	}
	void Update(){
		
	}

	public void OnClick(){
		if(myself.clubId != DataClub.instance.Id){
			TeamInfoWindow.gameObject.SetActive(true);
			TeamInfoWindow.SetEnemyTeam(myself.clubId);
		}
	}
}

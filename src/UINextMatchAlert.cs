/*
 * Shows an alert for the upcoming match with the own and enemy club cards, the start time and
 * ok/cancel buttons. Child tweens restart from the beginning on enable and are rewound on disable,
 * so each opening replays them. MatchNextRedraw with a match stores that match's id, which
 * GoToShowMatch later uses to look it up. The overload without arguments takes the enemy from the
 * club's last match and changes neither matchId, the buttons nor the time label.
 */
using System.Diagnostics;
using UnityEngine;

public class UINextMatchAlert : MonoBehaviour
{
	public UIClubEnemy ClubOwnNextMatch;
	public UIClubEnemy ClubEnemyNextMatch;
	public UILabel LabelTimeBeforeNextMatch;
	[SerializeField] private UIButton bOk;
	[SerializeField] private UIButton bCancel;
	/// <summary>
	/// Set only by MatchNextRedraw(DataMatch). If the id is no longer in DataMatch.All,
	/// GoToShowMatch skips showing the match.
	/// </summary>
	private int matchId;

	public void OnEnable()
	{
		var tweeners = this.GetComponentsInChildren<UITweener>();

		if (tweeners != null)
		{
			foreach (var tween in tweeners)
			{
				tween.ResetToBeginning();
				tween.PlayForward();
			}
		}


	}

	public void OnDisable()
	{
		var tweeners = this.GetComponentsInChildren<UITweener>();

		if (tweeners != null)
		{
			foreach (var tween in tweeners)
			{
				tween.ResetToBeginning();
			}
		}
	}


	public void MatchNextRedraw(DataMatch _matchNext)
	{
		matchId = _matchNext.Id;
		
		DataClub clubEnemy;
		// TryGetValue leaves clubEnemy null when the id is unknown; the Name check below then
		// skips it.
		DataClub.All.TryGetValue(_matchNext.ClubEnemy, out clubEnemy);
		ClubEnemyNextMatch.Data = clubEnemy;
		ClubOwnNextMatch.Data = FootballManager.ClubCurrent;

		if (clubEnemy != null && clubEnemy.Name == FootballManager.ClubCurrent.Name)
		{
			UnityEngine.Debug.LogError("Enemy is me!");
		}

		bOk.enabled = true;
		bOk.isEnabled = true;
		bCancel.enabled = true;
		bCancel.isEnabled = true;

		LabelTimeBeforeNextMatch.text = string.Format(Localization.Get("Start time: X"),
			_matchNext.DateTimeStart);
	}

	public void MatchNextRedraw()
	{
		
		DataClub clubEnemy;
		// Unlike the other overload, this compares club ids rather than names to detect a match
		// against the own club.
		DataClub.All.TryGetValue(DataClub.instance.lastMatch.ClubEnemy, out clubEnemy);
		ClubEnemyNextMatch.Data = clubEnemy;
		ClubOwnNextMatch.Data = FootballManager.ClubCurrent;

		if (clubEnemy != null && clubEnemy.clubId == FootballManager.ClubCurrent.clubId)
		{
			UnityEngine.Debug.LogError("Enemy is me!");
		}
	}

	/// <summary>
	/// Hides both this window and the shared UIAlert container.
	/// </summary>
	public void WindowClose()
	{
		gameObject.SetActive(false);
		UIAlert.instance.gameObject.SetActive(false);
	}

	public void GoToShowMatch()
	{
		if (DataMatch.All.ContainsKey(matchId))
		{
			FootballManager.Instance.curMatch = DataMatch.All[matchId];
			FootballManager.Instance.ShowMatch();
		}

		if (DataClub.instance.lastMatch != null)
		{
		}
		
		// The alert container is hidden whether or not the match was found.
		UIAlert.instance.gameObject.SetActive(false);
	}
}

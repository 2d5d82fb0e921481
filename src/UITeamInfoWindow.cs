/*
 * Shows the player's own club next to an opposing club, each drawn by a TeamInfo, and can be
 * closed back to the window it was opened from.
 */
using UnityEngine;

public class UITeamInfoWindow : MonoBehaviour
{
    [SerializeField] private TeamInfo TeamOwn;
    
	[SerializeField] private TeamInfo TeamEnemy;

    private ButtonWindowClose ButtonClose;

	void Start()
	{
	    ButtonClose =GetComponentInChildren<ButtonWindowClose>();
	}

    void OnEnable()
    {
        TeamOwn.RepaintTeam(DataClub.instance.Id);
    }
	
	void Update()
	{
	}


    /// <summary>
    /// ButtonClose is found in Start, so this works only after Start has run. The previous window
    /// is hidden only when asked and only if it is active.
    /// </summary>
    public void SetPreviousWindow(GameObject previousWindow, bool HidePreviousWindow = false)
    {
        // устанавливаем предидущее окно для закрытия
        ButtonClose.SetPreviousWindow(previousWindow);
        // скрываем предидущее окно
        if (HidePreviousWindow && previousWindow.activeSelf)
       {
            previousWindow.SetActive(false);
    }
    }

    /// <summary>
    /// Устанвливает информацию по команде противника
    /// </summary>
    /// <param name="clubId">Id команды</param>
    public void SetEnemyTeam(long clubId)
    {
        TeamEnemy.RepaintTeam(clubId);
    }
}

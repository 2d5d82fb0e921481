using System;
using System.Linq;
using UnityEngine;


public class EventOnButton : MonoBehaviour
{
    private int subsCount;

    void Start() { }

    // Update is called once per frame
    void Update() { }


    /// <summary>
    /// Событие замены: находит запасного, которого нет на поле, и игрока основного состава, и проводит замену
    /// </summary>
    private void SubstitutionEvent()
    {
        long playerOffFieldId = -1;
        long playerSubstitutedId = -1;
        //Определение игроков, которые участвуют в замене.
        foreach (var player in DataFootballer.All.Where(f => DataClub.instance.Footballers.Contains(f.Key)))
        {
            // The last matching player in the loop wins for each role. A bench player not on the
            // field becomes the one coming on, and any other non-default, non-Res player becomes
            // the one going off.
            if (player.Value.PositionCurrent == FootballerPositions.Sub && !DataClub.instance.lastMatch.CurrentTactics.footballersOnField.ContainsKey(player.Value))
                try
                {
                    playerOffFieldId = player.Value.Id;
                }
                catch
                {
                    Debug.Log("Exception");
                }
            else if (player.Value.PositionCurrent != default(FootballerPositions) && player.Value.PositionCurrent != FootballerPositions.Res)
                try
                {
                    playerSubstitutedId = player.Value.Id;
                }
                catch
                {
                    Debug.Log("Exception");
                }
        }
        // -1 means no player was found; the swap happens only when both ids were set.
        if (playerOffFieldId != -1 && playerSubstitutedId != -1)
        {
            subsCount++;
            FootballManager.Instance.ApplySingleSubstitution(playerOffFieldId, playerSubstitutedId);
        }
    }

    /// <summary>
    /// Выдаёт красную карточку первому подходящему игроку основного состава и переводит его в резерв.
    /// </summary>
    private void RedCardEvent()
    {
        // FirstOrDefault on an empty match gives key 0, which the check below then skips.
        long footballerForRestId = DataFootballer.All.Where(f => DataClub.instance.Footballers.Contains(f.Key) &&
            f.Value.PositionCurrent != default(FootballerPositions) && f.Value.PositionCurrent != FootballerPositions.Res && f.Value.PositionCurrent != FootballerPositions.Sub).FirstOrDefault().Key;

        if (footballerForRestId > 0)
        {
            //Выдаём красную карточку
            DataFootballer.All[footballerForRestId].Card = CardState.Red;
            // The red card is applied before the move to Res, then the position change is sent.
            FootballManager.Instance.ApplyRedCard(footballerForRestId);

            //Переводим игрока в резерв и отправляем изменения
            DataFootballer.All[footballerForRestId].PositionCurrent = FootballerPositions.Res;
            FootballManager.Instance.ChangeFootballerPosition(true);
        }
    }
}

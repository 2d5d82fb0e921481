/*
 * Shows one match's result: both clubs, the score and, when an award object is given, a row of
 * bonus badges. MatchId is the state that both redraws, the Match property and GoToShowMatch
 * share. OnEnable redraws from MatchId and hides the bonus row, so the award overload has to run
 * after the window is already active or its bonuses are hidden again. WindowClose resets MatchId
 * to 0 so the next opening falls back to the last match.
 */
using Sfs2X.Entities.Data;
using UnityEngine;

public class AlertWindowMatch : MonoBehaviour
{
    public static AlertWindowMatch instance;
    public long MatchId;

    [SerializeField]
    private UILabel LabelScore;
    public UIClubEnemy ClubLeft;
    public UIClubEnemy ClubRight;
    public GameObject bonusPlace;
    public GameObject bonusPoints;
    public GameObject bonusMoney;
    public GameObject bonusMorale;
    public GameObject bonusForm;

    public UILabel LabelTimeBeforeNextMatch;

    /// <summary>
    /// Indexes DataMatch.All with MatchId narrowed to int; the parameterless redraw and
    /// GoToShowMatch check ContainsKey before reaching it.
    /// </summary>
    private DataMatch Match
    {
        get { return DataMatch.All[(int)MatchId]; }
    }

    private void OnEnable()
    {
        MatchRedraw();

    }

    /// <summary>
    /// The own club always goes on the left here, and the score puts ScoreOwn first, e.g. own 2 and
    /// enemy 1 give "2 : 1". The score is read through Match, which uses the MatchId set on the
    /// next line, so match must already be in DataMatch.All.
    /// </summary>
    public void MatchRedraw(DataMatch match, ISFSObject award = null)
    {
        MatchId = match.Id;

        DataClub klubEnemy;
        // TryGetValue leaves klubEnemy null when the opponent is not loaded, so ClubRight gets
        // null data instead of an exception being thrown.
        DataClub.All.TryGetValue(match.ClubEnemy, out klubEnemy);
        ClubRight.Data = klubEnemy;
        ClubLeft.Data = FootballManager.ClubCurrent;
        LabelScore.text = string.Format("{1} : {0}", Match.ScoreEnemy, Match.ScoreOwn);

        if (award != null)
        {
            // Для бонусов надо еще дополнительно в  UIGrid вызвать reposition после активации компонентов
            bonusPlace.SetActive(true);
            Debug.Log(award.GetDump());
            // Each of the four award keys follows the same rule: a missing key or a value of 0
            // hides its badge, and any other value shows it with the number. For example, points 0
            // and money 1500 show only the money badge.
            if (award.ContainsKey("points"))
            {
                long points = award.GetLong("points");
                if (points == 0) bonusPoints.SetActive(false);
                else
                {
                    bonusPoints.SetActive(true);
                    bonusPoints.GetComponentInChildren<UILabel>().text = points.ToString();
                }
            }
            else
            {
                bonusPoints.SetActive(false);
            }

            if (award.ContainsKey("form"))
            {
                int form = award.GetInt("form");
                if (form == 0) bonusForm.SetActive(false);
                else
                {
                    bonusForm.SetActive(true);
                    bonusForm.GetComponentInChildren<UILabel>().text = form.ToString();
                }
            }
            else
            {
                bonusForm.SetActive(false);
            }

            if (award.ContainsKey("morale"))
            {
                int morale = award.GetInt("morale");
                if (morale == 0) bonusMorale.SetActive(false);
                else
                {
                    bonusMorale.SetActive(true);
                    bonusMorale.GetComponentInChildren<UILabel>().text = morale.ToString();
                }
            }
            else
            {
                bonusMorale.SetActive(false);
            }

            if (award.ContainsKey("money"))
            {
                long money = award.GetLong("money");
                if (money == 0) bonusMoney.SetActive(false);
                else
                {
                    bonusMoney.SetActive(true);
                    // Money is the only bonus passed through Utils.ToHumanReadableString; the
                    // others show the raw number.
                    bonusMoney.GetComponentInChildren<UILabel>().text = Utils.ToHumanReadableString(money, false);
                }
            }
            else
            {
                bonusMoney.SetActive(false);
            }

            bonusPlace.GetComponent<UIGrid>().Reposition();
        }
        else
        {
            bonusPlace.SetActive(false);
        }

        if (klubEnemy != null && klubEnemy.Name == FootballManager.ClubCurrent.Name)
        {
            Debug.LogError("Enemy is me!");
        }
    }

    public void MatchRedraw()
    {
        bonusPlace.SetActive(false);
        // A MatchId of 0 means no match was chosen, so the club's last match is used; if lastMatch
        // is null, MatchId stays 0.
        if (MatchId == 0 && DataClub.instance.lastMatch != null) MatchId = DataClub.instance.lastMatch.Id;
        // Until the match list is loaded there is no match to draw.
        if (!DataMatch.All.ContainsKey((int)MatchId)) return;
        DataClub klubEnemy;
        DataClub.All.TryGetValue(Match.ClubEnemy, out klubEnemy);
        // In a guest arena the sides swap: the opponent goes on the left and ScoreEnemy comes
        // first, so the left score always belongs to the left club.
        if (Match.isGuestArena)
        {
            ClubLeft.Data = klubEnemy;
            ClubRight.Data = FootballManager.ClubCurrent;
            LabelScore.text = string.Format("{0} : {1}", Match.ScoreEnemy, Match.ScoreOwn);
        }
        else
        {
            ClubRight.Data = klubEnemy;
            ClubLeft.Data = FootballManager.ClubCurrent; 
            LabelScore.text = string.Format("{1} : {0}", Match.ScoreEnemy, Match.ScoreOwn);
        }

        if (klubEnemy != null && klubEnemy.clubId == FootballManager.ClubCurrent.clubId)
        {
            Debug.LogError("Enemy is me!");
        }

    }

    public void WindowClose()
    {
        // Clearing MatchId makes the next OnEnable show the last match rather than this one.
        MatchId = 0;
        this.gameObject.SetActive(false);
        UIAlert.instance.gameObject.SetActive(false);

        // The tutorial advances only when one exists and has passed step 0.
        if (UIGame.instance.tutorial != null && UIGame.instance.tutorial.animatedTutorial.lastStep > 0)
            UIGame.instance.tutorial.animatedTutorial.GoToNextStep();
    }

    public void GoToShowMatch()
    {
        // UIAlert is hidden even when the match is not in DataMatch.All and nothing is shown.
        if (DataMatch.All.ContainsKey((int)MatchId))
        {
            FootballManager.Instance.curMatch = DataMatch.All[(int)MatchId];
            FootballManager.Instance.ShowMatch();
        }
        UIAlert.instance.gameObject.SetActive(false);
    }
}

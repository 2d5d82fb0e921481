/*
 * Slide-in alert for the club's next match. MatchNextRedraw stores the match id, fills both club
 * widgets and activates the object; OnEnable then slides it in and starts a 30-second timer, and
 * Update counts that down before sliding the alert out. GoToShowMatch opens the stored match.
 */
using UnityEngine;

public class UICurrentMatchAlert : MonoBehaviour
{
    public static UICurrentMatchAlert instance;
    public UIClubEnemy ClubOwnNextMatch;
    public UIClubEnemy ClubEnemyNextMatch;
    private int matchId;

    //в случае долгой отрисовки окна сбрасываем его
    private float hideTimeout;

    public void Start()
    {
        // instance is set only when Start runs, so the object must be active once before other
        // code calls MatchNextRedraw through it.
        instance = this;
        this.gameObject.SetActive(false);
    }

    private void Animate(bool show = true)
    {
        UITweener[] tweeners = GetComponentsInChildren<UITweener>();
        UIWidget widget = GetComponent<UIWidget>();
        if (tweeners != null)
        {
            // Showing starts at x = widget width, to the right of the resting place, and each
            // TweenPosition runs from there to x = 0; a width of 400 slides from 400 to 0.
            if (show) transform.localPosition = new Vector3(widget.width, transform.localPosition.y, transform.localPosition.z);
            foreach (UITweener tw in tweeners)
            {
                if (tw.GetType() == typeof(TweenPosition))
                {
                    ((TweenPosition)tw).from = new Vector3(widget.width, transform.localPosition.y, transform.localPosition.z);
                    ((TweenPosition)tw).to = new Vector3(0, transform.localPosition.y, transform.localPosition.z);
                }
                if (show)
                {
                    // Clearing onFinished drops the deactivate callback left by an earlier hide,
                    // which would otherwise switch the alert off as soon as the slide-in ends.
                    tw.onFinished.Clear();
                    tw.PlayForward();
                    tw.ResetToBeginning();
                }
                else
                {
                    // Hiding plays the tweens backwards and deactivates the object only when they
                    // finish, so it stays visible during the slide-out.
                    EventDelegate.Add(tw.onFinished, this.deactivate);
                    tw.PlayReverse();
                }
            }
        }
        else
        {
            transform.localPosition = new Vector3(show ? 0 : widget.width, transform.localPosition.y, transform.localPosition.z);
            if (!show) this.gameObject.SetActive(false);
        }
    }


    private void deactivate()
    {
        this.gameObject.SetActive(false);
    }

    public void OnEnable()
    {
        Animate();
        // Each activation restarts the 30-second auto-hide.
        hideTimeout = 30f;
    }

    public void Update()
    {
        if (hideTimeout > 0)
        {
            hideTimeout -= Time.deltaTime;
            if (hideTimeout <= 0)
            {
                // The timed close is animated, so the object stays active until the reverse tweens
                // finish.
                WindowClose(true);
            }
        }
    }

    public void MatchNextRedraw(DataMatch _matchNext)
    {

        matchId = _matchNext.Id;
        DataClub klubEnemy;
        DataClub.All.TryGetValue(_matchNext.ClubEnemy, out klubEnemy);

        ClubEnemyNextMatch.Data = klubEnemy;
        ClubOwnNextMatch.Data = FootballManager.ClubCurrent;

        if (klubEnemy != null && klubEnemy.Name == FootballManager.ClubCurrent.Name)
        {
            Debug.LogError("Enemy is me!");
        }
        gameObject.SetActive(true);

    }

    public void MatchNextRedraw()
    {
        // Reads DataClub.instance.lastMatch, so lastMatch must be set before this is called.
        MatchNextRedraw(DataClub.instance.lastMatch);
    }

    public void WindowClose(bool animated = false)
    {
        if ( !animated)
        {
            this.gameObject.SetActive(false);
        }
        else
        {
            Animate(false);
        }
    }

    public void GoToShowMatch()
    {
        // The alert hides even when the match is not in DataMatch.All.
        if (DataMatch.All.ContainsKey(matchId))
        {
            FootballManager.Instance.curMatch = DataMatch.All[matchId];
            FootballManager.Instance.ShowMatch();
        }
        gameObject.SetActive(false);
    }
}

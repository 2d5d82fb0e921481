/*
 * Shows one calendar match: the two clubs with their scores or kick-off time, and an expandable
 * list of match events. Setting Data repaints the header. The toggle handler opens events only
 * once the match has started by server time, rebuilds the rows with RepaintEvents and raises
 * ToggleCommentEvent. Sides follow the venue: at a guest arena, the current club is drawn on the
 * right.
 */
using System;
using UnityEngine;

public class UIMatchInCalendar : MonoBehaviour
{
    public UIClubEnemy ClubLeft;
    public UILabel LabelScoreLeft;
    public UIClubEnemy ClubRight;
    public UILabel LabelScoreRight;
    public UIWidget header;
    public GameObject ObjectEvents;
    public UIGrid GridEvents;
    public GameObject PrefabEventOwn;
    public GameObject PrefabEventEnemy;

    private DataMatch _data;
    public DataMatch Data
    {
        get { return _data; }
        set
        {
            _data = value;
            Repaint();
        }
    }

    /// <summary>
    /// Whether the event list is open; RepaintEvents builds rows only while this is true.
    /// </summary>
    public bool IsShowingEvents;

    /// <summary>
    /// Raised after the toggle opens or closes the event list.
    /// </summary>
    public event Action<UIMatchInCalendar> ToggleCommentEvent;

    void Start ()
    {
        Repaint();
        RepaintEvents();
    }

    public void Repaint()
    {
        if (FootballManager.ClubCurrent == null || this._data == null)
        {
            return;
        }

        Debug.Log(_data.isGuestArena);

        // A match with no end time shows its start hour and minute in the two score labels instead
        // of a score.
        if (_data.DateTimeEnd == null)
        {
            LabelScoreLeft.text = _data.DateTimeStart.ToString("HH") + "ч";
            LabelScoreRight.text = _data.DateTimeStart.ToString("mm") + "м";

        }
        else
        {
            // Each score goes on its club's side: if the current club wins 2-1 away, the left
            // label reads 1 and the right reads 2.
            if (_data.isGuestArena)
            {
                LabelScoreRight.text = _data.ScoreOwn.ToString(Utils.CultureInvariant);
                LabelScoreLeft.text = _data.ScoreEnemy.ToString(Utils.CultureInvariant);
            }
            else
            {
                LabelScoreLeft.text = _data.ScoreOwn.ToString(Utils.CultureInvariant);
                LabelScoreRight.text = _data.ScoreEnemy.ToString(Utils.CultureInvariant);
            }
        }

        DataClub enemyClub;
        // A missing enemy club leaves enemyClub null, and that side keeps its previous Data.
        DataClub.All.TryGetValue(_data.ClubEnemy, out enemyClub);
        
        if (_data.isGuestArena)
        {
            if (enemyClub != null)
            {
                ClubLeft.Data = enemyClub;
            }
            ClubRight.Data = FootballManager.ClubCurrent;
        }
        else
        {
            if (enemyClub != null)
            {
                ClubRight.Data = enemyClub;
            }
            ClubLeft.Data = FootballManager.ClubCurrent;
        }
        ClubRight.Repaint();
        ClubLeft.Repaint();
    }

    public void RepaintEvents()
    {
        // Old rows are destroyed first so that rebuilding does not duplicate events.
        foreach (Transform tr in GridEvents.GetChildList())
        {
            NGUITools.Destroy(tr.gameObject);
        }

        NGUITools.SetActive(ObjectEvents, IsShowingEvents);

        {
            if (IsShowingEvents)
            {
                if (FootballManager.ClubCurrent == null || _data == null || !IsShowingEvents)
                {
                    return;
                }



                int i = 0;
                foreach (DataMatchEvent item in _data.Events)
                {
                    // The XOR picks the prefab by screen side, not by club. An own club event at
                    // home or an enemy event away both use PrefabEventOwn, the left-hand club's
                    // prefab.
                    GameObject row = Instantiate(item.ClubId == FootballManager.ClubCurrent.Id ^ _data.isGuestArena ? PrefabEventOwn : PrefabEventEnemy);
                    Transform tr = row.transform;
                    GridEvents.AddChild(tr);
                    tr.localScale = Vector3.one;
                    UIMatchEvent matchEvent = row.GetComponent<UIMatchEvent>();
                    // The flags are set before the row's Start runs, because Start reads them to
                    // hide the end connectors.
                    matchEvent.first = i == 0;
                    matchEvent.last = i == _data.Events.Count - 1;
                    matchEvent.Data = item;

                    i++;
                }
            }
        }
        GridEvents.Reposition();

        UIWidget widget = gameObject.GetComponent<UIWidget>();

        // Places the grid below the header, shifted right by half the header width and down by
        // half a cell: a header at y 0 with height 40 and a cell height of 60 gives y -70.
        GridEvents.transform.localPosition = new Vector3(header.transform.localPosition.x + header.width/2, 
            header.transform.localPosition.y - header.height -  GridEvents.cellHeight * 0.5f, 0);
    }

    public void OnToggleEvents()
    {
        // Before the match starts by server time, the toggle is forced back off.
        if (_data != null && _data.DateTimeStart <= SmartFoxConnector.ServerTime)
        {
            // Acts only on a real change, so setting the same value again neither rebuilds the
            // rows nor raises the event.
            if (IsShowingEvents != UIToggle.current.value)
            {
                IsShowingEvents = UIToggle.current.value;
                RepaintEvents();

                if (ToggleCommentEvent != null)
                {
                    ToggleCommentEvent(this);
                }
            }
        }
        else
        {
            UIToggle.current.value = false;
            if (_data != null) Debug.LogWarning("time " + _data.DateTimeStart + " " + SmartFoxConnector.ServerTime);
        }
    }

    public void ShowMatch()
    {
        // Stores this match as the current one before switching to the cup page.
        FootballManager.Instance.curMatch = _data;
        UIPageTournament.instance.GoToCup();
    }
}

/*
 * Shows one football match on a tournament page: the clubs' names, logos and flags, the score, the
 * minute and half, the weather, the possession, pass and shot bars, player ratings, commentary and
 * highlight events. On Start and OnEnable the match is taken from FootballManager's current match,
 * or else the club's last match. Repaint then pushes its data into the widgets. While the page is
 * enabled, DataMatch.MatchUpdatedEvent and the base class's match callbacks trigger repaints.
 * Comment and highlight rows are updated in place: rows still present in the match are kept, stale
 * ones are destroyed, and new ones are stacked by accumulating widget heights. Host and guest
 * widgets are swapped by isGuestArena so the player's club can sit on either side.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;


public class UIPageTournamentPageCup : UIEventListenerForm
{
    public UITabManager TabManager;

    #region Properties
    public UILogo LogoClubHost;
    public UISprite SpriteCountryClubHost;
    public UILabel LabelClubNameHost;
	
	public UILogo LogoClubGuest;
	public UISprite SpriteCountryClubGuest;
	public UILabel LabelClubNameGuest;

    public UIProgressBar ProgressMatch;
    public UILabel LabelMatchMinute;
    public UILabel LabelMatchResult;
    public UILabel LabelMatchTime;
	public UIProgressBar ProgressMatchTime;
    public UILabel LabelMatchWeather;
	public UISprite SpriteMatchWeather;

    public GameObject PrefabComment;
    public UITable TableComments;
	public Transform CommentsRoot;

    public UIProgressBar ProgressBarPosession;
    public UILabel LabelPosessionHost;
    public UILabel LabelPosessionGuest;

    public UIProgressBar ProgressBarPass;
    public UILabel LabelPassHost;
    public UILabel LabelPassGuest;

    public UIProgressBar ProgressBarShot;
    public UILabel LabelShotHost;
    public UILabel LabelShotGuest;

	public GameObject PrefabFootballer;
	public UIGrid GridFootballersHost;
	public UIGrid GridFootballersGuest;

    public GameObject PrefabEventHost;
    public GameObject PrefabEventGuest;
    public UIGrid GridEvents;
	public Transform HighlightsRoot;
    #endregion

    /// <summary>
    /// Backing field; assign through _match so that switching to a different match clears the
    /// comment and highlight rows.
    /// </summary>
    DataMatch __match;
	private DataMatch _match
    {
	    get
	    {
	        return __match;
	    }
	    set
	    {
            // Rows are cleared when either match is null or the ids differ. Reassigning the same
            // id, such as a fresher copy from DataMatch.All, keeps the rows so RepaintComments and
            // RepaintHighlights can reuse them.
            if (__match == null || value == null || __match.Id != value.Id)
            {
                cleanUp();
            }

            __match = value;
        }
    }

    /// <summary>
    /// Unity's Destroy only takes effect at the end of the frame, so DetachChildren empties both
    /// roots at once. Without it, a repaint in the same frame would still count and enumerate the
    /// dying rows.
    /// </summary>
    private void cleanUp()
    {
        foreach (Transform transform in CommentsRoot)
        {
            Destroy(transform.gameObject);
        }
        CommentsRoot.DetachChildren();

        foreach (Transform child in HighlightsRoot)
        {
            Destroy(child.gameObject);
        }
        HighlightsRoot.DetachChildren();
    }

    /// <summary>
    /// Resolves the match through DataMatch.All by id, so the page holds the registry instance
    /// rather than the reference kept by FootballManager or DataClub. TabManager is looked up
    /// before the first Repaint.
    /// </summary>
    private void Start()
    {
        if (FootballManager.Instance.curMatch != null)
        {
            _match = DataMatch.All[FootballManager.Instance.curMatch.Id];
        }
        else if (DataClub.instance.lastMatch != null)
        {
            _match = DataMatch.All[DataClub.instance.lastMatch.Id];
        }

        AdditionalInitialization();

        Repaint();
    }

    private void Update()
    {
    }

    /// <summary>
    /// Subscribes before painting so no update is missed. cleanUp runs every time, so the rows are
    /// rebuilt from scratch whenever the page is shown. Unlike Start, it takes the match references
    /// directly instead of going through DataMatch.All.
    /// </summary>
    protected override void OnEnable()
    {
        DataMatch.MatchUpdatedEvent += DataMatchOnMatchUpdatedEvent;

        cleanUp();
		if (FootballManager.Instance.curMatch != null) {
			_match = FootballManager.Instance.curMatch;
			Repaint ();
		} else if (DataClub.instance.lastMatch != null) {
            _match = DataClub.instance.lastMatch;
			Repaint();
		}

		base.OnEnable();

        ListenToMatchStartEnd = ListenToMatchChanges = true;
    }

	/// <summary>
	/// Unsubscribes to match OnEnable, so a hidden page receives no match updates.
	/// </summary>
	protected override void OnDisable()
	{
        DataMatch.MatchUpdatedEvent -= DataMatchOnMatchUpdatedEvent;

	    base.OnDisable();
	}

	/// <summary>
	/// Switches to the incoming match when none is shown, when the incoming one starts later, or
	/// when the shown one reports IsOld, and it records the registry copy as the club's last match.
	/// For example, a page showing a 15:00 match that receives an update for an 18:00 match
	/// switches to it and repaints. Updates for any other id are only logged.
	/// </summary>
	private void DataMatchOnMatchUpdatedEvent(DataMatch dataMatch)
	{
		if (_match == null || _match.DateTimeStart < dataMatch.DateTimeStart || _match.IsOld())
		{
			Debug.LogError("old match. Rewriting from DataMatch");
			_match = dataMatch;
		    DataClub.instance.lastMatch = DataMatch.All[_match.Id];
		}

        if (_match.Id == dataMatch.Id)
        {
            Repaint();
        }

	    else
	    {
	        Debug.LogError("Current matchId = " + _match.Id + "; dataMatchId = " + dataMatch.Id);
	    }

        Debug.LogWarning("update");
    }

    /// <summary>
    /// Does nothing until both a match and a current club exist. The branch below binds own and
    /// enemy widget roles to the guest or host widgets. When the player's club plays away, its
    /// name, logo, stats labels and event prefab go on the guest side.
    /// </summary>
    private void Repaint()
    {
        if (_match == null) return;
        if (FootballManager.ClubCurrent == null) return;

        UILogo logoOwn;
		UISprite spriteCountryOwn;
		UILabel labelClubOwn;
		UILogo logoEnemy;
		UISprite spriteCountryEnemy;
		UILabel labelClubEnemy;
		UILabel labelPosessionOwn;
		UILabel labelPosessionEnemy;
		UILabel labelPassOwn;
		UILabel labelPassEnemy;
		UILabel labelShotOwn;
		UILabel labelShotEnemy;
		GameObject prefabEventOwn;
		GameObject prefabEventEnemy;

        if (_match.isGuestArena)
        {
            logoOwn = LogoClubGuest;
			spriteCountryOwn = SpriteCountryClubGuest;
			labelClubOwn = LabelClubNameGuest;

			logoEnemy = LogoClubHost;
			spriteCountryEnemy = SpriteCountryClubHost;
            labelClubEnemy = LabelClubNameHost;

            labelPosessionOwn = LabelPosessionGuest;
			labelPosessionEnemy = LabelPosessionHost;

            labelPassOwn = LabelPassGuest;
			labelPassEnemy = LabelPassHost;

            labelShotOwn = LabelShotGuest;
			labelShotEnemy = LabelShotHost;

            prefabEventOwn = PrefabEventGuest;
            prefabEventEnemy = PrefabEventHost;
        }
        else
        {
            logoOwn = LogoClubHost;
			spriteCountryOwn = SpriteCountryClubHost;
			labelClubOwn = LabelClubNameHost;

			logoEnemy = LogoClubGuest;
			spriteCountryEnemy = SpriteCountryClubGuest;
			labelClubEnemy = LabelClubNameGuest;

            labelPosessionOwn = LabelPosessionHost;
			labelPosessionEnemy = LabelPosessionGuest;

            labelPassOwn = LabelPassHost;
			labelPassEnemy = LabelPassGuest;

            labelShotOwn = LabelShotHost;
			labelShotEnemy = LabelShotGuest;

            prefabEventOwn = PrefabEventHost;
            prefabEventEnemy = PrefabEventGuest;
		}

		labelClubOwn.text = FootballManager.ClubCurrent.Name;
		// The country sprite name is the numeric value of the Country enum, formatted invariantly.
		spriteCountryOwn.spriteName = ((int)FootballManager.ClubCurrent.Country).ToString(Utils.CultureInvariant);

		logoOwn.own = true;
		logoOwn.Repaint();

		logoEnemy.own = false;

        DataClub clubEnemy;
        // Comments, the enemy logo, highlights, ratings and stat bars are painted only when the
        // enemy club is found in DataClub.All. Otherwise only the time, score and weather below
        // are refreshed.
        if (DataClub.All.TryGetValue(_match.ClubEnemy, out clubEnemy))
        {
            RepaintComments();

            DataClub.All.TryGetValue(clubEnemy.clubId, out logoEnemy._club);
            logoEnemy.Repaint();

            RepaintHighlights(prefabEventOwn, prefabEventEnemy);
            labelClubEnemy.text = clubEnemy.Name;
            spriteCountryEnemy.spriteName = ((int)clubEnemy.Country).ToString(Utils.CultureInvariant);

            RepaintFootballersInRatings(true);
            RepaintFootballersInRatings(false);

            RepaintProgressBar(ProgressBarPosession, labelPosessionOwn, labelPosessionEnemy, _match.Possession);
            RepaintProgressBar(ProgressBarShot, labelShotOwn, labelShotEnemy, _match.AccuracyShot);
            RepaintProgressBar(ProgressBarPass, labelPassOwn, labelPassEnemy, _match.AccuracyPass);
        }

        string matchTime = string.Empty;
		// Maps the minute to a phase: 0–44 first half, exactly 45 "Timeout", 46–89 second half,
		// exactly 90 "End time", above 90 additional time. A negative minute leaves the label
		// empty.
		if (_match.Minute >= 0 && _match.Minute < 45)
        {
            matchTime = "First half";
        }
        else if (_match.Minute == 45)
        {
            matchTime = "Timeout";
        }
        else if (_match.Minute >= 45 && _match.Minute < 90)
        {
            matchTime = "Second half";
        }
        else if (_match.Minute == 90)
        {
            matchTime = "End time";
        }
        else if (_match.Minute > 90)
        {
            matchTime = "Additional time";
        }
        LabelMatchTime.text = matchTime;

        // The score always reads host first. If the own club is away with 2 goals to the enemy's
        // 1, the label shows "1 : 2".
        if (_match.isGuestArena)
        {
            LabelMatchResult.text = string.Format("{1} : {0}", _match.ScoreOwn.ToString(Utils.CultureInvariant),
                _match.ScoreEnemy.ToString(Utils.CultureInvariant));
        }
        else
        {
            LabelMatchResult.text = string.Format("{0} : {1}", _match.ScoreOwn.ToString(Utils.CultureInvariant),
                _match.ScoreEnemy.ToString(Utils.CultureInvariant));
        }
        LabelMatchMinute.text = _match.Minute.ToString(Utils.CultureInvariant);
		// The minute is a fraction of 90 and is not clamped here, so minute 45 gives 0.5 and
		// minute 93 gives about 1.033.
		ProgressMatchTime.value = (float)_match.Minute / 90;
        LabelMatchWeather.text = _match.Weather.ToString();
		SpriteMatchWeather.spriteName = _match.GetSpriteNameWeather();

        // Copies the possession bar, which is already oriented host-left. If the enemy club was
        // not found, this keeps the bar's previous value.
        ProgressMatch.value = ProgressBarPosession.value;
    }

	/// <summary>
	/// Fills the rating grid for one side with the footballers in that side's historical positions.
	/// It first makes the grid's row count equal the number of positions. Rows whose Data is still
	/// a key in positions only refresh their rating. Footballers not yet shown are then written, in
	/// dictionary enumeration order, into the rows that had no matching data.
	/// </summary>
	private void RepaintFootballersInRatings(bool own)
	{
		List<Transform> footballersTransforms;
		List<long> footballersIds;
		UIGrid footballersGridParent;
		int footballersCount = 0;
		Dictionary<FootballerHistorical, FootballerPositions> positions;

		// Collecting data from needed parties
		List<UIFootballerRating> footballersRatingsWithNoInfoAboutIt = new List<UIFootballerRating>();
		List<string> footballersNamesToAdd = new List<string>();
		List<string> footballersNamesAdded = new List<string>();

		if (own)
		{
			footballersIds = FootballManager.ClubCurrent.FootballersWithoutTransferOnes;
			positions = _match.PositionsHistoricalOwn;
		}
		else
		{
			footballersIds = _match.clubEnemy.Footballers;
			positions = _match.PositionsHistoricalEnemy;
		}

		footballersCount = positions.Count;
		// Picks the grid by XOR: own at home or enemy when the own club is away gives the host
		// grid. Own away or enemy when the own club is at home gives the guest grid.
		if (own ^ _match.isGuestArena)
		{
			footballersGridParent = GridFootballersHost;
		}
		else
		{
			footballersGridParent = GridFootballersGuest;
		}
		footballersTransforms = footballersGridParent.GetChildList();
		if (positions.Count != footballersTransforms.Count)
		{
			SetEqualNumberOfFootballersAndRatings(positions.Count, footballersTransforms, footballersGridParent);
			// Rows are fetched again because SetEqualNumberOfFootballersAndRatings has just added
			// or destroyed children.
			footballersTransforms = footballersGridParent.GetChildList();
		}

		// Dead end error
		if (positions.Count != footballersTransforms.Count)
		{
			Debug.LogError("count error");
		}

		foreach (Transform footballerTransform in footballersTransforms)
		{
			UIFootballerRating footballerRating = footballerTransform.GetComponent<UIFootballerRating>();

			// если футболист существует и рейтинг его находится в положении
			if (footballerRating.Data != null && positions.ContainsKey(footballerRating.Data))
			{
				footballerRating.RepaintRating();
				// Placement is tracked by Name, not by reference. Two footballers with the same
				// name count as one already shown, so the second is not written into a free row.
				footballersNamesAdded.Add(footballerRating.Data.Name);
			}

			// если футболист устарел или его нет, а рейтинг указывает на него
			else
			{
				footballersRatingsWithNoInfoAboutIt.Add(footballerRating);
			}
		}

		int counter = 0;
	    foreach (KeyValuePair<FootballerHistorical, FootballerPositions> historicalPosition in positions)
	    {
			// если состав футболиста в рейтинг составе не определен
			if (!footballersNamesAdded.Contains(historicalPosition.Key.Name))
			{
                // Each unplaced footballer takes the next row that lacked valid data, in order.
                // This indexing assumes there are at least as many such rows as unplaced
                // footballers.
                footballersRatingsWithNoInfoAboutIt[counter].Data = historicalPosition.Key; // записать футболиста в рейтинг
                footballersRatingsWithNoInfoAboutIt[counter].Repaint(); // обновить строку
                counter++; // шагнуть дальше по списку рейтингов
            }
	    }
	}

    /// <summary>
    /// Grows the grid by instantiating PrefabFootballer through gridParent.AddChild, resetting each
    /// new row's scale to one after reparenting. Otherwise it removes rows from the end: with 11
    /// positions and 14 rows, indices 13, 12 and 11 are destroyed.
    /// </summary>
    private void SetEqualNumberOfFootballersAndRatings(int footballersCount, List<Transform> transforms, UIGrid gridParent)
	{
	    if (footballersCount > transforms.Count)
	    {
	        for (int i = transforms.Count; i < footballersCount; i++)
	        {
	            GameObject go = Instantiate(PrefabFootballer);
	            Transform trans = go.transform;
	            gridParent.AddChild(trans);
	            trans.localScale = Vector3.one;
	        }
	    }

	    else
	    {
	        for (int i = (transforms.Count - 1); i >= footballersCount; i--)
	        {
	            NGUITools.Destroy(transforms[i].gameObject);
	        }
	    }
	}

	private void RepaintComments()
	{
		float containersSumPosition = 0;

		// If the held match has no comments but the registry copy does, the page switches to the
		// registry copy. The id is the same, so the setter keeps the existing rows.
		if (_match.Comments.Count == 0 && DataMatch.All[_match.Id].Comments.Count != 0)
		{
            _match = DataMatch.All[_match.Id];
        }

		// Kept rows are keyed by their data's GetHashCode. Hashtable.Add throws ArgumentException
		// if two kept rows' data share a hash code.
		Hashtable existingCommentTransforms = new Hashtable();
		if (CommentsRoot.childCount > 0)
		{
		    foreach (Transform child in CommentsRoot)
		    {
		        var uiMatchComment = child.GetComponent<UIMatchComment>();
                if (uiMatchComment)
                {
                    if (_match.Comments.Contains(uiMatchComment.Data) == false)
                    {
                        Destroy(child.gameObject);
                    }

                    else
                    {
                        existingCommentTransforms.Add(uiMatchComment.Data.GetHashCode(), child);
                    }
                }
		    }
		}

		// Sums the Container heights of kept rows so new rows stack after them. For example, kept
		// heights 40 and 60 give 100, and a new row of height 30 is then placed at y 130.
		for (int i = 0; i < _match.Comments.Count; i++)
		{
			DataMatchComment comment = _match.Comments.ToArray()[i];
			
			if (existingCommentTransforms.ContainsKey(comment.GetHashCode()))
			{
				var transform = existingCommentTransforms[comment.GetHashCode()] as Transform;
				Transform container = transform.FindChild("Container");
			    if (container)
			    {
			        var widget = container.GetComponent<UIWidget>();
			        if (widget)
			        {
			            containersSumPosition += widget.height;
			        }
			    }
			}
		}

		int counter = 0;
		for (int i = 0; i < _match.Comments.Count; i++)
		{
			DataMatchComment comment = _match.Comments.ToArray()[i];

			if (existingCommentTransforms.ContainsKey(comment.GetHashCode()))
			{
				continue;
			}

		    GameObject go = Instantiate(PrefabComment);
		    Transform trans = go.transform;
		    trans.parent = CommentsRoot;
			trans.localScale = Vector3.one;
		    trans.name = "Comment " + comment.Minute;

		    UIMatchComment uiMatchComment = trans.GetComponent<UIMatchComment>();
		    uiMatchComment.Data = comment;
		    uiMatchComment.Repaint();

			UIWidget widget = uiMatchComment.transform.FindChild("Container").GetComponent<UIWidget>();
			// Update is called directly before the height is read, so the sum uses the new row's
			// current size.
			widget.Update();
			containersSumPosition += widget.height;
			// Each new row sits at the running total including its own height, so rows are placed
			// in the order of _match.Comments.
			trans.localPosition = new Vector3(0, containersSumPosition, 0);

			counter++;
		}

		// Recenters the scroll view only when at least one row was added, so the view does not
		// jump when nothing is new.
		if (counter > 0)
		{
			ScrollToLastComment scroll = CommentsRoot.GetComponent<ScrollToLastComment>();
			if (scroll)
			{
				scroll.Recenter();
			}
		}
	}

	/// <summary>
	/// Follows RepaintComments, with three differences: heights are read from the widget on the row
	/// itself, not a Container child; the prefab depends on which club the event belongs to; and
	/// the rows get Data but no Repaint call. The parameters are the side-resolved prefabs chosen
	/// in Repaint.
	/// </summary>
	private void RepaintHighlights(GameObject PrefabEventOwn, GameObject PrefabEventEnemy)
	{
		float containersSumPosition = 0;

		Hashtable existingEventTransforms = new Hashtable();
		if (HighlightsRoot.childCount > 0)
		{
		    foreach (Transform child in HighlightsRoot)
		    {
		        var uiMatchEvent = child.GetComponent<UIMatchEvent>();
                if (uiMatchEvent)
                {
                    if (_match.Events.Contains(uiMatchEvent.Data) == false)
                    {
                        Destroy(child.gameObject);
                    }

                    else
                    {
                        existingEventTransforms.Add(uiMatchEvent.Data.GetHashCode(), child);
                    }
                }
		    }
		}

		for (int i = 0; i < _match.Events.Count; i++)
		{
			DataMatchEvent matchEvent = _match.Events.ToArray()[i];
			
			if (existingEventTransforms.ContainsKey(matchEvent.GetHashCode()))
			{
				var trans = existingEventTransforms[matchEvent.GetHashCode()] as Transform;
				var widget = trans.GetComponent<UIWidget>();
			    if (widget)
			    {
			        containersSumPosition += widget.height;
			    }
			}
		}

		int counter = 0;
		for (int i = 0; i < _match.Events.Count; i++)
		{
			DataMatchEvent item = _match.Events.ToArray()[i];

			if (existingEventTransforms.ContainsKey(item.GetHashCode()))
			{
				continue;
			}

		    GameObject go;
		    // Events whose ClubId is the current club use the own prefab; all others use the enemy
		    // prefab.
		    if (item.ClubId == FootballManager.ClubCurrent.Id)
		    {
		        go = Instantiate(PrefabEventOwn);
		    }
		    else
		    {
		        go = Instantiate(PrefabEventEnemy);
		    }
            Transform trans = go.transform;
            trans.parent = HighlightsRoot;
            trans.localScale = Vector3.one;
            trans.name = "Event " + item.Minute;

            UIMatchEvent uiMatchEvent = trans.GetComponent<UIMatchEvent>();
            uiMatchEvent.Data = item;

            UIWidget widget = uiMatchEvent.GetComponent<UIWidget>();
            widget.Update();
            containersSumPosition += widget.height;
            trans.localPosition = new Vector3(0, containersSumPosition, 0);

            counter++;
        }

		if (counter > 0)
		{
			ScrollToLastComment scroll = HighlightsRoot.GetComponent<ScrollToLastComment>();
			if (scroll)
			{
				scroll.Recenter();
			}
		}
	}
	#region Other
	/// <summary>
	/// Hiding this page runs OnDisable, which unsubscribes from match updates until the page is
	/// shown again.
	/// </summary>
	public void GotoSubstitutions()
	{
		MatchSubsWindow.SetActive(true);
		gameObject.SetActive(false);
	}

    public void ShowMatchStartWindow()
    {
        DataMatch.StartMatch();
    }

    private void AdditionalInitialization()
    {
        // Looks the object up by name. If no WndIngame object exists, Find returns null and the
        // GetComponent call throws NullReferenceException.
        TabManager = GameObject.Find("WndIngame").GetComponent<UITabManager>();
    }

    [SerializeField] private GameObject GoToMatchSubsBtn;
    [SerializeField] private GameObject MatchSubsWindow;

    /// <summary>
    /// Substitutions are allowed from minute 0 through 89. SetActive is called only when the state
    /// actually changes.
    /// </summary>
    private void CheckSubsButtonVisibility(int matchMinute)
    {
        var subsAllowed = matchMinute >= 0 && matchMinute < 90;

        if (GoToMatchSubsBtn.activeSelf != subsAllowed)
        {
            GoToMatchSubsBtn.SetActive(subsAllowed);
        }
    }
	#endregion

	#region Event handlers
	/// <summary>
	/// Start and end of a match repaint the whole page.
	/// </summary>
	protected override void OnMatchStart()
	{
		Repaint ();
	}

	protected override void OnMatchEnd()
	{
		Repaint ();
	}

    /// <summary>
    /// The value is the own club's percentage, and the bar fills from the host side. With own
    /// possession 60 away from home, the bar is 0.4, the own label shows "60" and the enemy label
    /// "40". The labels need no swap here because Repaint passes side-resolved labels. A value
    /// above 100 yields a bar of 0 and a negative enemy label.
    /// </summary>
    private void RepaintProgressBar(UIProgressBar bar, UILabel ownLabel, UILabel enemyLabel, byte value)
    {

		if (_match.isGuestArena)
		{
			bar.value = Mathf.Clamp01((float)(100 - value) / 100);
		}
		else
		{
		    bar.value = Mathf.Clamp01((float) value/100);
		}
        ownLabel.text = value.ToString(Utils.CultureInvariant);
        enemyLabel.text = string.Format("{0}", (100 - value).ToString(Utils.CultureInvariant));
    }
	#region Event handlers
	/// <summary>
	/// These notifications leave the page unchanged. Ratings are refreshed through OnRatingChanged,
	/// and everything else through match updates.
	/// </summary>
	protected override void OnSubFromServer()
	{
	}

	protected override void OnSubsConfirmationFromServer()
	{
	}

	protected override void OnSchemeConfirmationFromServer()
	{
	}

	protected override void OnTacticsConfirmationFromServer()
	{
	}

	protected override void OnRedCard()
	{
	}

	protected override void OnYellowCard()
	{
	}

	protected override void OnInjure()
	{

	}

	protected override void OnFootballerPositionChangedAfterRedCard()
	{
	}

	protected override void OnFootballerPositionChanged()
	{
	}

	/// <summary>
	/// events when rating changed for one of footballers during a match
	/// </summary>
	/// <param name="own">true - when rating is for footballer in player's club </param>
	protected override void OnRatingChanged(bool own)
	{
        // Rebuilds only the side that was reported, using the same own/isGuestArena grid choice.
        RepaintFootballersInRatings(own);
	}
	#endregion
	#endregion
}

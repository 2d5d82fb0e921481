/*
 * Match-time tactics page of a tournament that edits the lineup in
 * DataClub.instance.lastMatch.CurrentTactics and counts substitutions against a limit of three.
 * ArrangeFootballersOnField snapshots field and bench, and SelectedSubstitution classifies each
 * swap against those snapshots, recording it in CurrentTactics with a count change of +1, 0 or -1.
 * Save applies pending substitutions. Cancel, or leaving the page while it is not locked, discards
 * them and resets the local counter. Server events mostly trigger a redraw.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIPageTournamentPageMatchTactics : PageTacticsTemplate
{
    const int TotalSubsAllowed = 3;

    /// <summary>
    /// Counts substitutions made on this page since the last save, cancel or server confirmation,
    /// on top of those already counted in CurrentTactics.
    /// </summary>
    int SubsMade = 0;

    [SerializeField]
    UILabel SubsLeftLabel;

    /// <summary>
    /// Example: 1 counted in CurrentTactics plus 1 local leaves 3 - 1 - 1 = 1.
    /// </summary>
    int SubsLeft { get { return TotalSubsAllowed - DataClub.instance.lastMatch.CurrentTactics.SubsMade - SubsMade; } }
    bool CanMakeSub { get { return SubsLeft > 0; } }
    /// <summary>
    /// Equality passes: 2 counted plus 1 local is 3, which is still allowed.
    /// </summary>
    bool TotalSubsCountIsOk { get { return TotalSubsAllowed >= DataClub.instance.lastMatch.CurrentTactics.SubsMade + SubsMade; } }
    /// <summary>
    /// When locked, substitutions and the team tactics button are ignored, and leaving the page
    /// keeps unsaved substitutions.
    /// </summary>
    bool Locked { get { return DataClub.instance.lastMatch.CurrentTactics.LockedForScheme || DataClub.instance.lastMatch.CurrentTactics.LockedForSubs; } }

    void Update()
    {
    }

    protected override void Initialization()
    {
        base.Initialization();
    }

    protected override void Awake()
    {
        base.Awake();
        // Set after base.Awake and before OnEnable runs, so the base class subscribes to in-match
        // events whatever the inspector says.
        ListenToMatchChanges = true;
    }

    protected override void Start()
    {
        base.Start();
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        TabManagerParent.Current = 6;

        // An empty field list means the current tactics were never filled, so they are initialised
        // on first show.
        if (DataClub.instance.lastMatch.CurrentTactics.footballersOnField.Count == 0)
            DataClub.instance.lastMatch.CurrentTactics.Init();
    }

    protected override void ClubUpdated(int id, int idOld, bool isOk)
    {
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        if (!Locked)
        {
            DataClub.instance.lastMatch.CurrentTactics.ClearUnsavedSubs();
            SubsMade = 0;
        }
    }

    protected override void ArrangeFootballersOnField()
    {
        // The snapshots are copies, so later edits to CurrentTactics do not change them.
        _footballersFieldOld = new Dictionary<DataFootballer, FootballerPositions>(DataClub.instance.lastMatch.CurrentTactics.footballersOnField);
        _footballersSubstOld = new Dictionary<DataFootballer, FootballerPositions>(DataClub.instance.lastMatch.CurrentTactics.footballersSubs);

        // Entries of footballersDeleted count as field players in the snapshot; a footballer in
        // both dictionaries would make Add throw for the duplicate key.
        foreach (var item in DataClub.instance.lastMatch.CurrentTactics.footballersDeleted)
        {
            _footballersFieldOld.Add(item.Key, item.Value);
        }
    }

    public override void OnSaveClicked()
    {
        // Substitutions are saved first and the button state is refreshed last.
        SaveSubs();
        SaveScheme();
        CheckChanges();
    }
    public override void OnCancelClicked()
    {
        DataClub.instance.lastMatch.CurrentTactics.CancelUnsavedChanges();
        SubsMade = 0;
        Repaint();
    }

    void SaveSubs()
    {
        // Pending substitutions are applied only while the total stays within the limit.
        if (TotalSubsCountIsOk && DataClub.instance.lastMatch.CurrentTactics.HasUnsavedSubs)
        {
            DataClub.instance.lastMatch.CurrentTactics.ApplySubstitutions();
        }
    }

    void SaveScheme()
    {
        if(DataClub.instance.lastMatch.CurrentTactics.HasUnsavedScheme)
        {
        }
    }

    public override void OnCancelFormationClicked()
    {
        DataClub.instance.lastMatch.CurrentTactics.CancelUnsavedChanges();
        base.OnCancelFormationClicked();
        SubsMade = 0;
        // The label is updated directly because no Repaint follows here.
        SubsLeftLabel.text = SubsLeft.ToString();
    }

    protected override void Repaint()
    {
        base.Repaint();
        SubsLeftLabel.text = SubsLeft.ToString();
    }

    protected override void RefillField()
    {
        bool freshDataFound = true;
        if (freshDataFound)
        {
            Placer.Scheme = _scheme;
            Placer.Reposition(true);
            // Each placer slot takes the first footballer in the copy whose stored position equals
            // the slot's, and a matched footballer leaves the copy so it fills at most one slot.
            var copy = new Dictionary<DataFootballer, FootballerPositions>(_footballersField);
            //хером тянул таскать old-листы и по старинке вывожу на поле людей по их позициям
            foreach (UIFootballerPosition position in Placer.Positions)
            {
                foreach (var pair in copy)
                {
                    var data = pair.Key;
                    if (position.Position != pair.Value) continue;
                    {
                        position.Data = data;
                        // The removal from copy is followed at once by break, so enumeration of
                        // the changed dictionary does not continue.
                        copy.Remove(data);
                        break;
                    }
                }
            }
            // Footballers left without a matching slot move from the field to the bench as Sub;
            // with two footballers sharing one slot's position, the second ends up on the bench.
            foreach (var pair in copy)
            {
                _footballersField.Remove(pair.Key);
                _footballersSubst.Add(pair.Key, FootballerPositions.Sub);
            }

        }
    }

    protected override void SelectionChanged(UIFootballerPosition footballerPosition)
    {
        // When the selected field slot holds a red-carded footballer and the clicked slot holds
        // one too, the two swap positions and the move is recorded without using up a
        // substitution.
        if (_fieldPositionCurrentSelected != null && _fieldPositionCurrentSelected.Data != null && _fieldPositionCurrentSelected.Data.Card == CardState.Red && footballerPosition.Data != null)
        {
            var formerId = _fieldPositionCurrentSelected.Data.Id;
            var newId = footballerPosition.Data.Id;

            // The red-carded footballer must be present in footballersDeleted, otherwise this
            // lookup throws; the position stored there goes to the clicked footballer.
            var lastPos = DataClub.instance.lastMatch.CurrentTactics.footballersDeleted[_fieldPositionCurrentSelected.Data];

            _footballersField[_fieldPositionCurrentSelected.Data] = _footballersField[footballerPosition.Data];
            _footballersField[footballerPosition.Data] = lastPos;

            AddSub(formerId, newId, 0);

            CheckChanges();

            Repaint();
        }
        base.SelectionChanged(footballerPosition);
    }
    public override void SelectedSubstitution()
    {
        if (Locked) return;
        if (_fieldPositionCurrentSelected == null || _fieldPositionCurrentSelected.Data == null)
        {
            Debug.LogError("Чувак, у тебя играет несуществующий игрок, так быть не может ни за что и никогда!");
            return;
        }
        // A red-carded footballer is not substituted here; SelectionChanged handles that case.
        if (_fieldPositionCurrentSelected.Data.Card == CardState.Red) return;
        // An undo of an earlier swap gives back a substitution. For example, with A on the field
        // and B on the bench, A to B costs 1; swapping B back for A finds A in the field snapshot
        // and B in the bench snapshot, so the count drops by 1.
        if (IsInvertSub())
        {
            AddSub(_fieldPositionCurrentSelected.Data.Id, GetClickedFootballerSubstitution().Data.Id, -1);
            base.SelectedSubstitution();
            SubsMade--;
            SubsLeftLabel.text = SubsLeft.ToString();
        }
        else if (IsHaldSub())
        {
            // Exactly one of the two snapshot tests holds here, and the move is recorded with no
            // change to the count.
            AddSub(_fieldPositionCurrentSelected.Data.Id, GetClickedFootballerSubstitution().Data.Id, 0);
            base.SelectedSubstitution();
        }
        else if(CanMakeSub)
        {
            // Anything else is a new substitution, allowed only while SubsLeft is above 0; with
            // none left the click does nothing.
            AddSub(_fieldPositionCurrentSelected.Data.Id, GetClickedFootballerSubstitution().Data.Id, 1);
            base.SelectedSubstitution();
            SubsMade++;
            SubsLeftLabel.text = SubsLeft.ToString();
        }
    }

    //Отображает либо не отображает кнопок сохранить и отмена.
    protected override void CheckChanges()
    {
        // Save and Cancel appear only when CurrentTactics reports new changes, and Save is
        // disabled with fewer than 11 footballers on the field, for example 10 after a red card.
        if (DataClub.instance.lastMatch.CurrentTactics.HasNewChanges)
        {
            NGUITools.SetActive(ButtonSave.gameObject, true);
            NGUITools.SetActive(ButtonCancel.gameObject, true);
            if (_footballersField.Count < 11)
            {
                ButtonSave.SetState(UIButtonColor.State.Disabled, true);
            }
            else
            {
                // Save is reset to Normal only from Disabled, so any other button state it is in
                // is kept.
                if (ButtonSave.state == UIButtonColor.State.Disabled)
                {
                    ButtonSave.SetState(UIButtonColor.State.Normal, true);
                }
            }
        }
        else
        {
            NGUITools.SetActive(ButtonSave.gameObject, false);
            NGUITools.SetActive(ButtonCancel.gameObject, false);
        }
    }

    bool IsInvertSub()
    {
        return _footballersFieldOld.ContainsKey(GetClickedFootballerSubstitution().Data) && _footballersSubstOld.ContainsKey(_fieldPositionCurrentSelected.Data);
    }

    bool IsHaldSub()
    {
        return _footballersFieldOld.ContainsKey(GetClickedFootballerSubstitution().Data) ^ _footballersSubstOld.ContainsKey(_fieldPositionCurrentSelected.Data);
    }

    /// <summary>
    /// incr is +1 for a new substitution, 0 for a reshuffle and -1 for an undo.
    /// </summary>
    void AddSub(long oldFId, long newFId, int incr)
    {
        DataClub.instance.lastMatch.CurrentTactics.AddSub(oldFId, newFId, incr);
    }

    public void OnTeamTacticsButtonClick()
    {
        if (Locked) return;
        TabManagerParent.GetComponent<UIPageTournament>().GoToTeamTactics();
    }

    protected override void OnSubFromServer()
    {
        Repaint();
    }

    protected override void OnSubsConfirmationFromServer()
    {
        // A confirmation clears the local counter, leaving SubsLeft to the count kept in
        // CurrentTactics.
        SubsMade = 0;
        Repaint();
    }

    protected override void OnRedCard()
    {
        Repaint();
    }

    protected override void OnFootballerPositionChangedAfterRedCard()
    {
    }

    protected override void OnFootballerPositionChanged()
    {
        Repaint();
    }

    protected override void OnSchemeConfirmationFromServer()
    {
    }

    protected override void OnTacticsConfirmationFromServer()
    {
    }

    protected override void OnYellowCard()
    {
    }

    protected override void OnInjure()
    {
    }

    protected override void OnMatchStart()
    {
    }

    protected override void OnMatchEnd()
    {
    }
}

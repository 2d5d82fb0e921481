/*
 * Edits a club's formation as two working maps, pitch players with the slot each fills and
 * substitutes, and sets them against saved snapshots of the same maps and the scheme. Repaint
 * loads the snapshots from the current club, RefillField places the working pitch players into the
 * Placer's slots, and RefillSubstitutions rebuilds the substitute grid. Picking a slot and then a
 * substitute swaps the two, and CheckChanges compares the working state with the saved state after
 * each edit to show Save and Cancel. Saving copies the working maps to the snapshots and the club,
 * and cancelling copies the snapshots back.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class UIPageTeamPageTactics : MonoBehaviour {
    public UITabManager TabManagerParent;
    public UIDragDropRoot dragRoot;
    public UIFootballer FootballerView;
    public UIPopupListCustom PopupListFormation;
    public UIProgressBar ProgressBarUnderstanding;
    public UIGrid GridSubstitution;
    public UIButton ButtonSave;
    public UIButton ButtonCancel;
    public GameObject PrefabFootballer;
    public GameObject PrefabPosition;

    public UIPositionsPlacer Placer;
    public UIFootballerPosition tempFootballer;

    /// <summary>
    /// Working assignment: each pitch player mapped to the slot position they fill. Edits go here
    /// until saved.
    /// </summary>
    private Dictionary<DataFootballer, FootballerPositions> _footballersField = new Dictionary<DataFootballer, FootballerPositions>();
    /// <summary>
    /// Working substitutes, all mapped to Sub. A player should sit in only one of the two working
    /// maps, because the moves between them use Add, which throws on a duplicate key.
    /// </summary>
    private Dictionary<DataFootballer, FootballerPositions> _footballersSubst = new Dictionary<DataFootballer, FootballerPositions>();
    /// <summary>
    /// Saved snapshots, loaded from the club by Repaint or taken on save. CheckChanges compares the
    /// working maps against these.
    /// </summary>
    private Dictionary<DataFootballer, FootballerPositions> _footballersFieldOld = new Dictionary<DataFootballer, FootballerPositions>();
    private Dictionary<DataFootballer, FootballerPositions> _footballersSubstOld = new Dictionary<DataFootballer, FootballerPositions>();
    private TacticScheme _scheme;
    private TacticScheme _schemeOld;

    /// <summary>
    /// Kept across Repaint so that a club update does not overwrite unsaved edits with the saved
    /// state.
    /// </summary>
    private bool _isTacticChanged;

    private UIFootballerPosition _fieldPositionCurrentSelected;

    void Awake() {
        // Awake runs before OnEnable, so slot clicks reach SelectionChanged from the first Repaint
        // on.
        Placer.SelectionChanged = SelectionChanged;
    }

    void Start() {
        var items = new List<string>();
        // Value 0 is skipped, so the list entry at index i names scheme i + 1. OnFormationChanged
        // relies on that offset.
        for (int i = 1; i < (int)TacticScheme.Count; i++) {
            items.Add(((TacticScheme)i).GetString());
        }

        PopupListFormation.Items = items;
        PopupListFormation.Value = _scheme.GetString();

    }

    void Update() {
        // Pressing J rebuilds the slots from the working field map without reloading the club.
        if (Input.GetKeyDown(KeyCode.J)) {
            RefillField();
        }
    }

    void OnEnable() {
        Repaint();
        // Paired with the unsubscribe in OnDisable, so a hidden page does not repaint on club
        // updates.
        DataClub.ClubUpdated += ClubUpdated;
    }

    void ClubUpdated(int id, int idOld, bool isOk) {
        // Updates for any other club, or any update while no club is current, are ignored.
        if (FootballManager.ClubCurrent == null || FootballManager.ClubCurrent.Id != id)
            return;

        Repaint();
    }

    void OnDisable() {
        DataClub.ClubUpdated -= ClubUpdated;
    }

    public void GotoPageTactics() {
        var pages = new Queue<int>();

        pages.Enqueue(6);
        pages.Enqueue(1);

        TabManagerParent.GoToPage(pages);
    }

    public void GotoPagePositions() {
        var pages = new Queue<int>();

        pages.Enqueue(6);
        pages.Enqueue(0);

        TabManagerParent.GoToPage(pages);
    }

    public void OnFormationChanged() {
        // Undoes the offset from Start: the first item, index 0, maps to scheme 1. A value not in
        // the list makes IndexOf return -1, which gives scheme 0.
        var index = PopupListFormation.Items.IndexOf(PopupListFormation.Value) + 1;
        var tacticScheme = (TacticScheme)index;

        Debug.LogWarning("formation changed " + tacticScheme.GetString());

        if (tacticScheme == TacticScheme.Scheme541)
            tacticScheme = TacticScheme.Scheme541;
        else if (tacticScheme == TacticScheme.Scheme532)
            tacticScheme = TacticScheme.Scheme532;

        else if (tacticScheme == TacticScheme.Scheme3412)
            tacticScheme = TacticScheme.Scheme3412;
        else if (tacticScheme == TacticScheme.Scheme3421)
            tacticScheme = TacticScheme.Scheme3421;
        else if (tacticScheme == TacticScheme.Scheme343)
            tacticScheme = TacticScheme.Scheme343;
        else if (tacticScheme == TacticScheme.Scheme3511)
            tacticScheme = TacticScheme.Scheme3511;
        else if (tacticScheme == TacticScheme.Scheme352)
            tacticScheme = TacticScheme.Scheme352;

        else if (tacticScheme == TacticScheme.Scheme4132)
            tacticScheme = TacticScheme.Scheme4132;
        else if (tacticScheme == TacticScheme.Scheme4141)
            tacticScheme = TacticScheme.Scheme4141;
        else if (tacticScheme == TacticScheme.Scheme424)
            tacticScheme = TacticScheme.Scheme424;
        else if (tacticScheme == TacticScheme.Scheme4312)
            tacticScheme = TacticScheme.Scheme4312;
        else if (tacticScheme == TacticScheme.Scheme433)
            tacticScheme = TacticScheme.Scheme433;
        else if (tacticScheme == TacticScheme.Scheme4411)
            tacticScheme = TacticScheme.Scheme4411;
        else if (tacticScheme == TacticScheme.Scheme442)
            tacticScheme = TacticScheme.Scheme442;
        else if (tacticScheme == TacticScheme.Scheme451)
            tacticScheme = TacticScheme.Scheme451;

        else if (tacticScheme == TacticScheme.Scheme5212)
            tacticScheme = TacticScheme.Scheme5212;
        else if (tacticScheme == TacticScheme.Scheme5221)
            tacticScheme = TacticScheme.Scheme5221;
        else {
            // Any scheme not matched above is replaced by Scheme541 or Scheme532, each with even
            // odds.
            tacticScheme = UnityEngine.Random.Range(0, 2) == 0 ? TacticScheme.Scheme541 : TacticScheme.Scheme532;
        }

        // Writes the resolved scheme back so the popup matches it, including a random pick.
        PopupListFormation.Value = tacticScheme.GetString();

        _scheme = tacticScheme;

        // Slots depend on the scheme, so the field is refilled first. Players left without a slot
        // move to the substitutes, which is why the grid is rebuilt after it.
        RefillField();

        RefillSubstitutions();

        CheckChanges();
    }

    public void OnSaveFormationClicked() {
        // A lineup is saved only with exactly eleven players on the pitch.
        if (_footballersField.Count != 11)
            return;

        // Copies are taken, so later edits to the working maps do not alter the snapshot.
        _footballersFieldOld = new Dictionary<DataFootballer, FootballerPositions>(_footballersField);
        _footballersSubstOld = new Dictionary<DataFootballer, FootballerPositions>(_footballersSubst);

        _schemeOld = _scheme;
        FootballManager.ClubCurrent.Scheme = _schemeOld;

        FootballManager.ClubCurrent.SetScheme(_footballersFieldOld, _footballersSubstOld);

        CheckChanges();
    }

    public void OnCancelFormationClicked() {
        // Copied again so that editing after a cancel does not alter the snapshot.
        _footballersField = new Dictionary<DataFootballer, FootballerPositions>(_footballersFieldOld);
        _footballersSubst = new Dictionary<DataFootballer, FootballerPositions>(_footballersSubstOld);

        _scheme = _schemeOld;

        RefillField();

        RefillSubstitutions();

        CheckChanges();
    }

    void Repaint() {
        if (FootballManager.ClubCurrent != null) {
            // The snapshot is rebuilt from FootballersWithoutTransferOnes. A player on a field
            // position goes to the field map with that position, and everyone else goes to the
            // substitutes.
            _footballersFieldOld.Clear();
            _footballersSubstOld.Clear();

            foreach (var footballerId in FootballManager.ClubCurrent.FootballersWithoutTransferOnes) {
                DataFootballer footballer;

                if (!DataFootballer.All.TryGetValue(footballerId, out footballer))
                    continue;

                // Players off the pitch (reserves, no position) are treated as substitutes, the same as Sub.
                if (!footballer.PositionCurrent.IsFieldPos()) {
                    // The ContainsKey guards keep a repeated id from making Add throw.
                    if (!_footballersSubstOld.ContainsKey(footballer))
                        _footballersSubstOld.Add(footballer, FootballerPositions.Sub);
                } else {
                    if (!_footballersFieldOld.ContainsKey(footballer))
                        _footballersFieldOld.Add(footballer, footballer.PositionCurrent);
                }
            }

            // Too many field players only produces a warning. RefillField later moves players
            // beyond the available slots to the substitutes.
            if (_footballersFieldOld.Count > 11)
                Debug.LogWarning("Ебанись, на поле хочет быть больше 11 футболистов! На поле " + _footballersFieldOld.Count + ", на замене " + _footballersSubstOld.Count);

            _schemeOld = FootballManager.ClubCurrent.Scheme;

            if (!_isTacticChanged) {
                _scheme = _schemeOld;

                _footballersField = new Dictionary<DataFootballer, FootballerPositions>(_footballersFieldOld);
                _footballersSubst = new Dictionary<DataFootballer, FootballerPositions>(_footballersSubstOld);
            }

            // Only logs pairs of snapshot keys that compare equal. It changes nothing.
            for (var i = 0; i < _footballersFieldOld.Count - 1; i++) {
                for (var j = i + 1; j < _footballersFieldOld.Count; j++) {
                    if (_footballersFieldOld.ElementAt(i).Key.Equals(_footballersFieldOld.ElementAt(j).Key))
                        Debug.Log("Equal objects!!!");
                }
            }

            // When the counts differ, saved field players missing from the working field are added
            // to it and dropped from the substitutes. Pending edits keep their positions.
            if (_footballersFieldOld.Count != _footballersField.Count) {
                foreach (var pair in _footballersFieldOld) {
                    if (!_footballersField.ContainsKey(pair.Key))
                        _footballersField.Add(pair.Key, pair.Value);

                    if (_footballersSubst.ContainsKey(pair.Key))
                        _footballersSubst.Remove(pair.Key);
                }
            }

            PopupListFormation.Value = _scheme.GetString();
            // Understanding is scaled by 0.01 for the 0-to-1 bar, so a value of 75 fills three
            // quarters of it.
            ProgressBarUnderstanding.value = FootballManager.ClubCurrent.Understanding * 0.01f;
        }

        // This runs even without a current club, redrawing from whatever working state remains.
        RefillField();

        RefillSubstitutions();

        CheckChanges();
    }

    void RefillField() {
        Placer.Scheme = _scheme;
        Placer.Reposition(false);

        // The placement consumes a copy, so each player is placed at most once while
        // _footballersField itself is rewritten in the second pass.
        var footballers = new Dictionary<DataFootballer, FootballerPositions>(_footballersField);

        // First pass: each slot takes a player whose working position equals the slot's position.
        foreach (var position in Placer.Positions) {
            // Clearing first drops players bound by an earlier fill, so a slot cannot keep a
            // player who has since left it.
            position.Data = null;

            foreach (var pair in footballers) {
                var footballer = pair.Key;
                if (position.Position != pair.Value)
                    continue;

                position.Data = footballer;
                // Removing inside the loop is fine only because the break follows at once.
                footballers.Remove(footballer);
                break;
            }
        }

        // Second pass: players whose position matched no slot fill the empty slots in order, and
        // each one's working position becomes that slot's. For example, a player at a position the
        // new scheme lacks takes the first free slot.
        foreach (var position in Placer.Positions) {
            foreach (var pair in footballers) {
                var footballer = pair.Key;
                if (position.Data != null)
                    continue;

                position.Data = footballer;
                footballers.Remove(footballer);

                _footballersField[footballer] = position.Position;

                break;
            }
        }

        // Players left after both passes, more than the slots can hold, become substitutes.
        foreach (var pair in footballers) {
            _footballersField.Remove(pair.Key);
            _footballersSubst.Add(pair.Key, FootballerPositions.Sub);
        }

    }

    void RefillSubstitutions() {
        var footballers = _footballersSubst.Select(pair => pair.Key).ToList();

        // Sorted by learned position, unlike the lineup page, which sorts by current position.
        footballers.Sort(DataFootballer.SortFootballersByLearnedPosition);

        GridSubstitution.transform.SetChildAmountToRequired(footballers.Count, PrefabFootballer.transform);

        for (var i = 0; i < footballers.Count; i++) {
            var uiFootballer = GridSubstitution.GetChild(i).GetComponent<UIFootballer>();
            uiFootballer.Data = footballers[i];

            var etrigger = GridSubstitution.GetChild(i).GetComponent<UIEventTrigger>();
            // Grid rows are reused across fills. Adding the handler only to rows that have none
            // keeps a click from calling SelectedSubstitution more than once.
            if (etrigger.onClick.Count == 0) {
                etrigger.onClick.Add(new EventDelegate(SelectedSubstitution));
            }
        }

        GridSubstitution.Reposition();
    }

    void SelectionChanged(UIFootballerPosition footballerPosition) {
        _fieldPositionCurrentSelected = footballerPosition;

        Debug.LogWarning("field place selected " + footballerPosition.Position.GetString());

        DisplayCurrentFootballerData(footballerPosition.Data);

    }

    void SelectedSubstitution() {
        // During a match no swap is made. The lock alert is shown if one is set, and the match
        // alert is redrawn.
        if (FootballManager.IsMatchTime) {
            if (FootballManager.Instance.LockedForMatchAlert != null)
                FootballManager.Instance.LockedForMatchAlert.Show();
            UICurrentMatchAlert.instance.MatchNextRedraw();
            return;
        }

        // UIEventTrigger.current tells which substitute row was clicked.
        var go = UIEventTrigger.current.gameObject;
        var uiFootballer = go.GetComponent<UIFootballer>();

        // Nothing to swap with until a field slot is selected.
        if (_fieldPositionCurrentSelected == null)
            return;

        var footballer = _fieldPositionCurrentSelected.Data;
        // The slot takes the substitute, and the slot's position becomes that player's working
        // position.
        _fieldPositionCurrentSelected.Data = uiFootballer.Data;
        _footballersSubst.Remove(uiFootballer.Data);

        if (_footballersField.ContainsKey(_fieldPositionCurrentSelected.Data)) {
            Debug.LogError("футболист внезапно уже на поле!!! Косяк!!!");
        } else {
            _footballersField.Add(_fieldPositionCurrentSelected.Data, _fieldPositionCurrentSelected.Position);
        }

        // With an empty slot nobody goes back to the bench, so the row is destroyed. Otherwise the
        // row is reused to show the displaced player, who is moved to the substitutes.
        if (footballer == null) {
            NGUITools.Destroy(go);
            GridSubstitution.Reposition();
        } else {
            _footballersField.Remove(footballer);
            _footballersSubst.Add(footballer, FootballerPositions.Sub);

            uiFootballer.Data = footballer;
            uiFootballer.Repaint();
        }

        // Shows the new occupant of the slot in the detail view.
        DisplayCurrentFootballerData(_fieldPositionCurrentSelected.Data);

        CheckChanges();
    }

    void SelectedReserve() {
        // Shows the clicked row's player in the detail view without changing any assignment.
        var go = UIEventTrigger.current.gameObject;
        var uiFootballer = go.GetComponent<UIFootballer>();

        DisplayCurrentFootballerData(uiFootballer.Data);
    }

    /// <summary>
    /// Sets _isTacticChanged from the working and saved maps and schemes, then shows or hides Save
    /// and Cancel to match.
    /// </summary>
    void CheckChanges() {
        // Entries are compared whatever their order, so equal contents inserted in a different
        // order count as unchanged.
        _isTacticChanged = _footballersFieldOld.Count != _footballersField.Count || _footballersFieldOld.Except(_footballersField).Any() ||
            _footballersSubstOld.Count != _footballersSubst.Count || _footballersSubstOld.Except(_footballersSubst).Any() ||
            _schemeOld != _scheme;

        if (_isTacticChanged) {
            NGUITools.SetActive(ButtonSave.gameObject, true);
            NGUITools.SetActive(ButtonCancel.gameObject, true);

            // Below eleven on the pitch, Save stays visible but disabled. It is re-enabled only
            // from the Disabled state, so other states are left alone.
            if (_footballersField.Count < 11) {
                ButtonSave.SetState(UIButtonColor.State.Disabled, true);
            } else {
                if (ButtonSave.state == UIButtonColor.State.Disabled) {
                    ButtonSave.SetState(UIButtonColor.State.Normal, true);
                }
            }
        } else {
            NGUITools.SetActive(ButtonSave.gameObject, false);
            NGUITools.SetActive(ButtonCancel.gameObject, false);
        }
    }

    void DisplayCurrentFootballerData(DataFootballer data) {
        var currentFootballerData = data;
        // With no player given, the first substitute row stands in, and the view is hidden when
        // there is none.
        if (currentFootballerData == null) {
            currentFootballerData = GetFirstSubFootballerData();
        }

        NGUITools.SetActive(FootballerView.gameObject, currentFootballerData != null);
        FootballerView.Data = currentFootballerData;
        FootballerView.Repaint();
    }

    DataFootballer GetFirstSubFootballerData() {
        if (GridSubstitution.transform.childCount > 0) {
            // Returns the data of the first UIFootballer found under the grid, or null when the
            // grid has no rows.
            var footballer = GridSubstitution.GetComponentInChildren<UIFootballer>();
            if (footballer != null) {
                return footballer.Data;
            }
        }

        return null;
    }

}

/*
 * Holds a lineup editor in which footballers sit either in field slots or on a bench, and lets the
 * user change the scheme and swap players. Repaint takes a snapshot of the current club into the
 * ...Old dictionaries and _schemeOld and, unless edits are pending, copies it into the working
 * dictionaries and _scheme. RefillField and RefillSubstitutions rebuild the slots and bench
 * widgets from the working state. Every edit path (scheme change, bench click, cancel) ends with
 * CheckChanges, which compares the working state with the snapshot to show or hide Save and
 * Cancel. Saving itself is left to subclasses.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Random = UnityEngine.Random;


public abstract class PageTacticsTemplate : UIEventListenerForm
{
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
    /// Working lineup: field footballers map to their slot position and bench footballers map to
    /// Sub. Edits change only these two dictionaries and never the snapshot below.
    /// </summary>
    protected Dictionary<DataFootballer, FootballerPositions> _footballersField = new Dictionary<DataFootballer, FootballerPositions>();
    protected Dictionary<DataFootballer, FootballerPositions> _footballersSubst = new Dictionary<DataFootballer, FootballerPositions>();

    /// <summary>
    /// Snapshot of the lineup as stored on the club, rebuilt by each Repaint. CheckChanges compares
    /// against it, and OnCancelFormationClicked restores from it.
    /// </summary>
    protected Dictionary<DataFootballer, FootballerPositions> _footballersFieldOld = new Dictionary<DataFootballer, FootballerPositions>();
    protected Dictionary<DataFootballer, FootballerPositions> _footballersSubstOld = new Dictionary<DataFootballer, FootballerPositions>();

    protected TacticScheme _scheme;
    protected TacticScheme _schemeOld;
    /// <summary>
    /// Set by CheckChanges. While it is true, Repaint refreshes the snapshot but keeps the user's
    /// working lineup and scheme.
    /// </summary>
    protected bool _isTacticChanged;
    /// <summary>
    /// The field slot Placer last reported, which is the target of bench clicks.
    /// </summary>
    protected UIFootballerPosition _fieldPositionCurrentSelected;

    protected virtual void Initialization()
    {
        InitSchemesPopup();                           
    }

    /// <summary>
    /// Fills the popup with scheme values 1 through Count - 1, so list index i holds scheme i + 1.
    /// Value 0 is left out, and OnFormationChanged relies on this offset to turn the chosen text
    /// back into a scheme.
    /// </summary>
    private void InitSchemesPopup()
    {
        List<string> lstrPopupItems = new List<string>();
        for (int i = 1; i < (int)TacticScheme.Count; ++i)
            lstrPopupItems.Add(((TacticScheme)i).GetString());             

        PopupListFormation.Items = lstrPopupItems;
        PopupListFormation.Value = _scheme.GetString();
        PopupListFormation.gameObject.SetActive(false);
    }

    protected virtual void Awake()
    {            
        // Placer reports slot clicks through this delegate.
        Placer.SelectionChanged = SelectionChanged;
    }

    /// <summary>
    /// Unity calls OnEnable before Start on first activation, so the first Repaint sets the popup's
    /// Value before Initialization has filled its Items.
    /// </summary>
    protected virtual void Start()
    {        
        Initialization();
    }

    /// <summary>
    /// Save and Cancel are hidden first. The Repaint below ends in CheckChanges, which shows them
    /// again if pending edits differ from the stored lineup.
    /// </summary>
    protected override void OnEnable()
    {
        base.OnEnable();
        NGUITools.SetActive(ButtonSave.gameObject, false);
        NGUITools.SetActive(ButtonCancel.gameObject, false);
        Repaint();
    }

    /// <summary>
    /// Only updates for the club currently shown are handled; any other id, or no current club, is
    /// ignored.
    /// </summary>
    protected virtual void ClubUpdated(int id, int idOld, bool isOk)
    {
        if (FootballManager.ClubCurrent == null || FootballManager.ClubCurrent.Id != id)
        {
            return;
        }        
        Repaint();        
    }

    protected override void OnDisable()
    {
        base.OnDisable();       
    }

    #region Selection Management

    /// <summary>
    /// Called by Placer on a slot click. It shows the slot's footballer, or the first bench
    /// footballer when the slot is empty.
    /// </summary>
    protected virtual void SelectionChanged(UIFootballerPosition footballerPosition)
    {
        _fieldPositionCurrentSelected = footballerPosition;
        DisplayCurrentFootballerData(footballerPosition.Data);
    }

	#endregion

    /// <summary>
    /// Resolves the scheme from the chosen item's index, writes its name back into the popup, and
    /// rebuilds field and bench for the new slot layout. Footballers whose position has no slot in
    /// the new scheme end up on the bench through RefillField.
    /// </summary>
    public void OnFormationChanged()
    {
        // A value not found in the list gives index -1, so the scheme is 0. That falls to the default case,
        // which picks one of two schemes at random.
        TacticScheme newScheme = (TacticScheme)(PopupListFormation.Items.IndexOf(PopupListFormation.Value) + 1);
        
        Debug.LogWarning("formation changed "+ newScheme.GetString());

        switch (newScheme)
        {
            case TacticScheme.Scheme541:
                newScheme = TacticScheme.Scheme541;
                break;
            case TacticScheme.Scheme532:
                newScheme = TacticScheme.Scheme532;
                break;
            case TacticScheme.Scheme3412:
                newScheme = TacticScheme.Scheme3412;
                break;
            case TacticScheme.Scheme3421:
                newScheme = TacticScheme.Scheme3421;
                break;
            case TacticScheme.Scheme343:
                newScheme = TacticScheme.Scheme343;
                break;
            case TacticScheme.Scheme3511:
                newScheme = TacticScheme.Scheme3511;
                break;
            case TacticScheme.Scheme352:
                newScheme = TacticScheme.Scheme352;
                break;
            case TacticScheme.Scheme4132:
                newScheme = TacticScheme.Scheme4132;
                break;
            case TacticScheme.Scheme4141:
                newScheme = TacticScheme.Scheme4141;
                break;
            case TacticScheme.Scheme424:
                newScheme = TacticScheme.Scheme424;
                break;
            case TacticScheme.Scheme4312:
                newScheme = TacticScheme.Scheme4312;
                break;
            case TacticScheme.Scheme433:
                newScheme = TacticScheme.Scheme433;
                break;
            case TacticScheme.Scheme4411:
                newScheme = TacticScheme.Scheme4411;
                break;
            case TacticScheme.Scheme442:
                newScheme = TacticScheme.Scheme442;
                break;
            case TacticScheme.Scheme451:
                newScheme = TacticScheme.Scheme451;
                break;
            case TacticScheme.Scheme5212:
                newScheme = TacticScheme.Scheme5212;
                break;
            case TacticScheme.Scheme5221:
                newScheme = TacticScheme.Scheme5221;
                break;
            default:
                newScheme = Random.Range(0, 2) == 0 ? TacticScheme.Scheme451 : TacticScheme.Scheme532;
                break;
        }

        // The name is written back so the popup shows the scheme actually applied, including a
        // random pick from the default case.
        PopupListFormation.Value = newScheme.GetString();

        _scheme = newScheme;
        RefillField();
        RefillSubstitutions();

        CheckChanges();
    }

    public virtual void OnSaveClicked()
    {                     
    }
	
    public virtual void OnCancelClicked()
    {            
    }

    /// <summary>
    /// Discards pending edits by taking fresh copies of the snapshot, then redraws.
    /// </summary>
    public virtual void OnCancelFormationClicked()
    {
        _footballersField = new Dictionary<DataFootballer, FootballerPositions>(_footballersFieldOld);
        _footballersSubst = new Dictionary<DataFootballer, FootballerPositions>(_footballersSubstOld);
        _scheme = _schemeOld;

        RefillField();
        RefillSubstitutions();

        CheckChanges();
    }

    #region Repaint

    /// <summary>
    /// With no current club, the snapshot and working state are left as they are, yet field and
    /// bench are still rebuilt from the working state.
    /// </summary>
    protected virtual void Repaint()
    {
        if (FootballManager.ClubCurrent != null)
        {
            _footballersFieldOld.Clear();
            _footballersSubstOld.Clear();
            ArrangeFootballersOnField();

            // More than 11 field footballers only logs a warning. All of them stay in the
            // snapshot, and RefillField later benches those without a slot.
            if (_footballersFieldOld.Count > 11)
            {
                Debug.LogWarning("Ебанись, на поле хочет быть больше 11 футболистов! На поле " + _footballersFieldOld.Count + ", на замене " + _footballersSubstOld.Count);
            }
               
            _schemeOld = FootballManager.ClubCurrent.Scheme;

            // With edits pending, the working scheme and lineup survive the refresh, and
            // CheckChanges below compares them with the fresh snapshot. Otherwise they become
            // copies of it, so later edits never touch the snapshot.
            if (_isTacticChanged == false)
            {
                _scheme = _schemeOld;
                _footballersField = new Dictionary<DataFootballer, FootballerPositions>(_footballersFieldOld);
                _footballersSubst = new Dictionary<DataFootballer, FootballerPositions>(_footballersSubstOld);
            }           

            PopupListFormation.Value = _scheme.GetString();
            // Understanding is scaled by 0.01 into the bar's 0..1 range, so a value of 75 fills
            // three quarters.
            ProgressBarUnderstanding.value = FootballManager.ClubCurrent.Understanding * 0.01f;
        }

        
        RefillField();
        RefillSubstitutions();

        CheckChanges();
    }

    /// <summary>
    /// Sorts the club's footballers, transfer ones excluded, into the snapshot. Players at Sub or
    /// None go to the bench as Sub, and the rest go to the field at their current position. Null
    /// entries are skipped, and the ContainsKey checks keep a repeated id from being added twice.
    /// </summary>
    protected virtual void ArrangeFootballersOnField()
    {      
        foreach (var friendlyPlayerId in FootballManager.ClubCurrent.FootballersWithoutTransferOnes)
        {
            int id =(int) friendlyPlayerId;
            var footballer = DataFootballer.All[id];
            if (footballer == null)
            {
                continue;
            }
            if (footballer.PositionCurrent.IsSub() || footballer.PositionCurrent.IsNone())
            {
                if (_footballersSubstOld.ContainsKey(footballer) == false)
                {
                    _footballersSubstOld.Add(footballer, FootballerPositions.Sub);
                }
                continue;
            }
            if (_footballersFieldOld.ContainsKey(footballer) == false)
            {
                _footballersFieldOld.Add(footballer, footballer.PositionCurrent);
            }
        }
    }

    /// <summary>
    /// Each slot takes the first remaining working field footballer whose position matches its own,
    /// so no footballer fills two slots. For example, if two footballers hold the same position and
    /// the scheme has one such slot, the first one met fills it and the other is left over.
    /// Left-over footballers, including those whose position the scheme lacks, move from the field
    /// to the bench.
    /// </summary>
    protected virtual void RefillField()
    {
        // установка позеций
        Placer.Scheme = _scheme;
        Placer.Reposition();

        //розыгрыш по местам, если на одну позицию встали двое
        //  заполняем игроков в свои позиции
        Dictionary<DataFootballer, FootballerPositions> footballFilledFieldCopy = new Dictionary<DataFootballer, FootballerPositions>(_footballersField);
        foreach (UIFootballerPosition uiFootballPosition in Placer.Positions)
        {
            foreach (KeyValuePair<DataFootballer, FootballerPositions> keyValuePair in footballFilledFieldCopy)
            {
                DataFootballer footballer = keyValuePair.Key;

                if (uiFootballPosition.Position != keyValuePair.Value)
                    continue;

                uiFootballPosition.Data = footballer;
                // The break right after the removal stops the enumeration from continuing over the
                // changed dictionary.
                footballFilledFieldCopy.Remove(footballer);
                break;
            }
        }        

        //  обработка неправильных расстановок (один игрок стоит на двух местах)
        foreach (var footballFilledPair in footballFilledFieldCopy)
        {
             _footballersField.Remove(footballFilledPair.Key);
             _footballersSubst.Add(footballFilledPair.Key, FootballerPositions.Sub);
        }
    }

    /// <summary>
    /// Rebuilds the bench from scratch. Old widgets are destroyed, then one widget per bench
    /// footballer is made in the sorted order, each wired to SelectedSubstitution on click.
    /// </summary>
    protected void RefillSubstitutions()
    {
        foreach (Transform child in GridSubstitution.GetChildList())
        {
            NGUITools.Destroy(child.gameObject);
        }        
        List<DataFootballer> footballers = _footballersSubst.Select(pair => pair.Key).ToList();
        footballers.Sort(DataFootballer.SortFootballersByLearnedPosition);
        foreach (DataFootballer footballer in footballers)
        {
            GameObject go = GameObject.Instantiate(PrefabFootballer);
            Transform tr = go.transform;
            GridSubstitution.AddChild(tr);
            tr.localScale = Vector3.one;
            UIFootballer footballerScript = go.GetComponent<UIFootballer>();
            footballerScript.Data = footballer;
            UIEventTrigger trigger = go.GetComponent<UIEventTrigger>();
            trigger.onClick.Add(new EventDelegate(SelectedSubstitution)); 
        }
        GridSubstitution.Reposition();
    }

    /// <summary>
    /// Works only inside a UIEventTrigger callback, since the clicked widget is read from
    /// UIEventTrigger.current.
    /// </summary>
    public virtual void SelectedSubstitution()
    {
        SelectedSubstitutionPrivate(GetClickedFootballerSubstitution());
    }

    private void SelectedSubstitutionPrivate(UIFootballer footballerSubstitution)
    {        
        // A field slot must be selected first; _fieldPositionCurrentSelected is null until Placer
        // reports a selection, and until then the click does nothing.
        if (_fieldPositionCurrentSelected == null)
            return;
        // The slot's previous footballer is saved before the slot is overwritten, so he can be
        // sent to the bench below.
        DataFootballer previousFootballer = _fieldPositionCurrentSelected.Data;
        _fieldPositionCurrentSelected.Data = footballerSubstitution.Data;
        _footballersSubst.Remove(footballerSubstitution.Data);
        _footballersField.Add(_fieldPositionCurrentSelected.Data, _fieldPositionCurrentSelected.Position);        
        // If the slot was empty, nobody is benched, so the clicked widget is destroyed and the
        // grid closes the gap. Otherwise the same widget is reused to show the displaced
        // footballer, who enters the bench as Sub.
        if (previousFootballer == null)
        {
            NGUITools.Destroy(footballerSubstitution.gameObject);
            GridSubstitution.Reposition();
        }
        else
        {
            _footballersField.Remove(previousFootballer);
            _footballersSubst.Add(previousFootballer, FootballerPositions.Sub);            
            footballerSubstitution.Data = previousFootballer;
            footballerSubstitution.Repaint();
        }                
        DisplayCurrentFootballerData(_fieldPositionCurrentSelected.Data);
        CheckChanges();
    }

    protected UIFootballer GetClickedFootballerSubstitution()
    {
        return UIEventTrigger.current.gameObject.GetComponent<UIFootballer>();
    }

    /// <summary>
    /// Shows the clicked footballer without changing the lineup. Like SelectedSubstitution, it
    /// needs UIEventTrigger.current.
    /// </summary>
    protected void SelectedReserve()
    {
        GameObject go = UIEventTrigger.current.gameObject;

        UIFootballer player = go.GetComponent<UIFootballer>();
        DisplayCurrentFootballerData(player.Data);
    }

    /// <summary>
    /// Except compares key and value pairs, so moving a footballer to another position counts as a
    /// change even when the same players take part.
    /// </summary>
    protected virtual void CheckChanges()
    {
        // Entries are compared whatever their order, so the same lineup built in a different order
        // counts as unchanged.
        _isTacticChanged = _footballersFieldOld.Count != _footballersField.Count || _footballersFieldOld.Except(_footballersField).Any() ||
                           _footballersSubstOld.Count != _footballersSubst.Count || _footballersSubstOld.Except(_footballersSubst).Any() ||
                           _schemeOld != _scheme;

        if (_isTacticChanged)
        {            
            NGUITools.SetActive(ButtonSave.gameObject,true);
            NGUITools.SetActive(ButtonCancel.gameObject, true);
            // Save stays visible but disabled while fewer than 11 footballers are on the field. It
            // is set back to Normal only from the Disabled state.
            if (_footballersField.Count < 11)
            {
                ButtonSave.SetState(UIButtonColor.State.Disabled, true);
            }
            else
            {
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

    /// <summary>
    /// A null footballer, such as from an empty slot, falls back to the first bench footballer. If
    /// the bench is empty, the view is hidden.
    /// </summary>
    private void DisplayCurrentFootballerData(DataFootballer data)
    {                 
        DataFootballer data2Display=data??GetFirstSubFootballerData();
        NGUITools.SetActive(FootballerView.gameObject,data2Display!=null);
        FootballerView.Data = data2Display;
        FootballerView.Repaint();
    }

    #endregion
    
    /// <summary>
    /// Returns the footballer of the first UIFootballer found under the bench grid, or null when
    /// the grid has no children or none has the component.
    /// </summary>
    private DataFootballer GetFirstSubFootballerData()
    {
        if (GridSubstitution.transform.childCount > 0)
        {
            UIFootballer uiFootballer = GridSubstitution.GetComponentInChildren<UIFootballer>();
            if (uiFootballer != null)
            {
                return uiFootballer.Data;
            }            
        }
        return null;
    }
}

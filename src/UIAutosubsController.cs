/*
 * Drives the autosub setup screen. At Start each of the nine AutosubPositionButton fields is given
 * its slot. A click opens the footballer list filled with eligible substitutes, and the row picked
 * there is written to DataClub.AutosubFootballers for that button's slot. CurrentButton and
 * CurrentAvailableFootballers carry one selection from opening the list to the pick callback, so a
 * pick is only valid after StartSelectingFootballer has run.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// As a Singleton subclass, a second instance of this type destroys its own object in Awake and the
/// first stays as Instance.
/// </summary>
public class UIAutosubsController : Singleton
{
    [SerializeField]
    FootballersForAutosubsList FootballersListController;

    [SerializeField]
    AutosubPositionButton FirstStrikerButton;
    [SerializeField]
    AutosubPositionButton SecondStrikerButton;
    [SerializeField]
    AutosubPositionButton FirstWingerButton;
    [SerializeField]
    AutosubPositionButton SecondWingerButton;
    [SerializeField]
    AutosubPositionButton FirstMidfielderButton;
    [SerializeField]
    AutosubPositionButton SecondMidfielderButton;
    [SerializeField]
    AutosubPositionButton FirstDefenderButton;
    [SerializeField]
    AutosubPositionButton SecondDefenderButton;
    [SerializeField]
    AutosubPositionButton FirstGoalkeeperButton;

    AutosubPositionButton CurrentButton;


    FootballerPositions currentAutosubPosition;
    int currentAutosubOrder;
    List<long> CurrentAvailableFootballers;

    void Start()
    {
        // The pick callback is attached once here; the list invokes it from its own row clicks.
        FootballersListController.OnSelectFootballer += SetSelectedFootballerToCurrentPosition;
        InitPositionsInButtonScripts();
    }

    void Update()
    {

    }

    public void OnfirstStrikerClick()
    {
        StartSelectingFootballer(FirstStrikerButton);
    }
    public void OnSecondStrikerClick()
    {
        StartSelectingFootballer(SecondStrikerButton);
    }

    public void OnFirstWingerClick()
    {
        StartSelectingFootballer(FirstWingerButton);
    }

    public void OnSecondWingerClick()
    {
        StartSelectingFootballer(SecondWingerButton);
    }

    public void OnFirstDefenderClick()
    {
        StartSelectingFootballer(FirstDefenderButton);
    }

    public void OnSecondDefenderClick()
    {
        StartSelectingFootballer(SecondDefenderButton);
    }

    public void OnGoalkeeperClick()
    {
        StartSelectingFootballer(FirstGoalkeeperButton);
    }

    public void OnFirstMidfielderClick()
    {
        StartSelectingFootballer(FirstMidfielderButton);
    }
    public void OnSecondMidfielderClick()
    {
        StartSelectingFootballer(SecondMidfielderButton);
    }


    /// <summary>
    /// CurrentButton is stored before the list is filled so the later pick callback knows which
    /// slot to write.
    /// </summary>
    void StartSelectingFootballer(AutosubPositionButton btn)
    {
        CurrentButton = btn;
        FootballersListController.gameObject.SetActive(true);
        FootballersListController.SetData(CreateSimpleSubList());
    }

    List<long> CreateSimpleSubList()
    {
        // Eligible footballers are in the current club's FootballersWithoutTransferOnes, are not
        // injured, currently sit on the bench as Sub and have no red card; only their ids are
        // kept, in the enumeration order of DataFootballer.All.
        var list = DataFootballer.All.Where(item =>
                    FootballManager.ClubCurrent.FootballersWithoutTransferOnes.Contains(item.Key) &&
                    item.Value.Injure == InjureTypes.None &&
                    item.Value.PositionCurrent == FootballerPositions.Sub &&
                    item.Value.Card != CardState.Red).Select(item => item.Key).ToList();
        // This list is kept so that a row index from the grid can be turned back into a footballer
        // id.
        CurrentAvailableFootballers = list;
        return list;
    }

    /// <summary>
    /// The index refers to the list built for this selection, so that list must not change
    /// between showing and picking.
    /// </summary>
    internal void SetSelectedFootballerToCurrentPosition(int index)
    {
        // The index maps through the stored list; picking row 2 of {5, 9, 14} stores id 14 in this
        // button's slot, and the button then redraws from that slot.
        DataClub.AutosubFootballers[CurrentButton.PositionForAutosub] =
            CurrentAvailableFootballers[index];
        CurrentButton.UpdateVisual();
    }

    /// <summary>
    /// UpdateVisual reads DataClub.AutosubFootballers by PositionForAutosub, so each button needs
    /// its slot assigned here.
    /// </summary>
    void InitPositionsInButtonScripts()
    {
        FirstStrikerButton.PositionForAutosub = PositionsForAutosubs.FirstStriker;
        SecondStrikerButton.PositionForAutosub = PositionsForAutosubs.SecondStriker;
        FirstWingerButton.PositionForAutosub = PositionsForAutosubs.FirstWinger;
        SecondWingerButton.PositionForAutosub = PositionsForAutosubs.SecondWinger;
        FirstDefenderButton.PositionForAutosub = PositionsForAutosubs.FirstDefender;
        SecondDefenderButton.PositionForAutosub = PositionsForAutosubs.SecondDefender;
        FirstMidfielderButton.PositionForAutosub = PositionsForAutosubs.FirstMidfielder;
        SecondMidfielderButton.PositionForAutosub = PositionsForAutosubs.SecondMidfielder;
        FirstGoalkeeperButton.PositionForAutosub = PositionsForAutosubs.FirstGoalkeeper;
    }

}

/*
 * Shows one alert panel at a time for match, trade and building events. Other code reaches the
 * component through the static instance and calls one of the Alert methods. Each of those hides
 * the panel remembered in lastTab, activates its own panel, hands the data to that panel's
 * component to redraw, and records the panel as lastTab. GoToMatch passes control to
 * FootballManager to open the match screen.
 */
using UnityEngine;

public class UIAlert : MonoBehaviour
{
    public GameObject NextMatch;
    public GameObject MatchEnd;
    [SerializeField]
    private GameObject TradeWin;
    [SerializeField]
    private GameObject BuildingDone;
    /// <summary>
    /// Panel shown by the most recent Alert call, so the next Alert call can hide it before showing
    /// its own panel.
    /// </summary>
    private GameObject lastTab;
    /// <summary>
    /// Assigned in Start, so it stays null until this component has started once.
    /// </summary>
    public static UIAlert instance;

    private void Start()
    {
        instance = this;
    }

    private void Update()
    {
    }

    /// <summary>
    /// Besides hiding lastTab, this also hides MatchEnd explicitly, so the two match panels never
    /// show together.
    /// </summary>
    public void AlertNextMatch(DataMatch _match)
    {
        if (lastTab != null) lastTab.SetActive(false);

        MatchEnd.SetActive(false);
        NextMatch.SetActive(true);

        UINextMatchAlert nextMatch = NextMatch.GetComponent<UINextMatchAlert>();
        nextMatch.MatchNextRedraw(_match);
        
        lastTab = NextMatch;
    }

    /// <summary>
    /// Same flow as AlertNextMatch, but uses the redraw overload that takes no match.
    /// </summary>
    public void AlertCurrentMatch()
    {
        if (lastTab != null) lastTab.SetActive(false);

        MatchEnd.SetActive(false);
        NextMatch.SetActive(true);

        UINextMatchAlert nextMatch = NextMatch.GetComponent<UINextMatchAlert>();
        nextMatch.MatchNextRedraw();

        lastTab = NextMatch;
    }

    /// <summary>
    /// The optional award object is passed unchanged to the end-of-match window.
    /// </summary>
    public void AlertEndMatch(DataMatch _match, Sfs2X.Entities.Data.ISFSObject award = null)
    {
        if (lastTab != null) lastTab.SetActive(false);

        NextMatch.SetActive(false);
        MatchEnd.SetActive(true);

        AlertWindowMatch endMatch = MatchEnd.GetComponent<AlertWindowMatch>();
        endMatch.MatchRedraw(_match, award);

        lastTab = MatchEnd;
    }

    public void AlertVisitMatch()
    {
    }

    public void AlertVisitMatchClose()
    {
    }

    public void GoToMatch()
    {
        FootballManager.Instance.ShowMatch();
    }

    public void OnMatchEndAlertClose()
    {
    }

    /// <summary>
    /// The trade panel is filled through TradeWinAlert's static instance rather than a component
    /// fetched from the panel.
    /// </summary>
    public void AlertTradeWin(DataFootballer footballer)
    {
        if (lastTab != null) lastTab.SetActive(false);
        lastTab = TradeWin;

        TradeWin.SetActive(true);
        TradeWinAlert.instance.Set(footballer);
    }

    public void AlertBuildingDone(byte building)
    {
        if (lastTab != null) lastTab.SetActive(false);
        lastTab = BuildingDone;

        BuildingDone.SetActive(true);
        BuildingDone.GetComponent<BuildingDoneAlert>().Set(building);
    }
}

/*
 * Draws both teams' formations for a cup match on two position placers. Start takes the current
 * match, or the club's last match when there is none, and OnEnable switches to a newer current
 * match. Repaint selects tactic schemes: stored ones for an old match, the clubs' present schemes
 * otherwise. RefillField then lays each placer out for its scheme and fills the slots from the
 * match's historical positions. When the club plays away, the two sides swap placers.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIPageTournamentPageCupPageFormation : MonoBehaviour
{
    public UIPositionsPlacerCup PlacerOwn;
    public UIPositionsPlacerCup PlacerEnemy;
    /// <summary>
    /// Match being shown; Repaint does nothing while it is null.
    /// </summary>
    private DataMatch _match;
    /// <summary>
    /// Default schemes, used until Repaint finds a current club.
    /// </summary>
    private TacticScheme schemeOwn = TacticScheme.Scheme343;
    private TacticScheme schemeEnemy = TacticScheme.Scheme343;
    /// <summary>
    /// On-field players per side, keyed by footballer, with substitutes and unpositioned players
    /// left out; rebuilt by the Arrange methods.
    /// </summary>
    private Dictionary<DataFootballer, FootballerPositions> _footballersFieldOwn;
    private Dictionary<DataFootballer, FootballerPositions> _footballersFieldEnemy;

    public UIPageTournamentPageCupPageFormation()
    {
        _footballersFieldOwn = new Dictionary<DataFootballer, FootballerPositions>();
        _footballersFieldEnemy = new Dictionary<DataFootballer, FootballerPositions>();
    }

    /// <summary>
    /// OnEnable runs before Start, so on the first activation both may call Repaint.
    /// </summary>
    private void Start()
    {
        if (FootballManager.Instance.curMatch != null)
        {
            _match = FootballManager.Instance.curMatch;
        }
        else
        {
            _match = DataClub.instance.lastMatch;
        }
        Repaint();
    }

    /// <summary>
    /// Repaints only when a non-null current match differs from the one shown; when there is no
    /// current match, the page keeps what it shows.
    /// </summary>
    private void OnEnable()
    {
        if ((FootballManager.Instance.curMatch != null) && FootballManager.Instance.curMatch != _match)
        {
            _match = FootballManager.Instance.curMatch;
            Repaint();
        }
    }

    /// <summary>
    /// Without a current club, the arrange and scheme steps are skipped and RefillField uses
    /// whatever schemes are already held.
    /// </summary>
    private void Repaint()
    {
        if (_match == null)
        {
            return;
        }

        if (FootballManager.ClubCurrent != null)
        {
            ArrangeMyFootballersOnField();
            ArrangeEnemyFootballersOnField();

            // An old match uses the schemes stored with it, so a finished match shows the
            // formations it was played with, not today's.
            if (_match.IsOld())
            {
                schemeOwn = _match.SchemeOwn;
                schemeEnemy = _match.SchemeEnemy;
            }
            else
            {
                schemeOwn = FootballManager.ClubCurrent.Scheme;
                schemeEnemy = _match.clubEnemy.Scheme;
            }
        }
        RefillField();
    }

    /// <summary>
    /// A current or old match takes its players from the recorded positions. Otherwise the club's
    /// roster, without players listed for transfer, is filtered: unknown ids, substitutes, players
    /// with no position and duplicates are skipped.
    /// </summary>
    private void ArrangeMyFootballersOnField()
    {
        _footballersFieldOwn.Clear();

        if (_match.IsMatchCurrent())
        {
            ArrangeHistorical(true);
        }
        else if (_match.IsOld())
        {
            ArrangeHistorical(true);
        }
        else
        {
            foreach (int id in FootballManager.ClubCurrent.FootballersWithoutTransferOnes)
            {
                DataFootballer footballer;
                if (!DataFootballer.All.TryGetValue(id, out footballer))
                {
                    continue;
                }

                if (footballer.PositionCurrent.IsSub() || footballer.PositionCurrent.IsNone())
                {
                    continue;
                }

                if (!_footballersFieldOwn.ContainsKey(footballer))
                {
                    _footballersFieldOwn.Add(footballer, footballer.PositionCurrent);
                }
            }
        }
    }

    private void ArrangeEnemyFootballersOnField()
    {
        _footballersFieldEnemy.Clear();

        if (_match.IsMatchCurrent())
        {
            ArrangeHistorical(false);
        }
        if (_match.IsOld())
        {
            ArrangeHistorical(false);
        }
        else
        {
            foreach (int id in _match.clubEnemy.Footballers)
            {
                DataFootballer footballer;
                if (!DataFootballer.All.TryGetValue(id, out footballer))
                {
                    continue;
                }

                if (footballer.PositionCurrent.IsSub() || footballer.PositionCurrent.IsNone())
                {
                    continue;
                }

                if (!_footballersFieldEnemy.ContainsKey(footballer))
                {
                    _footballersFieldEnemy.Add(footballer, footballer.PositionCurrent);
                }
            }
        }
    }

    /// <summary>
    /// Builds a new DataFootballer from each historical record, copying name, number, card, injury
    /// and position, and adds it to the chosen side's dictionary.
    /// </summary>
    private void ArrangeHistorical(bool own)
    {
        Dictionary<FootballerHistorical, FootballerPositions> providerCollection;
        Dictionary<DataFootballer, FootballerPositions> destinationCollection;

        if (own)
        {
            providerCollection = _match.PositionsHistoricalOwn;
            destinationCollection = _footballersFieldOwn;
        }
        else
        {
            providerCollection = _match.PositionsHistoricalEnemy;
            destinationCollection = _footballersFieldEnemy;
        }

        foreach (KeyValuePair<FootballerHistorical, FootballerPositions> pair in providerCollection)
        {
            var footballer = new DataFootballer();

            footballer.NameFirst = pair.Key.Name;
            footballer.Number = pair.Key.Number;
            footballer.Card = pair.Key.Card;
            footballer.Injure = pair.Key.Injure;
            footballer.PositionCurrent = pair.Value;

            destinationCollection.Add(footballer, pair.Value);
        }
    }

    /// <summary>
    /// Example: with isGuestArena true, the own scheme goes to PlacerEnemy and the enemy scheme to
    /// PlacerOwn, and RefillTeam receives the same flag so it fills those same placers.
    /// </summary>
    private void RefillField()
    {
        // A None scheme leaves that side's placer untouched.
        if (schemeOwn != TacticScheme.None)
        {
            UIPositionsPlacerCup currentPlacer = _match.isGuestArena ? PlacerEnemy : PlacerOwn;
            currentPlacer.Scheme = schemeOwn;
            currentPlacer.Reposition();
            RefillTeam(true, _match.isGuestArena);
        }

        if (schemeEnemy != TacticScheme.None)
        {
            UIPositionsPlacerCup currentPlacer = _match.isGuestArena ? PlacerOwn : PlacerEnemy;
            currentPlacer.Scheme = schemeEnemy;
            currentPlacer.Reposition();
            RefillTeam(false, _match.isGuestArena);
        }
    }

    /// <summary>
    /// Fills one placer's slots with the recorded players of that side and marks them with teamOwn.
    /// </summary>
    private void RefillTeam(bool own, bool isGuestMatch = false)
    {
        Dictionary<FootballerHistorical, FootballerPositions> providerCollection;
        UIPositionsPlacerCup currentPlacer;

        if (own)
        {
            // A copy is taken because matched entries are removed below, and the match's own
            // dictionary must stay intact.
            providerCollection = new Dictionary<FootballerHistorical, FootballerPositions>(_match.PositionsHistoricalOwn);
            currentPlacer = isGuestMatch ? PlacerEnemy : PlacerOwn;
        }
        else
        {
            providerCollection = new Dictionary<FootballerHistorical, FootballerPositions>(_match.PositionsHistoricalEnemy);
            currentPlacer = isGuestMatch ? PlacerOwn : PlacerEnemy;
        }

        // Logs the placer's slot positions, then the recorded positions, one line each.
        string debugString = string.Empty;
        foreach (UIFootballerFieldPos fieldItem in currentPlacer.Positions)
        {
            debugString += fieldItem.Position.ToString() + " ";
        }
        Debug.Log(debugString);

        debugString = string.Empty;
        foreach (KeyValuePair<FootballerHistorical, FootballerPositions> pair in providerCollection)
        {
            debugString += pair.Value + " ";
        }
        Debug.Log(debugString);

        // Each slot takes the first unused record with the same position. Removing it lets two
        // slots of the same position get different players. The break right after Remove ends the
        // inner enumeration before the modified dictionary could be enumerated again. A slot with
        // no match keeps its previous Data.
        foreach (UIFootballerFieldPos fieldItem in currentPlacer.Positions)
        {
            foreach (KeyValuePair<FootballerHistorical, FootballerPositions> pair in providerCollection)
            {
                if (fieldItem.Position != pair.Value)
                {
                    continue;
                }

                fieldItem.Data = pair.Key;
                fieldItem.teamOwn = own;
                providerCollection.Remove(pair.Key);
                break;
            }
        }
    }
}

/*
 * Rebuilds a roster grid each time the component is enabled: old rows are destroyed, the current
 * club's footballer ids are resolved through DataFootballer.All and sorted by current position,
 * and each player gets a prefab row bound to its data. Start stores the component in the static
 * instance.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIPageTeamPageLineup : MonoBehaviour {

    public UIGrid Grid;

    public UITabManager TabManagerParent;

    public GameObject Prefab;

    public static UIPageTeamPageLineup instance;

    void Start() {
        instance = this;
    }

    void Update () {
        
    }

    void OnEnable() {
        // Rows from the last showing are cleared first, so the grid also ends up empty when no
        // club is current.
        foreach (Transform child in Grid.GetChildList())
            NGUITools.Destroy(child.gameObject);

        if (FootballManager.ClubCurrent == null)
            return;

        var list = new List<DataFootballer>();
        foreach (var footballerId in FootballManager.ClubCurrent.Footballers) {
            DataFootballer footballer;
            // Ids missing from DataFootballer.All are skipped rather than shown.
            if (DataFootballer.All.TryGetValue(footballerId, out footballer))
                list.Add(footballer);
        }

        list.Sort(DataFootballer.SortFootballersByCurrentPosition);

        foreach (var footballer in list) {
            var go = GameObject.Instantiate<GameObject>(Prefab);
            var tr = go.transform;
            Grid.AddChild(tr);
            tr.localScale = Vector3.one;
            UIFootballer uiFootballer = go.GetComponent<UIFootballer>();
            uiFootballer.Data = footballer;
        }

        Grid.Reposition();

    }

}

/*
 * Fills a grid with one row per footballer id and hides itself after a row is clicked. Each row
 * reports its position in the given list, not the footballer id, so the caller must map the index
 * back through the same list it passed in. OnSelectFootballer must be assigned before a click
 * arrives.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class FootballersForAutosubsList : MonoBehaviour
{
    public UIGrid Grid;
    public Transform Prefab;

    public Action<int> OnSelectFootballer;
    
    void Start()
    {
    }

    void Update()
    {
        
    }

    internal void SetData(List<long> footballerIds)
    {
        // Old rows are destroyed first, so the grid is emptied even when the method returns early
        // for no current club or an empty list.
        foreach (Transform child in Grid.GetChildList())
        {
        	NGUITools.Destroy(child.gameObject);
        }
        
        if (FootballManager.ClubCurrent == null)
        {
            return;
        }
        if (footballerIds.Count == 0)
        {
            return;
        }
        for (int i = 0; i < footballerIds.Count; i++)
        {
            Transform item = Instantiate(Prefab);
            Grid.AddChild(item);
            item.localScale = Vector3.one;
            FootballerForAutosubInGrid script = item.GetComponent<FootballerForAutosubInGrid>();
            // The row index is the position in footballerIds; for ids {17, 42} the second row
            // reports 1, not 42.
            script.index = i;
            script.SelectFootballer += OnFootballerSelected;

            UIFootballer uiFootballer = item.GetComponent<UIFootballer>();
            uiFootballer.Data = DataFootballer.All[footballerIds[i]];
        }
        Grid.Reposition();
    }

    void OnFootballerSelected(int index)
    {
        OnSelectFootballer(index);
        // A single pick closes the list.
        gameObject.SetActive(false);
    }
}

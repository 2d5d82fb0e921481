/*
 * One row of the substitute list grid; a click reports the row's index through SelectFootballer,
 * and does nothing while index is still -1.
 */
using System;
using UnityEngine;

public class FootballerForAutosubInGrid : MonoBehaviour
{
    internal Action<int> SelectFootballer;

    internal int index = -1;
    
    void Start()
    {
    }

    void Update()
    {
        
    }

    void OnClick()
    {
        if (index != -1)
        {
            SelectFootballer(index);
        }
    }
}

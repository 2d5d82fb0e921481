/*
 * Base for components that redraw when club data changes. When ListenToClub is set, it subscribes
 * to DataClub.instance.OnDataUpdate on enable and unsubscribes on disable. Each update is
 * forwarded to the overridable OnClubUpdate.
 */
using UnityEngine;

public class UIClubAndFootballerEventListenerForm : MonoBehaviour
{
    [SerializeField] protected bool ListenToClub;
    [SerializeField] protected bool ListenToFootballer;
    

    protected virtual void OnEnable()
    {
        if(ListenToClub)
            SubscribeOnClubUpdate();
        if (ListenToFootballer)
            SubscribeOnFootballerUpdate();
    }

    /// <summary>
    /// The flags must keep the values they had in OnEnable, or the removal here will not match the
    /// subscription.
    /// </summary>
    protected virtual void OnDisable()
    {
        if(ListenToClub)
            UnsubscribeOnClubUpdate();
        if (ListenToFootballer)
            UnsubscribeOnFootballerUpdate();
    }
    
     
    private void SubscribeOnClubUpdate()
    {
        DataClub.instance.OnDataUpdate += OnClubUpdateHandler;
    }

    private void UnsubscribeOnClubUpdate()
    {
        DataClub.instance.OnDataUpdate -= OnClubUpdateHandler;
    }
    
    private void SubscribeOnFootballerUpdate() { }
    private void UnsubscribeOnFootballerUpdate() { }

    private void OnClubUpdateHandler()
    {
        OnClubUpdate();
    }

    protected virtual void OnClubUpdate()
    {
        
    }
}

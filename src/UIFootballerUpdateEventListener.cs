/*
 * Relays a footballer's OnUpdate event to the inspector-set OnUpdate delegate for the footballer
 * under FootballerId. Setting the id moves the subscription from the old footballer to the new
 * one, enabling resubscribes and disabling unsubscribes. FixedUpdate notices when
 * DataFootballer.All holds a different object under the id, moves the subscription onto it and
 * fires an update.
 */
using UnityEngine;

public class UIFootballerUpdateEventListener : MonoBehaviour
{
    private long _id = -1;

    public EventDelegate OnUpdate;

    internal DataFootballer data;

    public long FootballerId
    {
        get { return _id; }
        set
        {
            // The old handler is removed before _id changes, because removal looks the footballer
            // up by _id.
            UnsubscribeFromEvents();
            _id = value;
            SubscribeOnEvents();
        }
    }

    // Use this for initialization
    void Start()
    {

    }

    void OnEnable()
    {
        // Ids of 0 or below mean no footballer is tracked.
        if (_id > 0)
        {
            // Removing first keeps the handler attached only once if the component is enabled
            // again.
            UnsubscribeFromEvents();
            SubscribeOnEvents();
        }
    }

    void OnDisable()
    {
        UnsubscribeFromEvents();
    }

    //Собственно сам апдейт.
    void FixedUpdate()
    {
        if (!DataFootballer.All.ContainsKey(_id))
            return;
        // Reference comparison: a replaced entry under the same id counts as new data, and one
        // immediate update is fired for it.
        if (data != DataFootballer.All[_id])
        {
            if (data != null)
                data.OnUpdate -= OnFootballerUpdate;
            data = DataFootballer.All[_id];
            // SubscribeOnEvents also stores the new entry in data.
            SubscribeOnEvents();
            OnFootballerUpdate();
        }
    }

    private void SubscribeOnEvents()
    {
        if (_id > 0 && DataFootballer.All.ContainsKey(_id))
        {
            // A released footballer is no longer in DataFootballer.All and is skipped.
            DataFootballer.All[_id].OnUpdate += OnFootballerUpdate;
            data = DataFootballer.All[_id];
        }
    }

    private void UnsubscribeFromEvents()
    {
        if (_id > 0 && DataFootballer.All.ContainsKey(_id))
        {
            DataFootballer.All[_id].OnUpdate -= OnFootballerUpdate;
        }
    }

    private void OnFootballerUpdate()
    {
        OnUpdate.Execute();
    }

}

/*
 * Base for UI forms that react to match events. On enable it subscribes, as two inspector flags
 * select, to match start and end on FootballManager.Instance and to in-match changes on
 * FootballManager.Instance and the static MatchEventController events; on disable it removes the
 * same handlers. Each private handler forwards to an abstract or virtual method, so subclasses
 * write only the reactions. The flags need to keep their values between OnEnable and OnDisable for
 * the removed handlers to match the added ones.
 */
using UnityEngine;

public abstract class UIEventListenerForm : MonoBehaviour
{
    [SerializeField]
    protected bool ListenToMatchStartEnd;
    [SerializeField]
    protected bool ListenToMatchChanges;

    /// <summary>
    /// Overrides must call base.OnEnable and base.OnDisable, or subscription and removal do not
    /// happen.
    /// </summary>
    protected virtual void OnEnable()
    {
        if (ListenToMatchStartEnd)
        {
            SubscribeOnMatchStartEnd();
        }
        if (ListenToMatchChanges)
        {
            SubscribeOnMatchChanges();
        }
    }
    protected virtual void OnDisable()
    {
        if (ListenToMatchStartEnd)
        {
            UnsubscribeOnMatchStartEnd();
        }
        if (ListenToMatchChanges)
        {
            UnsubscribeOnMatchChanges();
        }
    }

    /// <summary>
    /// FootballManager.Instance must already exist when the form is enabled or disabled, since it
    /// is dereferenced here.
    /// </summary>
    private void SubscribeOnMatchStartEnd()
    {
        // Handlers are method-group delegates of this instance; removing the same method group
        // later works because delegate equality compares target and method.
        FootballManager.Instance.OnMatchStart += OnMatchStartHandler;
        FootballManager.Instance.OnMatchFinish += OnMatchEndHandler;
    }
    private void UnsubscribeOnMatchStartEnd()
    {
        FootballManager.Instance.OnMatchStart -= OnMatchStartHandler;
        FootballManager.Instance.OnMatchFinish -= OnMatchEndHandler;
    }
    private void SubscribeOnMatchChanges()
    {
        FootballManager.Instance.OnSingleSubstitution += OnSubFromServerHandler;
        FootballManager.Instance.OnRedCard += OnRedCardHandler;
        FootballManager.Instance.OnYellowCard += OnYellowCardHandler;
        FootballManager.Instance.OnInjure += OnInjureHandler;
        FootballManager.Instance.OnFootballerPositionChanged += OnFootballerPositionChangedHandler;
        FootballManager.Instance.OnFootballerPositionChangedAfterRedCard += OnFootballerPositionChangedAfterRedCardHandler;
        // These events are static, so each keeps a reference to this form until the handler is
        // removed in OnDisable.
        MatchEventController.OnSubsConfirmation += OnSubsConfirmationFromServerHandler;
        MatchEventController.OnTacticsConfirmation += OnTacticsConfirmationFromServerHandler;
        MatchEventController.OnSchemeConfirmation += OnSchemeConfirmationFromServerHandler;
        MatchEventController.OnRatingUpdate += OnRatingChangedHandler;
    }
    private void UnsubscribeOnMatchChanges()
    {
        FootballManager.Instance.OnSingleSubstitution -= OnSubFromServerHandler;
        FootballManager.Instance.OnRedCard -= OnRedCardHandler;
        FootballManager.Instance.OnYellowCard -= OnYellowCardHandler;
        FootballManager.Instance.OnInjure -= OnInjureHandler;
        FootballManager.Instance.OnFootballerPositionChanged -= OnFootballerPositionChangedHandler;
        FootballManager.Instance.OnFootballerPositionChangedAfterRedCard -= OnFootballerPositionChangedAfterRedCardHandler;
        MatchEventController.OnTacticsConfirmation -= OnTacticsConfirmationFromServerHandler;
        MatchEventController.OnSchemeConfirmation -= OnSchemeConfirmationFromServerHandler;
        MatchEventController.OnSubsConfirmation -= OnSubsConfirmationFromServerHandler;
        MatchEventController.OnRatingUpdate -= OnRatingChangedHandler;
    }

    /// <summary>
    /// Every subclass has to implement all eleven of these reactions, even if the body is empty.
    /// </summary>
    protected abstract void OnSubFromServer();
    protected abstract void OnSubsConfirmationFromServer();
    protected abstract void OnSchemeConfirmationFromServer();
    protected abstract void OnTacticsConfirmationFromServer();
    protected abstract void OnRedCard();
    protected abstract void OnYellowCard();
    protected abstract void OnInjure();
    protected abstract void OnFootballerPositionChangedAfterRedCard();
    protected abstract void OnFootballerPositionChanged();
    protected abstract void OnMatchStart();
    protected abstract void OnMatchEnd();

    private void OnSubFromServerHandler()
    {
        OnSubFromServer();
    }
    private void OnSubsConfirmationFromServerHandler()
    {
        OnSubsConfirmationFromServer();
    }
    private void OnSchemeConfirmationFromServerHandler()
    {
        OnSchemeConfirmationFromServer();
    }
    private void OnTacticsConfirmationFromServerHandler()
    {
        OnTacticsConfirmationFromServer();
    }
    private void OnRedCardHandler()
    {
        OnRedCard();
    }
    private void OnYellowCardHandler()
    {
        OnYellowCard();
    }
    private void OnInjureHandler()
    {
        OnInjure();
    }
    private void OnFootballerPositionChangedAfterRedCardHandler()
    {
        OnFootballerPositionChangedAfterRedCard();
    }
    private void OnFootballerPositionChangedHandler()
    {
        OnFootballerPositionChanged();
    }
    /// <summary>
    /// This is the only handler that takes an argument, and the own flag is passed through
    /// unchanged.
    /// </summary>
    private void OnRatingChangedHandler(bool own)
    {
        OnRatingChanged(own);
    }
    /// <summary>
    /// Unlike the others this reaction is virtual with an empty body, so subclasses may leave it
    /// out.
    /// </summary>
    protected virtual void OnRatingChanged(bool own)
    {
    }
    private void OnMatchStartHandler()
    {
        OnMatchStart();
    }
    private void OnMatchEndHandler()
    {
        OnMatchEnd();
    }

}

/*
 * Applies server confirmations of tactics, substitutions and formation to the last match's current
 * tactics, then raises the matching static event only while a match is in progress. Rating updates
 * skip the apply step and just forward their flag.
 */
using System;

public static class MatchEventController {

	public static event Action OnTacticsConfirmation;
	public static event Action OnSubsConfirmation;
	public static event Action OnSchemeConfirmation;
	public static event Action<Boolean> OnRatingUpdate;

	public static void TacticsConfirmationFromServer (Boolean yesFromServer) {

		DataClub.instance.lastMatch.CurrentTactics.ApplyTacticsOnClient (yesFromServer);

		CallEventForCurrentMatch (OnTacticsConfirmation);
	}
	public static void SubsConfirmationFromServer (Boolean yesFromServer) {

		DataClub.instance.lastMatch.CurrentTactics.ApplySubsOnClient (yesFromServer);

		CallEventForCurrentMatch (OnSubsConfirmation);
	}

	public static void SchemeConfirmationFromServer (Boolean yesFromServer) {

		DataClub.instance.lastMatch.CurrentTactics.ApplySchemeOnClient (yesFromServer);

		CallEventForCurrentMatch (OnSchemeConfirmation);
	}

	/// <summary>
	/// Nothing is raised outside a live match, and an event with no subscribers (null) is skipped
	/// without error.
	/// </summary>
	private static void CallEventForCurrentMatch (Action evt) {
		if (FootballManager.MatchIsGoingNow && evt != null) {
			evt.Invoke ();
		}
	}
	private static void CallEventForCurrentMatch (Action <Boolean> evt, Boolean b) {
		if (FootballManager.MatchIsGoingNow && evt != null) {
			evt.Invoke (b);
		}
	}
	private static void CallEvent (Action evt) {
		if (evt != null) {
			evt.Invoke ();
		}
	}

	public static void ApplyRatingFromServer (Boolean own) {
		CallEventForCurrentMatch (OnRatingUpdate, own);
	}
}

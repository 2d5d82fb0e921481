/// <summary>
/// Помощник типов всплывающих окон
/// </summary>
public static class ConfirmTypeExtension
{
    /// <summary>
    /// Конкретизированный тип сообщения
    /// </summary>
    /// <param name="confirmType"></param>
    /// <returns></returns>
    public static string GetText(this ConfirmType confirmType)
    {
        // Stays empty for FootballerSell and for any type without a case, so callers get an empty
        // string rather than null.
        string text = string.Empty;
        // The renew text names the footballer whose card is open.
        DataFootballer footballer = FootballManager.selectedFootballer != null ? FootballManager.selectedFootballer.Data : null;
        switch (confirmType)
        {
            case ConfirmType.FootballerSell:
                break;
            case ConfirmType.FootballerSack:
                text = "Terminating contract will cost You € 1 K as \nYou need to honour full amount specified until the end of his contract. \nAre You sure You want to proceed??";
                break;
            // Needs a footballer card open: footballer is null when
            // FootballManager.selectedFootballer is, and NameFirst is read from it.
            case ConfirmType.FootballerRenew:
                text = footballer.NameFirst+ " would like a wage of € 20 K per season during following 3 seasons, plus one-time bonus of 1 K";
                break;
            // Both save types share one prompt about quitting without saving.
            case ConfirmType.FootballerSave:
            case ConfirmType.TacticsSave:
                text = "Are you sure that you want to quit without saving changes?";
                break;
            case ConfirmType.TrainingAutoAssign:
                text = "Are you sure that you want to spread the training points automatically?";
                break;
        }

        // The wage, term and cost figures in these texts are fixed literals, not read from any
        // data.
        return text;
    }

}

/*
 * Builds a finance summary from four long values in a server object and derives each total as
 * income minus expense.
 */
using Sfs2X.Entities.Data;
using UnityEngine;

public class Finanses
{
    public long incomeSeason;
    public long incomeToday;
    public long expanceSeason;
    public long expanceToday;

    public long totalSeason;
    public long totalToday;

    public static Finanses FromSFSObject(ISFSObject from)
    {
        Finanses finanses = new Finanses();
        finanses.expanceSeason = from.GetLong("expanceSeason");
        finanses.expanceToday = from.GetLong("expanceToday");
        finanses.incomeSeason = from.GetLong("incomeSeason");
        finanses.incomeToday = from.GetLong("incomeToday");

        // For income 1000 and expense 1300 the total is -300; negative totals are kept as they
        // are.
        finanses.totalSeason = finanses.incomeSeason - finanses.expanceSeason;
        finanses.totalToday = finanses.incomeToday - finanses.expanceToday;

        return finanses;
    }
}

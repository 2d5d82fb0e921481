/*
 * Maps a sponsorship's Name to the Sponsors enum, ignoring letter case.
 */
using System;

public static class SponsorsExtension
{
    public static Sponsors GetSponsor(this DataSponsor sponsorship)
    {
        return (Sponsors)Enum.Parse(typeof(Sponsors), sponsorship.Name, true);
    }
}

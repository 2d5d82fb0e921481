/*
 * Reorders a leaderboard by ascending position and returns a new dictionary keyed by club id, with
 * entries added in that order. The input dictionary is left untouched.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Sorting
{
    public static Dictionary<int, LeaderboardClub> Sort(Dictionary<int, LeaderboardClub> leaderboard)
    {
        LeaderboardClub[] array = new LeaderboardClub[leaderboard.Count];
        Dictionary<int, LeaderboardClub> sorted = new Dictionary<int, LeaderboardClub>();
        for (int i = 0; i < array.Length; ++i)
        {
            array[i] = leaderboard.ElementAt(i).Value;
        }

        // Bubble sort that swaps only on strict less-than, so clubs with equal positions keep
        // their original order. Positions 3, 1, 2 end as 1, 2, 3.
        for (int i = 0; i < array.Length; ++i)
        {
            for (int j = 1; j < array.Length; ++j)
            {
                if (array[j].position < array[j - 1].position)
                {
                    LeaderboardClub tmp = array[j];
                    array[j] = array[j - 1];
                    array[j - 1] = tmp;
                }
            }
        }
        for (int i = 0; i < array.Length; ++i)
        {
            // If two clubs share a clubId, Add throws.
            sorted.Add(array[i].clubId, array[i]);
        }
        return sorted;
    }
}

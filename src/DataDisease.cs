/*
 * Holds a fixed, lazily built table of four diseases keyed by id, each tied to the heal type that
 * treats it, and picks a random disease of a requested heal type.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DataDisease
{
    public int Id;

    public HealType Type;

    public string Name = string.Empty;

    /// <summary>
    /// Stays null until the Diseases getter first runs, which then fills it.
    /// </summary>
    private static Dictionary<int, DataDisease> _diseases;

    public static Dictionary<int, DataDisease> Diseases
    {
        get
        {
            if (_diseases == null)
            {
                GenerateDeseases();
            }
            return _diseases;
        }
    }

    public DataDisease(int id, HealType type, string name)
    {
        Id = id;
        Type = type;
        Name = name;
    }

    private static void GenerateDeseases()
    {
        _diseases = new Dictionary<int, DataDisease>();

        _diseases.Add(0, new DataDisease(0, HealType.Health, "Broken leg"));
        _diseases.Add(1, new DataDisease(1, HealType.Health, "Achilles tendor rupture"));
        _diseases.Add(2, new DataDisease(2, HealType.Morale, "Depression"));
        _diseases.Add(3, new DataDisease(3, HealType.Form, "Fatigue"));
    }

    public static int GetRandomDisease(HealType hType)
    {
        // Random.Range with ints excludes the upper bound, so this draws ids 0 to Count-1. That
        // only works while the keys stay contiguous from 0. Draws repeat until one matches hType;
        // for Morale only id 2 qualifies.
        int disease = UnityEngine.Random.Range(0, Diseases.Count);
        while (Diseases[disease].Type != hType)
            disease = UnityEngine.Random.Range(0, Diseases.Count);

        return disease;
    }
}

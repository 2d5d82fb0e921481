using Sfs2X.Entities.Data;
using UnityEngine;

/// <summary>
/// Данные о трофее
/// </summary>
public class DataTrophy : DataItem
{
    /// <summary>
    /// Тип трофея
    /// </summary>
    public TrophyTypes TrophyType;

    /// <summary>
    /// Занятое место
    /// </summary>
    public int Place;

    public DataTrophy() { }

    public DataTrophy(ISFSObject data) : base(data) { }

    #region Методы

    /// <summary>
    /// The trophy type is cast straight from an int, so unknown values pass through unchecked.
    /// </summary>
    public override void ReadData(ISFSObject data)
    {
        base.ReadData(data);
        TrophyType = (TrophyTypes)data.GetInt("type");
        Place = data.GetInt("place");
    }
    #endregion
}

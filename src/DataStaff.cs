using System.Collections.Generic;
using Sfs2X.Entities.Data;
using UnityEngine;

/// <summary>
/// Данные о персонале спецов
/// </summary>
public class DataStaff : DataItem
{
    /// <summary>
    /// Имя
    /// </summary>
    public string NameFirst;

    /// <summary>
    /// Фамилия
    /// </summary>
    public string NameLast;

    /// <summary>
    /// Месячная ("€ 8 K per month")
    /// </summary>
    public long Salary;

    /// <summary>
    /// Специализация
    /// </summary>
    public StaffType Specialty;

    /// <summary>
    /// Страна (национальность)
    /// </summary>
    public Countries Country;

    /// <summary>
    /// Стоимость апгрейда
    /// </summary>
    public long LevelUpCost;

    /// <summary>
    /// Нанят?
    /// </summary>
    public bool IsHired;

    /// <summary>
    /// Стоимость трансфера
    /// </summary>
    public long MarketValue;

    /// <summary>
    /// Уровень
    /// </summary>
    public int Level;

    /// <summary>
    /// Обучается ли
    /// </summary>
    public bool Learning;

    /// <summary>
    /// Зарплата
    /// </summary>
    public string SalaryText;

    /// <summary>
    /// Специализация специалиста(текст)
    /// </summary>
    public string SpecialtyText;

    /// <summary>
    /// Стоимость апгрейда
    /// </summary>
    public string LevelUpCostText;

    /// <summary>
    /// Картинка национальности
    /// </summary>
    public Texture2D NationalityImage;

    /// <summary>
    /// Трансферная стоимость
    /// </summary>
    public string MarketValueText;

    /// <summary>
    /// Срок контракта
    /// </summary>
    public int Term;

    /// <summary>
    /// Контейнер всех сотрудников
    /// </summary>
    public static Dictionary<int, DataStaff> All = new Dictionary<int, DataStaff>();

    public DataStaff()
    {
    }

    public DataStaff(ISFSObject data)
        : base(data)
    {
    }

    #region Методы

    /// <summary>
    /// The Id is read again here after base.ReadData; the entry in All is replaced so the newest
    /// object wins.
    /// </summary>
    public override void ReadData(ISFSObject data)
    {
        base.ReadData(data);
        Id = data.GetInt("id");
        NameFirst = data.GetUtfString("namefirst");
        NameLast = data.GetUtfString("namelast");
        Country = data.GetEnum<Countries>("country");
        Specialty = data.GetEnum<StaffType>("specialty");
        MarketValue = data.GetLong("marketvalue");
        Salary = data.GetLong("salary");
        Level = data.GetInt("level");
        LevelUpCost = data.GetLong("costlevelup");
        IsHired = data.GetBool("ishired");

        // Removing before adding avoids the duplicate-key exception from Dictionary.Add.
        if (All.ContainsKey(Id))
            All.Remove(Id);
        All.Add(Id, this);
    }
    #endregion
}

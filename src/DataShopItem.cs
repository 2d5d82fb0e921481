using System;
using Sfs2X.Entities.Data;
using UnityEngine;

/// <summary>
/// Данные о магазинном предмете
/// </summary>
public class DataShopItem : DataItem
{
    /// <summary>
    /// Цена
    /// </summary>
    public long Cost;

    /// <summary>
    /// Старая цена
    /// </summary>
    public long CostOld;

    /// <summary>
    /// Срок истечения
    /// </summary>
    public DateTime ExpiresDate;

    /// <summary>
    /// Тип предмета
    /// </summary>
    public ItemType ItemTypeVal;

    /// <summary>
    /// Иконка
    /// </summary>
    public int Icon;

    /// <summary>
    /// Имя
    /// </summary>
    public string Name;

    /// <summary>
    /// Premium или нет
    /// </summary>
    public bool IsPremium;

    /// <summary>
    /// New или нет
    /// </summary>
    public bool IsNew;

    /// <summary>
    /// "Официальный" или нет
    /// </summary>
    public bool IsOfficial;

    /// <summary>
    /// Идет ли распродажа несколько дней
    /// </summary>
    public bool IsOnSale;

    public bool MoraleVisible;
    public bool RestVisible;
    public bool TreatmentVisible;
    public int BoostersCount;
    public bool IsStorage;
    public string ActiveText;

    /// <summary>
    /// Для магазина. Показывает для каких предметов есть бустеры
    /// Темные предметы намекают на то-что может быть лучше.
    /// </summary>
    public static Color[] Colors = new Color[]
    {
        new Color(1f, 1f, 1f), //0 	//белый
        new Color(1f, 0.9f, 0.4f), //1	//бледно жёлтый
        new Color(1f, 0.7f, 0f), //2	//жёлтый
        new Color(1f, 0.5f, 0f), //3	//оранжевый
        new Color(1f, 0.8f, 0.8f), //4	//бледно красный
        new Color(1f, 0.2f, 0.2f), //5	//красноватый
        new Color(0.8f, 0f, 0f), //6	//тёмно красный
        new Color(0.5f, 0f, 0f), //7	//очень тёмно красный
        new Color(0.5f, 1f, 0.5f), //8	//бледно зелёный
        new Color(0.5f, 0.8f, 0f), //9	//жёлто зелёный
        new Color(0.4f, 0.6f, 0f), //10	//тёмно жёлто-зелёный
        new Color(0.5f, 0.8f, 1f), //11	//светло-голубой
        new Color(0.2f, 0.5f, 0.9f), //12	//голубой
        new Color(0.8f, 0.2f, 1f), //13	//розовато-фиолетовый
        new Color(0.2f, 0f, 0.8f), //14 	//тёмно фиолетый
        new Color(0f, 0f, 0f), //15	//чёрный
    };

    public DataShopItem()
    {
    }

    public DataShopItem(ISFSObject data) : base(data)
    {
    }

    /// <summary>
    /// Чтение данных
    /// </summary>
    /// <param name="data">Полученные с сервера данные</param>
    public override void ReadData(ISFSObject data)
    {
        base.ReadData(data);
        IsPremium = data.GetBool("ispremium");
        IsNew = data.GetBool("isnew");
        IsOfficial = data.GetBool("isofficial");
        Cost = data.GetLong("cost");

        IsOnSale = data.GetBool("isonsale");
        if (IsOnSale)
        {
            CostOld = data.GetLong("costold");
            ExpiresDate = data.GetDateTime("expires");
        }
    }

    /// <summary>
    /// Подготавливает данные перед отсылкой на сервер
    /// </summary>
    /// <param name="data">Данные</param>
    public override void BuildData(ISFSObject data)
    {
        base.BuildData(data);
    }
}

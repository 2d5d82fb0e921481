using System;
using System.Collections.Generic;
using Sfs2X.Entities.Data;

/// <summary>
/// Данные о член. спонсорства
/// </summary>
public class DataSponsor : IComparable<DataSponsor>
{
    /// <summary>
    /// Id
    /// </summary>
    public int Id;

    /// <summary>
    /// Тип контракта
    /// </summary>
    public ContractTypes ContractType;

    /// <summary>
    /// Тип оплаты
    /// </summary>
    public PaymentTypes PaymentType;

    /// <summary>
    /// Название спонсора
    /// </summary>
    public Sponsors Sponsor;

    /// <summary>
    /// Тип валюты
    /// </summary>
    public PaymentCurrencies PaymentCurrency;

    /// <summary>
    /// Сумма оплаты
    /// </summary>
    public long Payment;

    /// <summary>
    /// Сумма доп. оплаты
    /// </summary>
    public long AdditionalPayment;

    /// <summary>
    /// Частота доп. оплаты (раз в месяц, всего в матче и т.д.)
    /// </summary>
    public long AdditionalPaymentFrequency;

    /// <summary>
    /// Продолжительность действия
    /// </summary>
    public int Duration;

    /// <summary>
    /// Время с которого доступен
    /// </summary>
    public int AvailableSince;

    /// <summary>
    /// Время до которого доступен
    /// </summary>
    public int AvailableUntil;

    /// <summary>
    /// Доступен или нет
    /// </summary>
    public bool IsAvailable;

    /// <summary>
    /// Подписан или нет
    /// </summary>
    public bool IsSigned;

    /// <summary>
    /// Когда подписан
    /// </summary>
    public long SignedAt;

    /// <summary>
    /// Когда истекает (если подписан)
    /// </summary>
    public long ExpiresAt;

    /// <summary>
    /// Время последнего получения денег
    /// </summary>
    public long LastTimeMoneyTaken;

    /// <summary>
    /// Название спонсора
    /// </summary>
    public string Name;

    /// <summary>
    /// Сколько осталось дней
    /// </summary>
    public int DaysLeft;

    /// <summary>
    /// Отформатированный текст типа оплаты
    /// </summary>
    public string PaymentTypeUi;

    /// <summary>
    /// "Телевидение" (список всех спонсоров типа "телевидение")
    /// </summary>
    private readonly List<DataSponsor> _tvs = new List<DataSponsor>();

    /// <summary>
    /// "Футболки" (список всех спонсоров типа "футболки")
    /// </summary>
    private readonly List<DataSponsor> _shirts = new List<DataSponsor>();

    /// <summary>
    /// Reads fields in a fixed set of keys. The signed-only times stay zero when issigned is false.
    /// </summary>
    public DataSponsor(ISFSObject data)
    {
        Id = data.GetInt("id");
        ContractType = (ContractTypes)data.GetInt("contract");
        Sponsor = (Sponsors)data.GetInt("sponsor");
        Payment = data.GetLong("payment");
        PaymentType = (PaymentTypes)data.GetInt("paymenttype");
        PaymentCurrency = (PaymentCurrencies)data.GetInt("paymentcurrency");
        AdditionalPayment = data.GetLong("paymentadditional");
        // This value is read as an int but stored in a long field.
        AdditionalPaymentFrequency = data.GetInt("paymentadditionalfrequency");
        Duration = data.GetInt("duration");
        IsAvailable = data.GetBool("isavailable");
        AvailableSince = data.GetInt("availablesince");
        AvailableUntil = data.GetInt("availableuntil");

        IsSigned = data.GetBool("issigned");
        if (IsSigned)
        {
            SignedAt = data.GetLong("signedstart");
            ExpiresAt = data.GetLong("signedend");
            LastTimeMoneyTaken = data.GetLong("lasttimemoneytaken");
        }

        // _tvs and _shirts are per-instance lists, so each holds at most this one object.
        if (ContractType.IsShirt())
        {
            _shirts.Add(this);
        }
        else if (ContractType.IsTv())
        {
            _tvs.Add(this);
        }
    }

    /// <summary>
    /// Подписать
    /// </summary>
    public void Sign()
    {
        // A signed sponsor is never re-sent; there is no local state change here, only the
        // request.
        if (IsSigned)
        {
            return;
        }

        var data = new SFSObject();
        data.PutInt("id", Id);
        SmartFoxConnector.Send("sponsorsign", data);
    }

    /// <summary>
    /// Ordering uses PaymentType alone; sponsors with the same type compare equal whatever their
    /// payment.
    /// </summary>
    public int CompareTo(DataSponsor other)
    {
        if (PaymentType > other.PaymentType)
        {
            return 1;
        }
        if (PaymentType < other.PaymentType)
        {
            return -1;
        }
        return 0;
    }
}

/// <summary>
/// Помощник типов контрактов
/// </summary>
public static class ContractTypeExtensions
{
    public static bool IsTv(this ContractTypes contractType)
    {
        return contractType == ContractTypes.Tv;
    }

    public static bool IsShirt(this ContractTypes contractType)
    {
        return contractType == ContractTypes.Shirt;
    }
}

/// <summary>
/// Помощник валют оплаты
/// </summary>
public static class PaymentCurrencyExtensions
{
    public static bool IsMoney(this PaymentCurrencies paymentCurrency)
    {
        return paymentCurrency == PaymentCurrencies.Money;
    }

    public static bool IsTokens(this PaymentCurrencies paymentCurrency)
    {
        return paymentCurrency == PaymentCurrencies.Tokens;
    }
}

/// <summary>
/// Помощник типов оплаты
/// </summary>
public static class PaymentTypeExtensions
{
    public static bool IsUntilSeason(this PaymentTypes paymentType)
    {
        return paymentType == PaymentTypes.SeasonContract;
    }

    public static bool IsAlwaysAvailable(this PaymentTypes paymentType)
    {
        // The default enum value counts as always available, along with the listed periodic types.
        return paymentType == default(PaymentTypes)
            || paymentType == PaymentTypes.BiweeklyContract
            || paymentType == PaymentTypes.WeeklyContract
            || paymentType == PaymentTypes.DailyContract
            || paymentType == PaymentTypes.StableIncome
            || paymentType == PaymentTypes.ExtraForDedication;
    }
}

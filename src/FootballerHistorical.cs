using System;

/// <summary>
/// Прошлое (перед матчем) состояние футболиста. Карточки, травмы
/// </summary>
[Serializable]
public class FootballerHistorical
{
    /// <summary>
    /// Имя
    /// </summary>
    public string Name;

    /// <summary>
    /// Номер
    /// </summary>
    public int Number;

    /// <summary>
    /// Рейтинг
    /// </summary>
    public int Rating;

    /// <summary>
    /// Национальность
    /// </summary>
    public Countries Country;

    /// <summary>
    /// Травма
    /// </summary>
    public InjureTypes Injure;

    /// <summary>
    /// Карточка
    /// </summary>
    public CardState Card;

    /// <summary>
    /// Капитан
    /// </summary>
    public bool IsCaptain;
}

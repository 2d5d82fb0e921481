using System.Collections.Generic;
using Sfs2X.Entities.Data;
using UnityEngine;

/// <summary>
/// Данные об логотипе/футболке
/// </summary>
public class DataShirt : DataShopItem
{
    /// <summary>
    /// Роль формы(дом, выезд, рез)
    /// </summary>
    public ShirtRole Role;

    /// <summary>
    /// Цвет1
    /// </summary>
    public Color Color1;

    /// <summary>
    /// Цвет2
    /// </summary>
    public Color Color2;

    /// <summary>
    /// Паттерн
    /// </summary>
    public byte Pattern;

    /// <summary>
    /// Контейнер для всех объектов Футболки(формы)
    /// </summary>
    public static Dictionary<int, DataShirt> All = new Dictionary<int, DataShirt>();

    public DataShirt()
    {
        // Returns early when GenerateDummyItemId reports true for the ids already in All; in that
        // case no default colours are set and the shirt is not registered.
        if (GenerateDummyItemId(All.Keys, 10))
            return;

        // Fixed placeholder colours and pattern 1 for a locally created shirt, so it has a look
        // before any server data arrives.
        Color1 = new Color32(184, 215, 167, 255);
        Color2 = new Color32(162, 118, 198, 255);
        Pattern = 1;
        //обновляем или дополняем словарь объектов Футболок(форм)
        All.Update(Id, this);
    }

    public DataShirt(ISFSObject data) : base(data)
    {
    }

    #region Методы

    /// <summary>
    /// Чтение данных
    /// </summary>
    /// <param name="data">Полученные с сервера данные</param>
    public override void ReadData(ISFSObject data)
    {
        base.ReadData(data);

        Role = data.GetEnum<ShirtRole>("role");
        // Premium shirts take only the pattern from the server; their colours are not read and
        // keep whatever values they already had.
        if (IsPremium)
            Pattern = data.GetByte("pattern");
        else
        {
            // Colours come as strings parsed by NGUI at offset 0; BuildData writes them back with
            // EncodeColor32, so the two formats must stay matched.
            Color1 = NGUIText.ParseColor32(data.GetUtfString("color1"), 0);
            Color2 = NGUIText.ParseColor32(data.GetUtfString("color2"), 0);
            Pattern = data.GetByte("pattern");
        }
        // Type is set after the base read, so anything base.ReadData puts in ItemTypeVal is
        // overwritten here.
        ItemTypeVal = ItemType.Shirt;
        //обновляем или дополняем словарь объектов Футболок(форм)
        All.Update(Id, this);
    }

    public void SetImage(TextureSize size)
    {
    }

    /// <summary>
    /// Подготавливает данные перед отсылкой на сервер
    /// </summary>
    /// <param name="data">Данные</param>
    public override void BuildData(ISFSObject data)
    {
        base.BuildData(data);
        data.PutEnum("role", Role);
        // Premium shirts send only the base fields and role; colours and pattern go to the server
        // only for non-premium ones.
        if (!IsPremium)
        {
            data.PutUtfString("color1", NGUIText.EncodeColor32(Color1));
            data.PutUtfString("color2", NGUIText.EncodeColor32(Color2));
            // The byte pattern is widened to an int on send, while ReadData reads it with GetByte.
            data.PutInt("pattern", Pattern);
        }
    }

    /// <summary>
    /// Обработка данных с сервера в случае покупки предмета
    /// </summary>
    /// <param name="data">Данные</param>
    /// <param name="err">Код ошибки</param>
    public static void HandleBuy(ISFSObject data, int err = 0)
    {
        int id = data.GetInt("id");

        // Only when the server includes "idold" is the entry re-keyed from the temporary id to the
        // real one; otherwise nothing changes.
        if (data.ContainsKey("idold"))
        {
            int oldid = data.GetInt("idold");

            DataShirt shirt;
            if (All.TryGetValue(oldid, out shirt))
            {
                // Order matters: the old key is removed before adding the new one. If the new id
                // is already in All, Add throws.
                shirt.Id = id;
                All.Remove(oldid);
                All.Add(id, shirt);
            }
            else
                Debug.LogWarning("Logo id update failed " + id + " " + oldid);
        }
    }

    /// <summary>
    /// Обновляет или добавляет данные о данном логотипе
    /// </summary>
    public void Update()
    {
        var data = new SFSObject();
        BuildData(data);
        // Sends every field from BuildData; the reply comes back through the server handlers, not
        // through this method.
        SmartFoxConnector.Send("shirt.update", data);
    }

    #endregion Методы

    #region Структуры

    /// <summary>
    /// Роль формы(дом/выезд/рез)
    /// </summary>
    public enum ShirtRole
    {
        Home = 0,
        Away = 1,
        None = 2,
    }

    #endregion Структуры
}

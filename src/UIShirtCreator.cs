/*
 * An editor for a club's home and away shirts. On enable both shirts get a random pattern and
 * colours, and the pattern and colour buttons are built the first time only. Clicks on those
 * buttons change whichever shirt is current and repaint it; the home shirt is current at first,
 * and the home and away buttons switch it. The pattern previews are recoloured to match the
 * current shirt. OnClickBuy sends both shirts in one "shirts.update" request and then records them
 * on the current club.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Sfs2X.Entities.Data;
using UnityEngine;

public class UIShirtCreator : MonoBehaviour
{
    /// <summary>
    /// Значения вводимые игроком, на их основе будет происходить отрисовка
    /// </summary>
    public readonly Shirt ShirtDataHome = new Shirt();

    /// <summary>
    /// Значения вводимые игроком, на их основе будет происходить отрисовка
    /// </summary>
    public readonly Shirt ShirtDataAway = new Shirt();

    /// <summary>
    /// Драйвер выводящий дату майки.
    /// </summary>
    public UITShirt ShirtHome;

    /// <summary>
    /// Драйвер выводящий гостивую дату майки.
    /// </summary>
    public UITShirt ShirtAway;

    public UITable TablePatterns;
    public UITable TableColorsShape;
    public UITable TableColorsPattern;
    public UIAtlas AtlasForButtons;

    /// <summary>
    /// The shirt being edited and the UITShirt that draws it. They are switched together, so edits
    /// and repaints always target the same shirt.
    /// </summary>
    Shirt _shirtDataCurrent;
    UITShirt _shirtUiCurrent;

    #region Color/Pattern

    /// <summary>
    /// Colours used for the pattern previews, kept equal to the current shirt's color1 and color2.
    /// </summary>
    private Color _colorShape;
    private Color _colorPattern;

    /// <summary>
    /// Positions in these lists are what the click handlers turn back into pattern numbers and
    /// colour indexes.
    /// </summary>
    private readonly List<GameObject> _itemsPattern = new List<GameObject>();
    private readonly List<GameObject> _itemsColorsShape = new List<GameObject>();
    private readonly List<GameObject> _itemsColorsPattern = new List<GameObject>();
    private readonly List<UITexture> _texturesPattern = new List<UITexture>();

    /// <summary>
    /// Builds a 120x120 square on layer 8, named after i and tinted with DataShopItem.Colors[i],
    /// with a collider sized to the widget so it receives clicks.
    /// </summary>
    private GameObject CreateColorButton(Transform trRoot, int i)
    {
        var go = new GameObject(i.ToString(CultureInfo.InvariantCulture));
        go.layer = 8;
        var tr = go.transform;
        tr.parent = trRoot;
        tr.localScale = Vector3.one;
        var sprite = go.AddComponent<UISprite>();
        sprite.atlas = AtlasForButtons;
        sprite.spriteName = "RectWhite";
        sprite.color = DataShopItem.Colors[i];
        sprite.type = UIBasicSprite.Type.Sliced;
        sprite.width = sprite.height = 120;
        sprite.depth = 3;
        go.AddComponent<BoxCollider2D>();
        NGUITools.AddWidgetCollider(go);

        return go;
    }

    /// <summary>
    /// Builds a 200x200 preview on layer 8 showing the named texture, with a collider sized to the
    /// widget so it receives clicks.
    /// </summary>
    private UITexture CreateTextureButton(Transform trRoot, string textureName)
    {
        var go = new GameObject(name);
        go.layer = 8;
        var tr = go.transform;
        tr.parent = trRoot;
        tr.localScale = Vector3.one;
        var texture = go.AddComponent<UITexture>();
        texture.mainTexture = Resources.Load<Texture2D>(textureName);
        texture.color = Color.black;
        texture.width = texture.height = 200;
        texture.depth = 3;
        go.AddComponent<BoxCollider2D>();
        NGUITools.AddWidgetCollider(go);

        return texture;
    }

    /// <summary>
    /// Раскрашивает текстуры
    /// </summary>
    private void RedrawTextures()
    {
        // Each preview has its own material copy, so setting colours here changes only that
        // preview.
        foreach (var texture in _texturesPattern)
        {
            texture.material.SetColor("_ColorMain", _colorShape);
            texture.material.SetColor("_ColorPattern", _colorPattern);
        }
    }

    #endregion

    /// <summary>
    /// Start runs after the first OnEnable, so both shirts are first drawn with the random data set
    /// there.
    /// </summary>
    void Start()
    {
        ShirtHome.Repaint();
        ShirtAway.Repaint();
    }

    /// <summary>
    /// Отрисовываются панели
    /// </summary>
    void OnEnable()
    {
        // Random.Range with int bounds excludes the upper bound, so patterns 1 to 9 can be drawn,
        // and colours can come from any index of DataShopItem.Colors.
        ShirtDataHome.pattern = (byte)UnityEngine.Random.Range(1, 10);
        ShirtDataHome.color1 = DataShopItem.Colors[UnityEngine.Random.Range(0, DataShopItem.Colors.Length)];
        ShirtDataHome.color2 = DataShopItem.Colors[UnityEngine.Random.Range(0, DataShopItem.Colors.Length)];
        ShirtDataAway.pattern = (byte)UnityEngine.Random.Range(1, 10);
        ShirtDataAway.color1 = DataShopItem.Colors[UnityEngine.Random.Range(0, DataShopItem.Colors.Length)];
        ShirtDataAway.color2 = DataShopItem.Colors[UnityEngine.Random.Range(0, DataShopItem.Colors.Length)];
        // The UI shirts refer to the same objects as ShirtDataHome and ShirtDataAway, so an edit
        // made through either reference shows on the next repaint.
        ShirtHome.Data = ShirtDataHome;
        ShirtAway.Data = ShirtDataAway;

        _shirtDataCurrent = ShirtDataHome;
        _shirtUiCurrent = ShirtHome;
        _colorShape = ShirtDataHome.color1;
        _colorPattern = ShirtDataHome.color2;

        // The buttons are built on the first enable only; a later one recolours them.
        if (_itemsPattern.Count > 0)
        {
            RedrawTextures();
            return;
        }

        // Паттерны Майки ФК
        var table = TablePatterns.transform;
        // The null at index 0 shifts the list, so a button's index equals its pattern number (1 to
        // 14) and the number in its texture name.
        _itemsPattern.Add(null);
        for (int index = 1; index < 15; ++index)
        {
            var texture = CreateTextureButton(table, "TShirts/" + index.ToString(Utils.CultureInvariant));
            var go = texture.gameObject;
            var listener = go.AddComponent<UIEventTrigger>();
            listener.onClick.Add(new EventDelegate(OnClickPattern));
            // Each button gets its own copy of the TShirt material, which RedrawTextures later
            // recolours.
            texture.material = Instantiate(Resources.Load<Material>("TShirts/TShirt"));
            var patternTex = Resources.Load<Texture2D>("TShirts/" + index.ToString(Utils.CultureInvariant));
            texture.material.SetColor("_ColorMain", _colorShape);
            texture.material.SetColor("_ColorPattern", _colorPattern);
            texture.material.SetTexture("_TexturePattern", patternTex);
            _itemsPattern.Add(go);

            _texturesPattern.Add(texture);
        }
        TablePatterns.Reposition();

        var tableColorsShape = TableColorsShape.transform;
        var tableColorsPattern = TableColorsPattern.transform;
        // Builds one button per colour in each of the two tables. Their list positions match the
        // indexes of DataShopItem.Colors, which the click handlers rely on.
        for (var index = 0; index < DataShopItem.Colors.Length; ++index)
        {
            var go = CreateColorButton(tableColorsShape, index);
            var listener = go.AddComponent<UIEventTrigger>();
            listener.onClick.Add(new EventDelegate(OnClickColorShape));
            _itemsColorsShape.Add(go);

            go = CreateColorButton(tableColorsPattern, index);
            listener = go.AddComponent<UIEventTrigger>();
            listener.onClick.Add(new EventDelegate(OnClickColorPattern));
            _itemsColorsPattern.Add(go);
        }
        TableColorsShape.Reposition();
        TableColorsPattern.Reposition();
    }

    private void OnClickPattern()
    {
        // The clicked object's position in _itemsPattern is the pattern number; for example, the
        // button built from "TShirts/3" gives 3.
        var index = _itemsPattern.IndexOf(UIEventTrigger.current.gameObject);
        _shirtDataCurrent.pattern = (byte)index;
        _shirtUiCurrent.Repaint();
    }

    private void OnClickColorShape()
    {
        var index = _itemsColorsShape.IndexOf(UIEventTrigger.current.gameObject);
        // Changes color1 of the current shirt and the preview shape colour together, then redraws
        // the previews so they show the new colour.
        _shirtDataCurrent.color1 = _colorShape = DataShopItem.Colors[index];
        _shirtUiCurrent.Repaint();
        RedrawTextures();
    }

    private void OnClickColorPattern()
    {
        var index = _itemsColorsPattern.IndexOf(UIEventTrigger.current.gameObject);
        _shirtDataCurrent.color2 = _colorPattern = DataShopItem.Colors[index];
        _shirtUiCurrent.Repaint();
        RedrawTextures();
    }

    /// <summary>
    /// Изменяет цвета на цвета основной майки
    /// </summary>
    public void OnClickButtonShirtHome()
    {
        // Only the current selection and the previews change; neither shirt's data is altered or
        // repainted.
        _colorShape = ShirtHome.Data.color1;
        _colorPattern = ShirtHome.Data.color2;
        _shirtDataCurrent = ShirtDataHome;
        _shirtUiCurrent = ShirtHome;

        RedrawTextures();
    }
    /// <summary>
    /// Изменяет цвета на цвета выездной майки
    /// </summary>
    public void OnClickButtonShirtAwake()
    {
        // Does for the away shirt what the home button does for the home shirt.
        _colorShape = ShirtAway.Data.color1;
        _colorPattern = ShirtAway.Data.color2;
        _shirtDataCurrent = ShirtDataAway;
        _shirtUiCurrent = ShirtAway;

        RedrawTextures();
    }

    /// <summary>
    /// Отсылка запроса на покупку.
    /// </summary>
    public void OnClickBuy()
    {
        // Покупка домашней майки.
        var shirtHome = new SFSObject();

        // The ids sent are the club's current shirt ids, while the pattern and colours come from
        // the edited data.
        shirtHome.PutInt("id", FootballManager.ClubCurrent.ShirtHomeId);
        shirtHome.PutByte("pattern", ShirtHome.Data.pattern);
        shirtHome.PutUtfString("color1", ColorToHexConverter.ColorToHex(ShirtHome.Data.color1));
        shirtHome.PutUtfString("color2", ColorToHexConverter.ColorToHex(ShirtHome.Data.color2));
        shirtHome.PutBool("isPremium", false);


        // Покупка выездной майки.
        var shirtAway = new SFSObject();

        shirtAway.PutInt("id", FootballManager.ClubCurrent.ShirtAwayId);
        shirtAway.PutByte("pattern", ShirtAway.Data.pattern);
        shirtAway.PutUtfString("color1", ColorToHexConverter.ColorToHex(ShirtAway.Data.color1));
        shirtAway.PutUtfString("color2", ColorToHexConverter.ColorToHex(ShirtAway.Data.color2));
        shirtAway.PutBool("isPremium", false);



        // Запаковка и отправка.
        var shirtsCreate = new SFSObject();
        shirtsCreate.PutSFSObject("away", shirtAway);
        shirtsCreate.PutSFSObject("home", shirtHome);
        SmartFoxConnector.Send("shirts.update", shirtsCreate);



        // After the request is sent, the club's shirt ids are set to the ids of the edited data
        // objects, both ids are added to Shirts, and the registration window is told that a shirt
        // was created.
        FootballManager.ClubCurrent.ShirtHomeId = ShirtDataHome.id;
        FootballManager.ClubCurrent.ShirtAwayId = ShirtDataAway.id;
        FootballManager.ClubCurrent.Shirts.Add(ShirtDataHome.id);
        FootballManager.ClubCurrent.Shirts.Add(ShirtDataAway.id);
        FootballManager.Instance.WndRegister.OnShirtCreate(true);
    }
}

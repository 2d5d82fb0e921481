/*
 * Builds the club emblem editor. On its first enable it fills six tables with buttons for shape,
 * pattern and image, plus three tables of colour choices; on every enable it randomises the club's
 * logo. Each click writes one field of DataClub.instance.logo and asks the Logo preview widget to
 * Repaint. Where the button previews depend on the changed field, the click also calls
 * RedrawTextures. The button lists turn a clicked object back into a value by its position, so
 * their order must match the order of creation. OnClickBuy sends the edited logo together with the
 * club id.
 */
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public class UILogoCreator : MonoBehaviour
{
    /// <summary>
    /// Preview widget, repainted after each change.
    /// </summary>
    public UILogo Logo;
    public UITable TableShape;
    public UITable TablePattern;
    public UITable TableImage;
    public UITable TableColorsMain;
    public UITable TableColorsPattern;
    public UITable TableColorsImage;
    public UIAtlas AtlasForButtons;

    /// <summary>
    /// IndexOf on these lists turns a clicked object into a value. The shape, pattern and image
    /// lists start with a null placeholder, so each index equals the 1-based asset number.
    /// </summary>
    readonly List<GameObject> _btnsShape = new List<GameObject>();
    readonly List<GameObject> _btnsPattern = new List<GameObject>();
    readonly List<GameObject> _btnsImage = new List<GameObject>();
    readonly List<GameObject> _btnsColorShape = new List<GameObject>();
    readonly List<GameObject> _btnsColorPattern = new List<GameObject>();
    readonly List<GameObject> _btnsColorImage = new List<GameObject>();
    /// <summary>
    /// Widgets kept for RedrawTextures, in creation order and with no placeholder.
    /// </summary>
    readonly List<UITexture> _texturesShape = new List<UITexture>();
    readonly List<UITexture> _texturesPattern = new List<UITexture>();
    readonly List<UITexture> _texturesImage = new List<UITexture>();

	void Start () 
	{
	
	}

    void Update()
    {
    }

    /// <summary>
    /// Creates a 120x120 sliced white sprite under trRoot on layer 8, named by i and tinted with
    /// palette entry i; the collider lets it receive clicks.
    /// </summary>
    private GameObject CreateColorButton(Transform trRoot, int i)
    {
        GameObject objItem = new GameObject(i.ToString(CultureInfo.InvariantCulture)) {layer = 8};
        Transform trItem = objItem.transform;
        trItem.parent = trRoot;
        trItem.localScale = Vector3.one;

        UISprite spriteItem = objItem.AddComponent<UISprite>();
        spriteItem.atlas = AtlasForButtons;
        spriteItem.spriteName = "RectWhite";
        spriteItem.color = DataShopItem.Colors[i];
        spriteItem.type = UIBasicSprite.Type.Sliced;
        spriteItem.width = spriteItem.height = 120;
        spriteItem.depth = 3;

        objItem.AddComponent<BoxCollider2D>();
        NGUITools.AddWidgetCollider(objItem);

        return objItem;
    }

    /// <summary>
    /// Creates a 200x200 button under trRoot showing the resource at textureName; the new
    /// GameObject takes this component's name.
    /// </summary>
    private UITexture CreateTextureButton(Transform trRoot, string textureName)
    {
        GameObject objItem = new GameObject(name) { layer = 8 };
        Transform trItem = objItem.transform;
        trItem.parent = trRoot;
        trItem.localScale = Vector3.one;
        
        UITexture textureItem = objItem.AddComponent<UITexture>();
        textureItem.mainTexture = Resources.Load<Texture2D>(textureName);
        textureItem.width = textureItem.height = 200;
        textureItem.depth = 3;
        
        objItem.AddComponent<BoxCollider2D>();
        NGUITools.AddWidgetCollider(objItem);
        
        return textureItem;
    }

    void OnEnable()
    {
        // Random.Range with ints excludes the upper bound, so each id is 1 to 9 and each colour
        // index stays within the palette.
        DataClub.instance.logo.shape = (byte)Random.Range(1, 10);
        DataClub.instance.logo.pattern = (byte)Random.Range(1, 10);
        DataClub.instance.logo.image = (byte)Random.Range(1, 10);
        DataClub.instance.logo.color1 = DataShopItem.Colors[Random.Range(0, DataShopItem.Colors.Length)];
        DataClub.instance.logo.color2 = DataShopItem.Colors[Random.Range(0, DataShopItem.Colors.Length)];
        DataClub.instance.logo.color3 = DataShopItem.Colors[Random.Range(0, DataShopItem.Colors.Length)];

        // Draws the randomised logo in the preview before any buttons exist.
        Logo.Repaint();

        // The buttons are built on the first enable only; a later one recolours them.
        if (_btnsShape.Count > 0)
        {
            RedrawTextures();
            return;
        }

        #region Shape
        {
            Transform trRoot = TableShape.transform;
            // Placeholder at index 0, so the button for shape 1 sits at index 1.
            _btnsShape.Add(null);
            // Ten shape buttons, ids 1 to 10, each tinted with the main colour.
            for (int i = 1; i < 11; i++)
            {
                UITexture textureItem = CreateTextureButton(trRoot, "Logo/Shape/" + i.ToString(CultureInfo.InvariantCulture));
                textureItem.gameObject.AddComponent<UIEventTrigger>().onClick.Add(new EventDelegate(OnClickShape));
                textureItem.color = DataClub.instance.logo.color1;
                _btnsShape.Add(textureItem.gameObject);
                _texturesShape.Add(textureItem);
            }
            TableShape.Reposition();
        }
        #endregion

        #region Pattern
        {
            Transform trRoot = TablePattern.transform;
            _btnsPattern.Add(null);
            // Every pattern preview is drawn over the currently selected shape, which is loaded
            // once here.
            Texture2D textureShape = Resources.Load<Texture2D>("Logo/Shape/" + DataClub.instance.logo.shape.ToString(Utils.CultureInvariant));
            // Nine pattern buttons, ids 1 to 9.
            for (int i = 1; i < 10; i++)
            {
                UITexture textureItem = CreateTextureButton(trRoot, "Logo/Pattern/" + i.ToString(Utils.CultureInvariant));
                // Each preview gets its own material copy, so its pattern texture can differ from
                // the other buttons'.
                textureItem.material = Instantiate(Resources.Load<Material>("Logo/Logo"));
                Texture2D texture = Resources.Load<Texture2D>("Logo/Pattern/" + i.ToString(Utils.CultureInvariant));
                textureItem.material.SetColor("_ColorMain", DataClub.instance.logo.color1);
                textureItem.material.SetColor("_ColorPattern", DataClub.instance.logo.color2);
                textureItem.material.SetColor("_ColorImage", DataClub.instance.logo.color3);
                textureItem.material.SetTexture("_TextureMain", textureShape);
                textureItem.material.SetTexture("_TexturePattern", texture);
                // Pattern previews leave the image layer empty.
                textureItem.material.SetTexture("_TextureImage", null);
                textureItem.gameObject.AddComponent<UIEventTrigger>().onClick.Add(new EventDelegate(OnClickPattern));
                _btnsPattern.Add(textureItem.gameObject);
                _texturesPattern.Add(textureItem);
            }
            TablePattern.Reposition();
        }
        #endregion

        #region Image
        {
            Transform trRoot = TableImage.transform;
            _btnsImage.Add(null);
            // Ten image buttons, ids 1 to 10, tinted with the image colour.
            for (int i = 1; i < 11; i++)
            {
                UITexture textureItem = CreateTextureButton(trRoot, "Logo/Image/" + i.ToString(Utils.CultureInvariant));
                textureItem.gameObject.AddComponent<UIEventTrigger>().onClick.Add(new EventDelegate(OnClickImage));
                textureItem.color = DataClub.instance.logo.color3;
                _btnsImage.Add(textureItem.gameObject);
                _texturesImage.Add(textureItem);
            }
            TableImage.Reposition();
        }
        #endregion

        #region Colors
        {
            Transform trShape = TableColorsMain.transform;
            Transform trPattern = TableColorsPattern.transform;
            Transform trImage = TableColorsImage.transform;
            // One button per palette entry in each of the three colour tables. These lists have no
            // placeholder, so a clicked index is the palette index itself.
            for (int i = 0; i < DataShopItem.Colors.Length; i++)
            {
                GameObject objItem = CreateColorButton(trShape, i);
                objItem.AddComponent<UIEventTrigger>().onClick.Add(new EventDelegate(OnClickColorMain));
                _btnsColorShape.Add(objItem);

                objItem = CreateColorButton(trPattern, i);
                objItem.AddComponent<UIEventTrigger>().onClick.Add(new EventDelegate(OnClickColorPattern));
                _btnsColorPattern.Add(objItem);

                objItem = CreateColorButton(trImage, i);
                objItem.AddComponent<UIEventTrigger>().onClick.Add(new EventDelegate(OnClickColorImage));
                _btnsColorImage.Add(objItem);
            }
            TableColorsMain.Reposition();
            TableColorsPattern.Reposition();
            TableColorsImage.Reposition();
        }
        #endregion
    }

    #region Shape

    void OnClickShape()
    {
        // Because of the placeholder, the third shape button sits at index 3, so the shape becomes
        // 3.
        int index = _btnsShape.IndexOf(UIEventTrigger.current.gameObject);
        DataClub.instance.logo.shape = (byte)index;
        Logo.Repaint();
        // Pattern previews show the selected shape, so they are redrawn.
        RedrawTextures();
    }

    /// <summary>
    /// Pattern and image choices feed no button preview, so these two handlers skip RedrawTextures.
    /// </summary>
    void OnClickPattern()
    {
        int index = _btnsPattern.IndexOf(UIEventTrigger.current.gameObject);
        DataClub.instance.logo.pattern = (byte)index;
        Logo.Repaint();
    }

    void OnClickImage()
    {
        int index = _btnsImage.IndexOf(UIEventTrigger.current.gameObject);
        DataClub.instance.logo.image = (byte)index;
        Logo.Repaint();
    }

    void OnClickColorMain()
    {
        int index = _btnsColorShape.IndexOf(UIEventTrigger.current.gameObject);
        // No offset here: the first colour button selects Colors[0].
        DataClub.instance.logo.color1 = DataShopItem.Colors[index];
        Logo.Repaint();
        RedrawTextures();
    }

    void OnClickColorPattern()
    {
        int index = _btnsColorPattern.IndexOf(UIEventTrigger.current.gameObject);
        DataClub.instance.logo.color2 = DataShopItem.Colors[index];
        Logo.Repaint();
        RedrawTextures();
    }

    void OnClickColorImage()
    {
        int index = _btnsColorImage.IndexOf(UIEventTrigger.current.gameObject);
        DataClub.instance.logo.color3 = DataShopItem.Colors[index];
        Logo.Repaint();
        RedrawTextures();
    }

    /// <summary>
    /// Retints shape buttons with the main colour and image buttons with the image colour. Each
    /// pattern preview gets the current colours and shape texture, while its pattern texture stays
    /// as set at creation.
    /// </summary>
    void RedrawTextures()
    {
        foreach (UITexture textureItem in _texturesShape)
        {
            textureItem.color = DataClub.instance.logo.color1;
        }
        Texture2D textureShape = Resources.Load<Texture2D>("Logo/Shape/" + DataClub.instance.logo.shape.ToString(Utils.CultureInvariant));
        foreach (UITexture textureItem in _texturesPattern)
        {
            textureItem.material.SetColor("_ColorMain", DataClub.instance.logo.color1);
            textureItem.material.SetColor("_ColorPattern", DataClub.instance.logo.color2);
            textureItem.material.SetColor("_ColorImage", DataClub.instance.logo.color3);
            textureItem.material.SetTexture("_TextureMain", textureShape);
            textureItem.material.SetTexture("_TextureImage", null);
        }
        foreach (UITexture textureItem in _texturesImage)
        {
            textureItem.color = DataClub.instance.logo.color3;
        }
    }

    #endregion

    public void OnClickBuy()
    {
        // Passes the edited logo and the club id to the logo's own LogoUpdate.
        DataClub.instance.logo.LogoUpdate(DataClub.instance.logo, DataClub.instance.clubId);
    }
}

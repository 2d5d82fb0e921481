/*
 * Draws a club emblem in one of two ways: a premium emblem as a sprite picked from a set of
 * atlases, or a composed emblem whose logo material gets a shape, pattern and image texture plus
 * three colours. Repaint picks the Logo to show, which is the current club's when own is set,
 * otherwise the assigned _club's, else a default. It hands that Logo to SetLogo, which switches
 * between the two widgets and pushes every layer. The handleSet* and handleHSL* methods edit one
 * layer of lastLogo in place and update the material, so SetLogo must have run first to give the
 * widget its own material and a lastLogo.
 */
using UnityEngine;

[ExecuteInEditMode]
public class UILogo : MonoBehaviour
{
    public UITexture TextureLogo;
    public UISprite PremiumLogo;

    public UIAtlas[] atlasPart;

    public bool own = true;

    /// <summary>
    /// Club to draw when own is false; when own is true, Repaint overwrites it with the current
    /// club.
    /// </summary>
    [HideInInspector]
    public DataClub _club;

    public UIHSLColorSelector mainColorSelector;
    public UIHSLColorSelector patternColorSelector;
    public UIHSLColorSelector imageColorSelector;

    /// <summary>
    /// When set, Repaint does nothing and leaves whatever SetLogo last drew.
    /// </summary>
    public bool ignoreRepaint;

    /// <summary>
    /// Set once this widget has been given its own copy of the logo material.
    /// </summary>
    private bool hasOwnTexture;

    /// <summary>
    /// The Logo last passed to SetLogo. Logo is compared with null, so it is a reference type, and
    /// the editing handlers therefore change the caller's object in place, for example a club's
    /// logo.
    /// </summary>
    public Logo lastLogo;

    /// <summary>
    /// Each name is also the shader colour property it sets, because setColor passes
    /// type.ToString() to SetColor.
    /// </summary>
    public enum ColorType
    {
        _ColorMain,
        _ColorPattern,
        _ColorImage,
    }

    void createOwnTextureIfNeeded()
    {
        if (!hasOwnTexture)
        {
            // A copy of the material asset, so the SetColor and SetTexture calls here affect only
            // this widget and not others using the same asset.
            TextureLogo.material = Instantiate(Resources.Load<Material>("Logo/Logo"));
            hasOwnTexture = true;
        }
    }

    void OnEnable()
    {
        Repaint();
    }

    /// <summary>
    /// With refresh false, the panel redraw is left to the caller, which lets SetLogo batch several
    /// changes into one Refresh.
    /// </summary>
    void setColor(ColorType type, Color color, bool refresh = true)
    {
        TextureLogo.material.SetColor(type.ToString(), color);
        if (refresh && TextureLogo.panel != null)
            TextureLogo.panel.Refresh();
    }

    void handleHSLChangedColor(ColorType type)
    {
        setColor(type, UIHSLColorSelector.current.color);
    }

    public void handleHSLMainColorChanged()
    {
        // Stores the picked colour in lastLogo before tinting, so the edit stays in the Logo
        // object and is not lost on the next SetLogo with that object.
        lastLogo.color1 = UIHSLColorSelector.current.color;
        handleHSLChangedColor(ColorType._ColorMain);
    }

    public void handleHSLPatternColorChanged()
    {
        lastLogo.color2 = UIHSLColorSelector.current.color;
        handleHSLChangedColor(ColorType._ColorPattern);
    }

    public void handleHSLImageColorChanged()
    {
        lastLogo.color3 = UIHSLColorSelector.current.color;
        handleHSLChangedColor(ColorType._ColorImage);
    }

    public static string shapeTexturePath(int shapeId)
    {
        // For example, shape 3 gives Logo2/3/emblem.
        return "Logo2/" + shapeId.ToString() + "/emblem";
    }

    public void handleSetShape(int n)
    {
        handleSetShape(n, true);
    }

    public void handleSetShape(int n, bool refresh)
    {
        lastLogo.shape = (byte)n;

        string texturePath = shapeTexturePath(lastLogo.shape);

        Texture2D texture = Resources.Load<Texture2D>(texturePath);

        // The shape is set both as the widget's main texture and as the shader's _TextureMain.
        TextureLogo.mainTexture = texture;
        TextureLogo.material.SetTexture("_TextureMain", texture);

        if (refresh)
        {
            // Pattern masks live under the shape's folder, so a new shape reloads the pattern.
            // Passing false stops handleSetPattern from calling back into this method.
            handleSetPattern(lastLogo.pattern, false);
            if (TextureLogo.panel != null)
                TextureLogo.panel.Refresh();
        }

    }

    public static string patternTexturePath(int shapeId, int patternId)
    {
        // D02 pads to two digits: shape 3 with pattern 5 gives Logo2/3/emblem_mask_v05.
        return "Logo2/" + shapeId.ToString() + "/emblem_mask_v" + patternId.ToString("D02");
    }

    public void handleSetPattern(int n)
    {
        handleSetPattern(n, true);
    }

    public void handleSetPattern(int n, bool refresh)
    {
        lastLogo.pattern = (byte)n;

        string texturePath = patternTexturePath(lastLogo.shape, lastLogo.pattern);

        Texture2D texture = Resources.Load<Texture2D>(texturePath);
        TextureLogo.material.SetTexture("_TexturePattern", texture);

        if (refresh)
        {
            // Reapplies the shape with refresh false, which ends the mutual calls after one round.
            handleSetShape(lastLogo.shape, false);
            if (TextureLogo.panel != null)
                TextureLogo.panel.Refresh();
        }
    }

    public static string imageTexturePath(int imageId)
    {
        // Image ids are padded the same way, so image 7 gives symbol_v07; unlike patterns, this
        // path does not depend on the shape.
        return "Logo2/symbol/512_512/symbol_v" + imageId.ToString("D02");
    }


    public void handleSetImage(int n)
    {
        handleSetImage(n, true);
    }

    public void handleSetImage(int n, bool refresh)
    {
        lastLogo.image = (byte)n;

        string texturePath = imageTexturePath(lastLogo.image);

        Texture2D texture = Resources.Load<Texture2D>(texturePath);
        TextureLogo.material.SetTexture("_TextureImage", texture);

        if (refresh && TextureLogo.panel != null)
            TextureLogo.panel.Refresh();
    }

    /// <summary>
    /// Builds the hierarchy path by walking up to the root and prepending each parent's name, e.g.
    /// /Root/Panel/Logo.
    /// </summary>
    string GetGameObjectPath(GameObject obj)
    {
        string path = "/" + obj.name;

        while (obj.transform.parent != null)
        {
            obj = obj.transform.parent.gameObject;
            path = "/" + obj.name + path;
        }

        return path;
    }
	
    public void SetLogo(Logo logo)
    {
        lastLogo = logo;

        // Falls back to the first UITexture under this object when none is assigned.
        if (TextureLogo == null)
        {
            TextureLogo = GetComponentInChildren<UITexture>();
        }
        // Without both widgets the logo cannot be drawn; the error includes this object's
        // hierarchy path so the prefab can be located.
        if (TextureLogo == null || PremiumLogo == null)
        {
            Debug.LogError("использован старый префаб логотипа (" + GetGameObjectPath(gameObject) + ")");
            return;
        }

        TextureLogo.gameObject.SetActive(!logo.isPremium);
        PremiumLogo.gameObject.SetActive(logo.isPremium);

        if (logo.isPremium)
        {
            if (atlasPart.Length > 0)
            {
                // Each atlas holds 16 premium sprites: premiumId 20 gives atlas 1 and sprite
                // logo21. Clamp keeps larger ids on the last atlas instead of indexing past the
                // array.
                int index = logo.premiumId / 16;
                PremiumLogo.atlas = atlasPart[Mathf.Clamp(index, 0, atlasPart.Length-1)];
                PremiumLogo.spriteName = string.Format("logo{0}", logo.premiumId+1);
            }
        }
        else
        {
            // Must come before the setters below, which all write to TextureLogo.material.
            createOwnTextureIfNeeded();

            // Shape comes before pattern because the pattern path reads lastLogo.shape. Every call
            // passes false so that the panel refreshes only once afterwards.
            handleSetShape(logo.shape, false);
            handleSetPattern(logo.pattern, false);
            handleSetImage(logo.image, false);
            setColor(ColorType._ColorMain, logo.color1, false);
            setColor(ColorType._ColorPattern, logo.color2, false);
            setColor(ColorType._ColorImage, logo.color3, false);
        
            if (TextureLogo.panel != null)
                TextureLogo.panel.Refresh();

            // Brings any assigned colour pickers in line with the logo being shown.
            if (mainColorSelector != null) mainColorSelector.color = logo.color1;
            if (patternColorSelector != null) patternColorSelector.color = logo.color2;
            if (imageColorSelector != null) imageColorSelector.color = logo.color3;
        }
    }


    public void SetWithShopItem(ShopItemPack item)
    {
        SetLogo(Logo.FromShopItemPack(item));
    }

    public void Repaint()
    {
        if (ignoreRepaint) return;

        if (own)
        {
            // With no current club or no logo, a default Logo is drawn and _club is left
            // unchanged.
            if (FootballManager.ClubCurrent == null || FootballManager.ClubCurrent.logo == null)
            {
                SetLogo(new Logo());
                return;
            }

            _club = FootballManager.ClubCurrent;

            Debug.Log("own pattern: " + _club.logo.pattern);
        }
        else
        {
            if (_club == null || _club.logo == null)
            {
                SetLogo(new Logo());
                return;
            }

            Debug.Log("guest pattern: " + _club.logo.pattern);
        }

        SetLogo(_club.logo);
    }
}

/*
 * Previews a logo from its public fields. Repaint loads textures through UILogo's path helpers and
 * pushes them, with the three colours, into a material copy owned by this widget. The fields must
 * be set before calling Repaint, since nothing here calls it automatically.
 */
using UnityEngine;

public class UILogoShop : MonoBehaviour
{
    public UITexture TextureLogo;
    public byte pattern;
    public byte image;
    public byte shape;

    public Color color1;
    public Color color2;
    public Color color3;

    /// <summary>
    /// Set once the widget owns a copy of the logo material, so repeated Repaint calls reuse that
    /// copy.
    /// </summary>
    private bool hasOwnTexture;

    void createOwnTextureIfNeeded()
    {
        if (!hasOwnTexture)
        {
            TextureLogo.material = Instantiate(Resources.Load<Material>("Logo/Logo"));
            hasOwnTexture = true;
        }
    }

    public void Repaint()
    {
        createOwnTextureIfNeeded();

        Texture2D textureShape = Resources.Load<Texture2D>(UILogo.shapeTexturePath(shape));
        // The pattern path also takes the shape, matching UILogo's folder layout.
        Texture2D texturePattern = Resources.Load<Texture2D>(UILogo.patternTexturePath(shape, pattern));
        Texture2D textureImage = Resources.Load<Texture2D>(UILogo.imageTexturePath(image));

        TextureLogo.material.SetTexture("_TextureMain", textureShape);
        TextureLogo.material.SetTexture("_TexturePattern", texturePattern);
        TextureLogo.material.SetTexture("_TextureImage", textureImage);
        TextureLogo.material.SetColor("_ColorMain", color1);
        TextureLogo.material.SetColor("_ColorPattern", color2);
        TextureLogo.material.SetColor("_ColorImage", color3);

        if (TextureLogo.panel != null)
            TextureLogo.panel.Refresh();
    }
}

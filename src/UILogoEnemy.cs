/*
 * Draws another club's emblem from Data.logo. Repaint loads the shape, pattern and image textures
 * from the Logo resource folders and sets them, with the three colours, on the widget's material.
 * Data must be assigned before Repaint is called.
 */
using UnityEngine;

public class UILogoEnemy : MonoBehaviour
{
    public UITexture TextureLogo;

    [HideInInspector]
    public DataClub Data;

    void Awake()
    {
    }

    void Start ()
    {
	}
	
	void Update ()
	{
	
	}

    void OnEnable()
    {
        
    }

    public void Repaint()
    {
        if (Data.logo == null) return;

        // A material copy is made only when the widget has none; an existing material is written
        // to directly.
        if (TextureLogo.material == null)
        {
            TextureLogo.material = Instantiate(Resources.Load<Material>("Logo/Logo"));
        }

        // Ids are appended with default formatting, e.g. shape 4 gives Logo/Shape/4.
        Texture2D textureShape = Resources.Load<Texture2D>("Logo/Shape/" + Data.logo.shape);
        Texture2D texturePattern = Resources.Load<Texture2D>("Logo/Pattern/" + Data.logo.pattern);
        Texture2D textureImage = Resources.Load<Texture2D>("Logo/Image/" + Data.logo.image);

        TextureLogo.material.SetTexture("_TextureMain", textureShape);
        TextureLogo.material.SetTexture("_TexturePattern", texturePattern);
        TextureLogo.material.SetTexture("_TextureImage", textureImage);
        TextureLogo.material.SetColor("_ColorMain", Data.logo.color1);
        TextureLogo.material.SetColor("_ColorPattern", Data.logo.color2);
        TextureLogo.material.SetColor("_ColorImage", Data.logo.color3);

        if (TextureLogo.panel != null) TextureLogo.panel.Refresh();
    }
}

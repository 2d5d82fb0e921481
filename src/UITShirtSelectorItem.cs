/*
 * Tints a selector thumbnail: Repaint writes ColorShape, ColorPattern and the TShirts pattern
 * texture into TextureShirt's current material. A Pattern of 0 clears the pattern texture.
 */
using UnityEngine;

public class UITShirtSelectorItem : MonoBehaviour 
{
	public UITexture TextureShirt;
	public Color ColorShape, ColorPattern;
	public int Pattern;
	
	public void OnEnable()
	{

	}
	
	/// <summary>
	/// Перерисовать футболку, если она изменилась
	/// </summary>
	public void Repaint()
	{
        var pattern = (Pattern == 0) ? null : Resources.Load<Texture2D>("TShirts/" + Pattern.ToString(System.Globalization.CultureInfo.InvariantCulture));

		TextureShirt.material.SetColor("_ColorMain", ColorShape);
		TextureShirt.material.SetColor("_ColorPattern", ColorPattern);
        TextureShirt.material.SetTexture("_TexturePattern", pattern);

	}

}

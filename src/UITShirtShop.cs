/*
 * Draws a shop shirt preview from a pattern and two colors. Repaint clones the shirt material on
 * first use and loads the pattern through UITShirt.patternTexturePath, clearing it for pattern 0.
 * It then sets both colors and refreshes the panel.
 */
using UnityEngine;

public class UITShirtShop : MonoBehaviour 
{
	public UITexture TextureShirt;
	
	public byte pattern;
	
	public Color color1;
	public Color color2;
	
	bool hasOwnTexture = false;
	
	void createOwnTextureIfNeeded() {
		
		if(!hasOwnTexture) {
			TextureShirt.material = Instantiate(Resources.Load<Material>("TShirts/TShirt"));
			hasOwnTexture = true;
		}
	}
	
	/// <summary>
	/// Перерисовать футболку, если она изменилась
	/// </summary>
	public void Repaint()
	{
		createOwnTextureIfNeeded();

		var pattern = (this.pattern == 0) ? null : Resources.Load<Texture2D>(UITShirt.patternTexturePath(this.pattern));

		TextureShirt.material.SetColor("_ColorMain", color1);
		TextureShirt.material.SetColor("_ColorPattern", color2);
        TextureShirt.material.SetTexture("_TexturePattern", pattern);

		if(TextureShirt.panel != null) TextureShirt.panel.Refresh();
	}
}

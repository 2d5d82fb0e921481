/*
 * Shows one match result as a localized letter on a coloured sprite: 1 is a win (green), 0 a draw
 * (amber) and -1 a loss (red).
 */
using UnityEngine;

public class UIMatchResultLabel : MonoBehaviour
{
    [SerializeField]
    private UILabel Label;
    [SerializeField]
    private UISprite Sprite;

    private static Color WinColor = new Color(0f, 0.61f, 0.2f);
    private static Color DrawColor = new Color(0.88f, 0.59f, 0f);
    private static Color LoseColor = new Color(0.7f, 0f, 0f);

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void SetValue(int result)
    {
        // Any other value leaves the label and colour from the previous call.
        switch (result)
        {
            case 0:
                Label.text = Localization.Get("D");
                Sprite.color = DrawColor;
                break;
            case -1:
                Label.text = Localization.Get("L");
                Sprite.color = LoseColor;
                break;
            case 1:
                Label.text = Localization.Get("W");
                Sprite.color = WinColor;
                break;
        }
    }
}

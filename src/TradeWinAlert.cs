/*
 * Popup that shows a footballer's name, country flag and up to role.Length position badges, then
 * activates itself. instance refers to whichever copy ran Awake last.
 */
using UnityEngine;

public class TradeWinAlert : MonoBehaviour
{
    public static TradeWinAlert instance;

    public UILabel nameLabel;
    public UISprite flag;
    public UISprite[] role;
    public UILabel[] roleLabel;

    void Awake()
    {
        instance = this;
    }

    public void Set(DataFootballer footballer)
    {
        // With a null footballer the window still opens and keeps whatever was drawn before.
        if (footballer != null)
        {
            nameLabel.text = footballer.NameFull;
            flag.spriteName = ((int)footballer.Country).ToString(Utils.CultureInvariant);

            for (int i = 0; i < role.Length; i++)
            {
                // Badge i shows position i only when that position exists and is a real role, not
                // None, Sub or Res. For example, positions [Sub, X] hide badge 0 and show badge 1.
                // roleLabel must be at least as long as role.
                if (footballer.Positions.Length > i 
                    && footballer.Positions[i] != FootballerPositions.None
                    && footballer.Positions[i] != FootballerPositions.Sub
                    && footballer.Positions[i] != FootballerPositions.Res)
                {
                    var pos = footballer.Positions[i];
                    role[i].gameObject.SetActive(true);
                    role[i].color = pos.GetColor();
                    // A missing label is looked up once among the badge's children and cached in
                    // roleLabel.
                    if (roleLabel[i] == null) roleLabel[i] = role[i].GetComponentInChildren<UILabel>();
                    if (roleLabel[i] != null)
                    {
                        var uiLoaclizeHolder = roleLabel[i].GetComponent<UILocalize>();
                        if (uiLoaclizeHolder != null)
                        {
                            // Setting the UILocalize key keeps the badge on the same key when
                            // localization refreshes the label.
                            roleLabel[i].GetComponent<UILocalize>().key = pos.GetString();
                        }
                        roleLabel[i].text = pos.GetString();
                    }
                }
                else
                {
                    role[i].gameObject.SetActive(false);
                }
            }
            
        }
        gameObject.SetActive(true);
    }

    /// <summary>
    /// The name argument is not used.
    /// </summary>
    public void Close(string name)
    {
        gameObject.SetActive(false);
    }

}

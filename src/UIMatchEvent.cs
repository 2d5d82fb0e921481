/*
 * Fills one match event row once, in Start, with the minute, the footballer's name, the event icon
 * and the connector lines. Data, first and last must be set before Start runs, as
 * UIMatchInCalendar does right after instantiating the row.
 */
using UnityEngine;

[ExecuteInEditMode]
public class UIMatchEvent : MonoBehaviour
{
    public UILabel LabelName;
    public UILabel LabelMinute;
    public UISprite SpriteIcon;
    public GameObject lineUp;
    public GameObject lineDown;
    [HideInInspector]
    public DataMatchEvent Data;
    public bool first;
    public bool last;

    void Start()
    {
        if (Data == null) return;
        // The minute followed by an apostrophe, e.g. 34'.
        LabelMinute.text = string.Format("{0}'", Data.Minute.ToString(Utils.CultureInvariant));

        DataClub club;
        DataFootballer footballer;
        // The name is set only when both the club and the footballer are known; otherwise the
        // prefab's text stays.
        if (DataClub.All.TryGetValue(Data.ClubId, out club) && DataFootballer.All.TryGetValue(Data.FootballerId, out footballer))
        {
            LabelName.text = footballer.NameFull;
        }

        UISprite sprite = gameObject.GetComponent<UISprite>();
        
        // The first row hides its upper connector and the last row its lower one, so the line
        // stops at both ends.
        lineUp.SetActive(!first);
        lineDown.SetActive(!last);

        SpriteIcon.spriteName = Data.GetSpriteName();
        SpriteIcon.MakePixelPerfect();
    }
}

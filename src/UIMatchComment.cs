/*
 * Renders one match comment: the minute, the text, and a shirt for the club that the comment
 * belongs to.
 */
using UnityEngine;

public class UIMatchComment : MonoBehaviour
{
    public UITShirt Shirt;
    public UILabel LabelMinute;
    public UILabel LabelText;

    [HideInInspector]
    public DataMatchComment Data;

	void Start () 
	{
	
	}

    public void Repaint()
    {
        if (Data == null)
        {
            return;
        }
        LabelMinute.text = Data.Minute.ToString(Utils.CultureInvariant);
        LabelText.text = Data.Text;

        // An empty comment is only logged; the shirt is still drawn.
        if (string.IsNullOrEmpty(LabelText.text))
        {
            Debug.LogError("Empty comment");
        }

        // The current club is shown in its home shirt and any other club in its away shirt. An
        // unknown club or shirt id leaves the shirt widget unchanged.
        Shirt shirt = null;
        if (FootballManager.ClubCurrent != null && FootballManager.ClubCurrent.Id == Data.ClubId)
        {
            DataClub.instance.allMyShirts.TryGetValue(FootballManager.ClubCurrent.ShirtHomeId, out shirt);
        }
        else
        {
            DataClub club;
            if (DataClub.All.TryGetValue(Data.ClubId, out club))
            {
                club.allMyShirts.TryGetValue(club.ShirtAwayId, out shirt);
            }
        }
        if (shirt == null) return;
        
        this.Shirt.Data = shirt;
        this.Shirt.Repaint();
    }
}

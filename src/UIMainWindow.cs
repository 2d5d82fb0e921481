/*
 * Fills the main header once at start with the current club's emblem, flag, name and, if a label
 * is assigned, country name; FootballManager.ClubCurrent must already exist.
 */
using UnityEngine;

public class UIMainWindow : MonoBehaviour
{
    public UILogo textureLogo;
    public UISprite flagCountry;
    public UILabel clubName;
    public UILabel countryName;
    public DataFootballer Data;

	void Start ()
	{
        Data = new DataFootballer();
        textureLogo.own = true;
        textureLogo.Repaint();

        // The flag sprite is named by the country's numeric value, and the same value indexes
        // CountriesHelper.All below.
        flagCountry.spriteName = ((int)FootballManager.ClubCurrent.Country).ToString(Utils.CultureInvariant);
        clubName.text = FootballManager.ClubCurrent.Name;
	    if (countryName != null)
	    {
            countryName.text = CountriesHelper.All[(int) FootballManager.ClubCurrent.Country];
	    }
	}
	
	// Update is called once per frame
	void Update ()
    {
	
	}
}

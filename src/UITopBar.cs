/*
 * Shows the current club's money, tokens, name, founding date, manager, pack counts and country
 * flag. Repaint redraws all of it and does nothing without a current club, while RefreshMoney and
 * RepaintPacks redraw parts and expect a current club. It also toggles full-screen mode.
 */
using UnityEngine;

public class UITopBar : UIClubAndFootballerEventListenerForm
{    
    public UILabel LabelClubMoney;
    public UILabel LabelClubCoins;    
    public UILabel LabelClubName;    
    public UILabel LabelClubFoundDate;    
    public UILabel LabelClubManagerName;
    public UILabel LabelClubManagerLevel;
    [SerializeField] private UILabel LabelHealPacks;
    [SerializeField] private UILabel LabelFormPacks;
    [SerializeField] private UILabel LabelMoralePacks;
    public UISprite SpriteClubCountry;
    
    public static UITopBar instance;
    private static Resolution windowResolution;

    [SerializeField]    
    private GameObject FullScreenButton;

    void Awake()
    {
        // The last UITopBar to run Awake becomes instance.
        instance = this;
    }

    void OnEnable()
    {        
        Repaint();     
    }


    public void Repaint()
    {
        if (FootballManager.ClubCurrent==null)
        {
            return;
        }
        LabelClubMoney.text = Utils.ToHumanReadableString(FootballManager.ClubCurrent.Money);
        LabelClubCoins.text = FootballManager.ClubCurrent.Tokens.ToString(Utils.CultureInvariant);
        LabelClubName.text = FootballManager.ClubCurrent.Name;
        // The '/' in this custom format is replaced by the current culture's date separator, so it
        // may not print as a slash.
        LabelClubFoundDate.text = FootballManager.ClubCurrent.FoundedDate.ToString("dd/MM/yyyy");
        LabelClubManagerName.text = FootballManager.ClubCurrent.ManagerNameFirst + " " + FootballManager.ClubCurrent.ManagerNameLast;
        LabelClubManagerLevel.text = 1.ToString(Utils.CultureInvariant);
        RepaintPacks();
        if(FullScreenButton!=null)
            FullScreenButton.SetActive(false);
        // Sprite names are the numeric country value, so a country whose enum value is 7 uses the
        // sprite named 7.
        SpriteClubCountry.spriteName = ((int) FootballManager.ClubCurrent.Country).ToString(Utils.CultureInvariant);
    }

    public void RefreshMoney()
    {
        // Unlike Repaint, this prints money as the plain invariant number rather than the
        // human-readable form.
        LabelClubMoney.text = FootballManager.ClubCurrent.Money.ToString(Utils.CultureInvariant);
        LabelClubCoins.text = FootballManager.ClubCurrent.Tokens.ToString(Utils.CultureInvariant);
    }

    public void RepaintPacks()
    {
        RepaintPack(LabelHealPacks, FootballManager.ClubCurrent.treatmentPack);
        RepaintPack(LabelFormPacks, FootballManager.ClubCurrent.restPack);
        RepaintPack(LabelMoralePacks, FootballManager.ClubCurrent.moralePack);
    }

    private void RepaintPack(UILabel label, int count)
    {
        if (label!=null)
        {
            label.text = count.ToString();
        }
    }

    public void FullScreen() 
    {
        Screen.fullScreen = !Screen.fullScreen;
    }

    /// <summary>
    /// Entering full screen saves the current resolution and switches to the last entry of
    /// Screen.resolutions. Leaving it restores the saved resolution, which is static and so shared
    /// by all instances.
    /// </summary>
    public void FullScreen2()
    {
        if (Screen.fullScreen)
        {
            Screen.SetResolution(windowResolution.width, windowResolution.height, false); 
        }

        else
        {
            windowResolution = Screen.currentResolution;
            var resolutions = Screen.resolutions;
            Screen.SetResolution(resolutions[resolutions.Length - 1].width, resolutions[resolutions.Length - 1].height, true); 
        }
    }
}

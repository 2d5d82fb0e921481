/*
 * Shows the current club's sponsors as rows in two grids, one for TV contracts and one for shirt
 * contracts, and lets the player sign the selected sponsor. Repaint rebuilds every row from
 * FootballManager.ClubCurrent.sponsors each time the page is enabled. GoToSignSponsor copies
 * selectedSponsor into the sign popup and swaps the scroll area for it. SignIn then sends that
 * sponsor's id to the server and restores the scroll area, so selectedSponsor must be set before
 * either call.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using Sfs2X.Entities.Data;

public class UIPageSponsors : MonoBehaviour {

    public UILabel forents;
    public UILabel money;
    public SponsorPopup popupSign;
    public SponsorPopup popupRelease;
    public UISponsor selectedSponsor;
    public GameObject scrollsGO;

    public static UIPageSponsors instance;
    public UISponsor sponsorPref;

    public UIGrid sponsorsGridTV;
    public UIGrid sponsorsGridShirt;

    List<UISponsor> sponsorsList = new List<UISponsor>();

    [SerializeField]
    internal string ContractEnabledSpritName = string.Empty;
    [SerializeField]
    internal string ContractDisabledSpriteName = string.Empty;
    [SerializeField]
    internal string ContractSignedSpriteName = string.Empty;



    void Awake()
    {
        // Each Awake overwrites the static reference, so the page that woke most recently is the
        // one reached through instance.
        instance = this;
    }

    void OnEnable()
    {
        Repaint();
    }

    void Start()
    {
    }

    void Update()
    {
    }

    public void GoToSignSponsor()
    {
        // The popup must get its sponsor before its own Repaint below, or it would show whatever
        // sponsor it held before.
        popupSign.sponsor = selectedSponsor.sponsor;

        scrollsGO.SetActive(false);
        popupSign.go.SetActive(true);
        popupSign.Repaint();
    }

    public void GoToReleaseSponsor()
    {
    }

    public void SignIn()
    {
        // Only the sponsor id is sent and no local sponsor data changes here, so the grids show
        // the new contract only after Repaint runs again.
        ISFSObject data = new SFSObject();
        data.PutLong("sponsorId", selectedSponsor.sponsor.id);
        SmartFoxConnector.Send("sponsorship.sign", data);

        popupSign.go.SetActive(false);
        scrollsGO.SetActive(true);
    }

    public void DisablePopup()
    {
        popupSign.go.SetActive(false);
        scrollsGO.SetActive(true);
    }

    public void Repaint()
    {


        // Every old row is destroyed and the list cleared, so each call rebuilds both grids from
        // an empty list rather than updating rows.
        for (int i = 0; i < sponsorsList.Count; i++)
        {
            Destroy(sponsorsList[i].gameObject);
        }

        sponsorsList.Clear();

        for (int i = 0; i < FootballManager.ClubCurrent.sponsors.Count; i++)
        {

            // Sponsors whose contract type is neither TV nor SHIRT get no row at all.
            if (FootballManager.ClubCurrent.sponsors.ElementAt(i).Value.contractType == ContractType.TV)
            {
                UISponsor unit = Instantiate(sponsorPref, sponsorsGridTV.transform.position, sponsorsGridTV.transform.rotation); //клонируем
                unit.sponsor = FootballManager.ClubCurrent.sponsors.ElementAt(i).Value; //заносим данные
                unit.transform.parent = sponsorsGridTV.transform; //перемещаем в parent
                unit.transform.localScale = Vector3.one; //масштабируем до единицы
                unit.transform.position = Vector3.zero;
                unit.Repaint();
                sponsorsList.Add(unit);
            }
            else if (FootballManager.ClubCurrent.sponsors.ElementAt(i).Value.contractType == ContractType.SHIRT)
            {
                UISponsor unit = Instantiate(sponsorPref, sponsorsGridShirt.transform.position, sponsorsGridShirt.transform.rotation); //клонируем
                unit.sponsor = FootballManager.ClubCurrent.sponsors.ElementAt(i).Value; //заносим данные
                unit.transform.parent = sponsorsGridShirt.transform; //перемещаем в parent
                unit.transform.localScale = Vector3.one; //масштабируем до единицы
                unit.transform.position = Vector3.zero;
                unit.Repaint();
                sponsorsList.Add(unit);
            }
        }
        // Setting repositionNow asks each grid to lay out its new children again.
        sponsorsGridShirt.repositionNow = true;
        sponsorsGridTV.repositionNow = true;
    }



}

/*
 * Backs the new-club registration form. Awake creates an empty DataClub and fills the country
 * popup. Each input callback copies its trimmed or raw value into that club, and callbacks are
 * ignored until Start has finished. The create button checks the data, sends the club with Update
 * and shows the registration window's spinner. The server result comes back through the
 * DataClub.ClubUpdated event, which stores the new club as current and reports to the window.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public class UIRegistrationClub : MonoBehaviour
{
    public UIInput InputManagerNameFirst;
    public GameObject LabelManagerNameFirstError;
    public UIInput InputManagerNameLast;
    public GameObject LabelManagerNameLastError;
    public UIInput InputClubName;
    public GameObject LabelClubNameError;
    public UIPopupListCustom PopupListClubCountry;
    public GameObject LabelCountryError;
    public UIInput InputClubCity;
    public GameObject LabelClubCityError;
    public UIAtlas AtlasFlags;
    public UIButton ButtonCreate;
    public UIButton ButtonExit;
    private DataClub _club;
    /// <summary>
    /// True until Start ends, so change events fired while the form is being set up do not
    /// overwrite the club.
    /// </summary>
    private bool _isIniting = true;
    /// <summary>
    /// Stays true while the club name field is empty, so the club name keeps following the
    /// manager's first name.
    /// </summary>
    private bool _isUserNotEnteredOwnClubName = true;

    /// <summary>
    /// Lists 64 countries in Russian or in the default list, depending on the active language. Each
    /// icon name is the country's index as an invariant string, and the first entry is selected.
    /// </summary>
    private void Awake()
    {
        _club = new DataClub();

        var itemsText = new System.Collections.Generic.List<string>();
        var itemsIcon = new System.Collections.Generic.List<string>();
        for (int i = 0; i < 64; i++)
        {
            if(Localization.language == "Russian")
                itemsText.Add(CountriesHelper.Russian[i]);
            else
                itemsText.Add(CountriesHelper.All[i]);
            itemsIcon.Add(i.ToString(CultureInfo.InvariantCulture));
        }
        PopupListClubCountry.Items = itemsText;
        PopupListClubCountry.ItemsIcons = itemsIcon;
        PopupListClubCountry.Index = 0;
    }

    private void Start()
    {
        LabelManagerNameFirstError.SetActive(false);
        LabelManagerNameLastError.SetActive(false);
        LabelClubNameError.SetActive(false);
        LabelCountryError.SetActive(false);
        LabelClubCityError.SetActive(false);

        _isIniting = false;
    }

    private void OnEnable()
    {
        DataClub.ClubUpdated += ClubUpdated;
    }

    private void OnDisable()
    {
        DataClub.ClubUpdated -= ClubUpdated;
    }

    /// <summary>
    /// On success, the club registered under the returned id becomes the current club. The
    /// registration window is told the outcome in both cases, so it can hide its spinner.
    /// </summary>
    private void ClubUpdated(int id, int idOld, bool isOk)
    {
        if (isOk && DataClub.All.TryGetValue(id, out _club))
        {
            FootballManager.ClubCurrent = _club;
        }
        FootballManager.Instance.WndRegister.OnClubRegistered(isOk);
    }

    /// <summary>
    /// Only the country check can flag an error here: an Unknown country shows its label and
    /// returns true. The other labels are reset to hidden.
    /// </summary>
    private bool CheckDataBad()
    {
        bool isError = false;

        LabelManagerNameFirstError.SetActive(isError);
        if (isError)
        {
            return true;
        }

        LabelManagerNameLastError.SetActive(isError);
        if (isError)
        {
            return true;
        }

        LabelClubNameError.SetActive(isError);
        if (isError)
        {
            return true;
        }

        isError = _club.Country == Countries.Unknown;
        LabelCountryError.SetActive(isError);
        if (isError)
        {
            return true;
        }

        LabelClubCityError.SetActive(isError);
        if (isError)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// While the user has not named the club, the club name follows the first name: "Sam" gives
    /// "Sam FC", and an empty first name clears the club name.
    /// </summary>
    public void InputManagerNameFirstChanged()
    {
        if (_isIniting)
        {
            return;
        }

        string ManagerNameFirst = InputManagerNameFirst.value.Trim();
        _club.ManagerNameFirst = ManagerNameFirst;

        if (!_isUserNotEnteredOwnClubName)
        {
            return;
        }

        string ClubName = string.IsNullOrEmpty(ManagerNameFirst) ? string.Empty : ManagerNameFirst + " FC";
        _club.Name = ClubName;
        InputClubName.value = ClubName;
    }

    public void InputManagerNameLastChanged()
    {
        if (_isIniting)
        {
            return;
        }

        _club.ManagerNameLast = InputManagerNameLast.value.Trim();
    }

    /// <summary>
    /// Clearing the club name field switches the automatic name from the first name back on.
    /// </summary>
    public void InputClubNameChanged()
    {
        if (_isIniting)
        {
            return;
        }

        _club.Name = InputClubName.value;
        _isUserNotEnteredOwnClubName = string.IsNullOrEmpty(_club.Name);
    }

    public void OnPopupClubCountryValueChange()
    {
        if (_isIniting)
        {
            return;
        }

        // The popup index is cast straight to Countries, so the order of the list has to match the
        // enum.
        _club.Country = (Countries)PopupListClubCountry.Index;
    }

    public void InputClubCityChanged()
    {
        if (_isIniting)
        {
            return;
        }

        _club.City = InputClubCity.value;
    }

    public void OnButtonCreateClick()
    {
        if (_isIniting)
        {
            return;
        }

        if (CheckDataBad())
        {
            return;
        }
        
        // Update sends the club. The result arrives later through ClubUpdated, which calls the
        // window's OnClubRegistered.
        _club.Update();

        FootballManager.Instance.WndRegister.RegisterClub();
    }

    public void OnButtonExitClick()
    {
        TouchScreenKeyboard.Open("this is a test");
    }
}

/*
 * Guides a new account through creating a club, then a logo, then shirts, before it opens the
 * in-game window. CheckBaseObjects shows the first missing setup step. Each Create or Register
 * method only shows the loading sprite, and the matching result callback hides it. On success the
 * callback closes that step and calls CheckBaseObjects again to pick the next one.
 */
using UnityEngine;

public class UIWndRegistration : MonoBehaviour
{
    public UITabManager TabManager;

    public GameObject ClubRegistration;
    public GameObject ShirtCreator;
    public GameObject LogoCreator;
    public GameObject SpriteLoading;

    /// <summary>
    /// Returns true while a setup step is still shown. Once club, logo and both shirts exist, it
    /// closes registration and login, opens the in-game window, updates the mail badge and returns
    /// false.
    /// </summary>
    public bool CheckBaseObjects()
    {
        if (CheckClub())
        {
            ShirtCreator.SetActive(false);
            LogoCreator.SetActive(false);
            ClubRegistration.SetActive(true);
            return true;
        }

        // The club check runs first, so CheckLogo and CheckShirts never run with a null current
        // club.
        if (CheckLogo())
        {
            ShirtCreator.SetActive(false);
            ClubRegistration.SetActive(false);
            LogoCreator.SetActive(true);
            return true;
        }

        if (CheckShirts())
        {
            ClubRegistration.SetActive(false);
            LogoCreator.SetActive(false);
            ShirtCreator.SetActive(true);
            return true;
        }

        FootballManager.Instance.WndRegister.gameObject.SetActive(false);

        if (FootballManager.Instance.WndLogin.activeSelf)
        {
            FootballManager.Instance.WndLogin.SetActive(false);
        }

        FootballManager.Instance.WndIngame.gameObject.SetActive(true);

        FootballManager.UpdateMailBadge();

        return false;
    }

    private static bool CheckClub()
    {
        if (FootballManager.ClubCurrent == null)
        {
            return true;
        }
        return false;
    }

    private static bool CheckLogo()
    {
        // An id of zero means no logo has been chosen yet.
        return FootballManager.ClubCurrent.LogoId == 0;
    }

    private static bool CheckShirts()
    {
        // Both the home shirt and the away shirt must be set.
        return FootballManager.ClubCurrent.ShirtHomeId == 0 ||
               FootballManager.ClubCurrent.ShirtAwayId == 0;
    }

    public void RegisterClub()
    {
        SpriteLoading.SetActive(true);
    }

    public void OnClubRegistered(bool isOk)
    {
        SpriteLoading.SetActive(false);

        // On failure the spinner goes away and the current step stays open, so the user can try
        // again.
        if (!isOk)
        {
            return;
        }

        ClubRegistration.SetActive(false);

        CheckBaseObjects();
    }

    public void CreateShirts()
    {
        SpriteLoading.SetActive(true);
    }

    public void OnShirtCreate(bool isOk)
    {
        SpriteLoading.SetActive(false);

        if (!isOk)
        {
            return;
        }

        ShirtCreator.SetActive(false);

        CheckBaseObjects();
    }

    public void CreateLogo()
    {
        SpriteLoading.SetActive(true);
    }

    public void OnLogoCreated(bool isOk)
    {
        SpriteLoading.SetActive(false);

        if (!isOk)
        {
            return;
        }

        LogoCreator.SetActive(false);

        CheckBaseObjects();
    }
}

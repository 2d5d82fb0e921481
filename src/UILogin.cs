/*
 * Drives the login screen. It either skips straight to connecting, shows the login-type buttons,
 * or connects with a saved social account, and it routes Facebook, VK and guest logins to
 * FootballManager.Connect. Awake subscribes to FootballManager's failure event and Start to the
 * two VK events; OnDestroy removes all three. Each login path ends either in showLoadingAnimation
 * followed by Connect, or in showing EnterTheGame and hiding Loader when login fails or is
 * cancelled. OnEnable and OnDisable switch background objects found by path in Start and toggle
 * image effects.
 */
using System.Collections.Generic;
using com.playGenesis.VkUnityPlugin;
using Facebook.Unity;
using UnityEngine;
using System.Collections;

public class UILogin : MonoBehaviour
{
	public GameObject Loading;
	public GameObject bgLogo;
	public GameObject bgPlayers;
	public Animator bgAnimator;
	public SmoothEffectsSwitch effectsSwitch;
	public bool useImageEffects = false;
	public UILabel LabelError;
	[SerializeField]UIProgressBar LoadingBar;
	[SerializeField]UILabel LoadText;
	[SerializeField]public GameObject Loader;
	[SerializeField]public GameObject EnterTheGame;
	public GameObject vkBtn;
	public GameObject fbBtn;
	public GameObject guestBtn;
	public UIGrid buttonGrid;
	public UILabel windowTitle;

	public static bool NO_REGISTRATION = true;
	public static bool USE_CONSTRUCTOR = true;
    public static UILogin instance;
	/// <summary>
	/// Static, so the automatic skip in skipLoginScreenOnce fires at most once even if the login
	/// screen is created again.
	/// </summary>
	public static bool skippedLoginScreen;

    private void Awake()
    {
        instance = this;
        // Subscribed in Awake and removed in OnDestroy, so a reloaded login screen does not leave
        // this handler on the static event.
        FootballManager.LoginFailEvent += FootballManager_LoginFailEvent;
    }

    private void OnDestroy()
    {
        FootballManager.LoginFailEvent -= FootballManager_LoginFailEvent;
        com.playGenesis.VkUnityPlugin.VkApi.VkApiInstance.LoggedIn -= VkAuthCallback;
        com.playGenesis.VkUnityPlugin.VkApi.VkApiInstance.AccessDenied -= VkAuthErrorCallback;
    }

    /// <summary>
    /// Reports step -1 to FootballManager, then shows the error message in place of the loading
    /// text.
    /// </summary>
    private void FootballManager_LoginFailEvent(string errMsg)
    {
		FootballManager.LoadStep(-1);
        LoadText.text = errMsg;
    }

    /// <summary>
    /// Skips only when the intro animation has played before, the manager exists and t2LoggedIn is
    /// set. Update also polls it, so it fires as soon as all three conditions become true.
    /// </summary>
    private bool skipLoginScreenOnce()
	{
		if (!skippedLoginScreen && PlayerPrefs.HasKey("full_animation_played") && FootballManager.Instance != null && FootballManager.t2LoggedIn)
		{
			skippedLoginScreen = true;
            Connect();
			return true;
		}
		return false;
    }

	void Start()
	{
		Debug.Log("===Connection: UILogin Start");
		LoadText.text = Localization.Get("Loading0");

		// Find overwrites any value set in the inspector; a missing path leaves null, which
		// OnEnable and OnDisable check for.
		bgLogo = GameObject.Find("/WOF1/Logo");
		bgPlayers = GameObject.Find("/WOF1/Players");
		GameObject backgroundRightAnim = GameObject.Find("/WOF1");
		if (backgroundRightAnim != null)
		{
			bgAnimator = backgroundRightAnim.GetComponent<Animator>();
			effectsSwitch = backgroundRightAnim.GetComponent<SmoothEffectsSwitch>();
		}

		// With jalraRia present the social buttons are removed and the titles set directly; the
		// UILocalize components are destroyed first so they do not overwrite the new text.
		if (FootballManager.Instance.jalraRia != null)
		{
			if (windowTitle)
			{
				UILocalize localize = windowTitle.gameObject.GetComponent<UILocalize>();
				if (localize != null)
				{
					Destroy(localize);
				}
				windowTitle.text = "World of Football";
			}
			if (fbBtn != null)
			{
				NGUITools.Destroy(fbBtn);
			}

			if (vkBtn != null)
			{
				NGUITools.Destroy(vkBtn);
			}

			if (guestBtn)
			{
				var label = guestBtn.GetComponentInChildren<UILabel>();
				if (label != null)
				{
					UILocalize localize = label.gameObject.GetComponent<UILocalize>();
					if (localize != null)
					{
						Destroy(localize);
					}
					label.text = Localization.Get("Enter game");
				}
			}

			if (buttonGrid != null)
			{
				buttonGrid.Reposition();
				buttonGrid.repositionNow = true;
			}
		}
		
		// These subscriptions are removed in OnDestroy.
		com.playGenesis.VkUnityPlugin.VkApi.VkApiInstance.LoggedIn += VkAuthCallback;
		com.playGenesis.VkUnityPlugin.VkApi.VkApiInstance.AccessDenied += VkAuthErrorCallback;

		// Order matters here. The one-time skip wins first. If neither a Facebook nor a VK user id
		// is saved (the key is absent or holds the text "null"), the login choices are shown.
		// Otherwise the saved account connects directly.
		if (skipLoginScreenOnce())
		{
		}
		else if (PlayerPrefs.GetString("fb_userid", "null") == "null" && PlayerPrefs.GetString("vk_userid", "null") == "null")
		{
			EnterTheGame.SetActive(false);
			Loader.SetActive(false);

			// On the first run the buttons wait for the intro animation instead of appearing at
			// once.
			if (!PlayerPrefs.HasKey("full_animation_played"))
			{
				StartCoroutine(ShowLoginTypesAfterDelay());
			}
			else
			{
				ShowLoginTypes();
			}
		}
		else
		{
			Connect();
		}
	}
    
	/// <summary>
	/// Polls every frame so that a login completing later still triggers the one-time skip.
	/// </summary>
	void Update()
	{
		skipLoginScreenOnce();
    }

	public void Connect()
	{
		EnterTheGame.SetActive(false);
		Loader.SetActive(true);
		FootballManager.Connect();
	}

	public void showLoadingAnimation()
	{
		// Rebind resets the background players' Animator so its animation starts over.
		var anim = bgPlayers.GetComponentInChildren<Animator>();
		if (anim != null)
		{
			anim.Rebind();
		}
		
		EnterTheGame.SetActive(false);
		Loader.SetActive(true);
	}

	IEnumerator ShowLoginTypesAfterDelay()
	{
		// Twenty seconds is the wait before the login buttons appear on the first run.
		yield return new WaitForSeconds(20);

		// remember that we saved full animation once
		PlayerPrefs.SetInt("full_animation_played", 1);
		PlayerPrefs.Save();

        // If login completed during the wait, the buttons stay hidden.
        if (!FootballManager.t2LoggedIn)
		{
			ShowLoginTypes();
		}
		
	}

	public void ShowLoginTypes()
	{
		EnterTheGame.SetActive(true);
		Loader.SetActive(false);
	}

	/// <summary>
	/// If signInTele2IfNeeded returns true, that path handles login and the guest flow stops.
	/// Otherwise any Facebook or VK session is logged out before connecting.
	/// </summary>
	public void OnGuestLoginClick()
	{
        if (FootballManager.Instance.signInTele2IfNeeded())
        {
            return;
        }

		if (FB.IsLoggedIn)
		{
			FB.LogOut();
		}
		if (com.playGenesis.VkUnityPlugin.VkApi.VkApiInstance.isUserLoggedIn)
		{
			com.playGenesis.VkUnityPlugin.VkApi.VkApiInstance.Logout();
			com.playGenesis.VkUnityPlugin.VkApi.VkApiInstance.vsetts.forceOAtuh = true;
			com.playGenesis.VkUnityPlugin.VkApi.VkApiInstance.vsetts.revoke = true;
		}

		showLoadingAnimation();
        FootballManager.Connect();
	}

	public void OnFbLoginClick()
	{
		if (com.playGenesis.VkUnityPlugin.VkApi.VkApiInstance.isUserLoggedIn)
		{
			com.playGenesis.VkUnityPlugin.VkApi.VkApiInstance.Logout();
			com.playGenesis.VkUnityPlugin.VkApi.VkApiInstance.vsetts.forceOAtuh = true;
			com.playGenesis.VkUnityPlugin.VkApi.VkApiInstance.vsetts.revoke = true;
		}
		// Each social button logs the other network out first, so that at most one social session
		// is active when connecting.
		StartCoroutine(_OnFbLoginClick());
	}
	
	public void OnVkLoginClick()
	{
		if (Facebook.Unity.FB.IsLoggedIn)
		{
			Facebook.Unity.FB.LogOut();
		}
		StartCoroutine(_OnVkLoginClick());
	}

	public IEnumerator _OnFbLoginClick()
	{
		showLoadingAnimation();
		// Waits one frame after the loader is shown before calling the SDK.
		yield return 0;
		
		// The SDK is initialised only on first use, and InitCallback continues to
		// LoginWithFacebook once initialisation succeeds.
		if (!FB.IsInitialized)
		{
			FB.Init(InitCallback, OnHideUnity);
		}
		else
		{
			FB.ActivateApp();
			LoginWithFacebook();
		}
	}

	public IEnumerator _OnVkLoginClick()
	{
		showLoadingAnimation();
		yield return 0;
		com.playGenesis.VkUnityPlugin.VkApi.VkApiInstance.Login();
	}

	public void LoginWithFacebook()
	{
		var permissions = new List<string>() { "public_profile", "email", "user_location" };
		FB.LogInWithReadPermissions(permissions, AuthCallback);
	}

	void VkAuthCallback()
	{
		if (com.playGenesis.VkUnityPlugin.VkApi.VkApiInstance.isUserLoggedIn)
		{
			showLoadingAnimation();
			FootballManager.Connect();
		}
		else
		{
			Debug.Log("User cancelled login");
			instance.EnterTheGame.SetActive(true);
			instance.Loader.SetActive(false);
		}
	}

	void VkAuthErrorCallback(object o, ErrorInfo e)
	{
		Debug.Log("vk Access denied");
		instance.EnterTheGame.SetActive(true);
		instance.Loader.SetActive(false);
	}

	/// <summary>
	/// The result argument is not read; FB.IsLoggedIn decides whether to connect or return to the
	/// buttons.
	/// </summary>
	void AuthCallback(ILoginResult result)
	{
		if (FB.IsLoggedIn)
		{
			showLoadingAnimation();
			FootballManager.Connect();
			
		}
		else
		{
			Debug.Log("User cancelled login");
			instance.EnterTheGame.SetActive(true);
			instance.Loader.SetActive(false);
		}
	}

	void InitCallback()
	{
		if (FB.IsInitialized)
		{
			// Signal an app activation App Event
			FB.ActivateApp();
			// Continue with Facebook SDK
			LoginWithFacebook();
		}
		else
		{
			Debug.Log("Failed to Initialize the Facebook SDK");
			instance.EnterTheGame.SetActive(true);
			instance.Loader.SetActive(false);
		}
	}

	/// <summary>
	/// Passed to FB.Init: the time scale is set to zero while the SDK hides the game and restored
	/// to 1 when the game is shown again.
	/// </summary>
	void OnHideUnity(bool isGameShown)
	{
		if (!isGameShown)
		{
			// Pause the game - we will need to hide
			Time.timeScale = 0;
		}
		else
		{
			// Resume the game - we're getting focus again
			Time.timeScale = 1;
		}
	}

	/// <summary>
	/// Reverse of OnDisable: the background logo and players are on, and image effects are off,
	/// while the login screen is visible.
	/// </summary>
	void OnEnable()
	{
		if (Loading!=null)
		{
			Loading.SetActive(false);
		}
		if (bgLogo!=null)
		{
			bgLogo.SetActive(true);
		}
		if (bgPlayers!=null)
		{
			bgPlayers.SetActive(true);
		}
		if (useImageEffects)
		{
			if (bgAnimator != null)
			{
				bgAnimator.SetBool("EffectsOn", false);
			}
			if (effectsSwitch != null)
			{
				effectsSwitch.animateEffects(false);
			}
		}
	}

	void OnDisable()
	{
		if (bgLogo!=null)
		{
			bgLogo.SetActive(false);
		}
		if (bgPlayers!=null)
		{
			bgPlayers.SetActive(false);
		}
		if (useImageEffects)
		{
			if (bgAnimator != null)
			{
				bgAnimator.SetBool("EffectsOn", true);
			}
			if (effectsSwitch != null)
			{
				effectsSwitch.animateEffects(true);
			}
		}
	}

	public void BtnFacebookOnClick()
	{
	}

	public void BtnLoginWithCloudClick()
	{
	}

	/// <summary>
	/// Only the two listed popup values change the server name; any other value is ignored.
	/// </summary>
	public void SwitchIP (UIPopupList popupList)
	{
		switch (popupList.value) 
		{
			case "global_ip":
				SmartFoxConnector.ServerName = "203.0.113.10";
				Debug.Log("203.0.113.10");
				break;
			case "local_ip":
				SmartFoxConnector.ServerName = "203.0.113.10";
				Debug.Log("203.0.113.10");
				break;
			default:
				break;
		}
	}

	public void ButtonConnect()
	{
		Debug.Log("===Connection: UILogin ButtonConnect");
		SmartFoxConnector.Connect ();
	}

	/// <summary>
	/// Unlike Connect, this calls FootballManager.Login directly.
	/// </summary>
	public void BtnSkipOnClick()
	{
		EnterTheGame.SetActive(false);
		Loader.SetActive(true);
		FootballManager.Login();
	}
	
	/// <summary>
	/// Seven steps fill the bar: step 3 gives about 0.43 and step 7 gives 1. The text comes from
	/// the localisation key Loading followed by the step number, matching the Loading0 text set in
	/// Start.
	/// </summary>
	public void SetLoadStep(int step)
	{
		LoadingBar.value=step/7f;
		LoadText.text = Localization.Get("Loading"+step);
		
	}

	public void ShowSkipButton()
	{
		EnterTheGame.SetActive(true);
		Loader.SetActive(false);
	}
}

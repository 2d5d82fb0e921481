/*
 * Central singleton for a football-management client that talks to a SmartFox server. Awake
 * subscribes to the connector's events, and every successful connection triggers a login. After
 * login the client requests game.init, and that reply either opens registration, builds a
 * placeholder club or goes straight into the game. Extension replies are routed by the text before
 * the first dot to club, match, footballer, leaderboard, transfer-market and shop handlers, which
 * fill shared static state such as ClubCurrent, leaderboard and transfer. Update runs a 60-second
 * connection watchdog and a 240-second idle logout, lost connections are retried a limited number
 * of times before the scene reloads, and match actions raise C# events for listeners.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using UnityEngine;
using UnityEngine.SceneManagement;

using Sfs2X.Entities.Variables;

using com.playGenesis.VkUnityPlugin;
using Facebook.Unity;
using JalraRia;

#region Local enums


#endregion

#region Local entities


#endregion

public partial class FootballManager : MonoBehaviour
{
    #region ENUMS
    #endregion
    //===============================================================
    #region FIELDS INSPECTOR
    public static FootballManager Instance;

    /// <summary>
    /// When false, any connection loss not requested by the client skips reconnecting and goes
    /// straight to restartGame.
    /// </summary>
    [SerializeField] private bool TryReconnect = true;
    public static int leagueLevel;
    /// <summary>
    /// The server user from the last successful login; set in SmartFoxConnectorOnLoginEvent before
    /// game.init is requested.
    /// </summary>
    public static User UserServerCurrent;
    /// <summary>
    /// The player's club. It stays null until game.init delivers one or registration completes, and
    /// Logout sets it back to null. Update treats null as "not in game" for both of its timers.
    /// </summary>
    public static DataClub ClubCurrent;
    /// <summary>
    /// Placeholder club filled in by emulateReg and pushed to the server through its Update call.
    /// </summary>
    private static DataClub clubEmu;
    public GameObject WndLogin;
    public UIWndRegistration WndRegister;
    public UIWndConstructor WndConstructor;
    public GameObject WndIngame;
    public GameObject ipChangePanel;
    public UIDialogBox WndDlgInfo;   // используется для вывода сообщений типа "Игрок получил травму"
    public UIDialogBox WndDlgAlert;   // используется для вывода сообщений типа "Игроки не могут быть зарегистрированы после заявки"
    public UIDialogBox WndDlgQuestion;   // используется для вывода сообщений типа "Вы действительно хотите выйти?"
    /// <summary>
    /// Hidden again by StopWait once the awaited reply has arrived.
    /// </summary>
    public UIWindow WndDlgWait;

    public UIPopupPurchase purchasePopup;

    //оповещение о новых письмах
    public UILabel LabelMailBadge;

    /// <summary>
    /// Activated by ShowAlert, which hands back its UIAlert component for the caller to fill.
    /// </summary>
    public GameObject WndAlert;

    
    /// <summary>
    /// Set by MatchStart; CheckShowMatchStartAlert compares it with the next match so it never
    /// alerts about the match that is already running.
    /// </summary>
    public DataMatch curMatch;
    [SerializeField]
    internal UITeamInfoWindow TeamInfoWindow;

    #region EVENTS
    /// <summary>
    /// These two are plain Action fields, not events, so any code can assign or invoke them.
    /// OnMatchStart fires only while a match is going, through CallEventForCurrentMatch, while
    /// OnMatchFinish always fires through CallEvent.
    /// </summary>
    public Action OnMatchStart;
    public Action OnMatchFinish;
    /// <summary>
    /// The in-match events below fire only while MatchIsGoingNow holds, because they are raised
    /// through CallEventForCurrentMatch.
    /// </summary>
    public event Action OnSingleSubstitution;
    public event Action OnRedCard;
    public event Action OnYellowCard;
    public event Action OnInjure;

    /// <summary>
    /// Raised by ChangeFootballerPosition; its red-card flag decides which of the two fires.
    /// </summary>
    public event Action OnFootballerPositionChanged;
    public event Action OnFootballerPositionChangedAfterRedCard;

    #endregion
    public AlertWindowWithNoFunctions LockedForMatchAlert;
    /// <summary>
    /// Its direct children are switched off by CloseAllCommonWindows; a null root makes that call
    /// do nothing.
    /// </summary>
    [SerializeField] private GameObject CommonWindowsRoot;

    #endregion FIELDS INSPECTOR
    //===============================================================
    #region FIELDS
    //reconnections info
    private static Int32 MaxReconnectTries = 3;
    /// <summary>
    /// Counts automatic reconnects after unrequested connection losses. Nothing shown resets it
    /// after a successful reconnect, so with the limit at 3 the fourth loss restarts the game,
    /// unless Connect reset the counter because it had already reached the limit.
    /// </summary>
    private static Int32 ReconnectTriesCount = 0;



    public static string TextConnecting = "Connecting...";
    /// <summary>
    /// Filled by jalrariaSingInCbk after the native sign-in succeeds, and passed to
    /// SmartFoxConnector.LoginT2 by Login.
    /// </summary>
    public static string t2SignInCode = null;
    public static string t2Signature = null;
    /// <summary>
    /// Login only reads this when it runs, so a sign-in that completes after a login has started
    /// takes effect at the next Login. Logout(true) clears it again.
    /// </summary>
    public static bool t2LoggedIn = false;

    /// <summary>
    /// LoginEvent receives the server user after a successful login; LoginFailEvent receives the
    /// server's error message.
    /// </summary>
    public static event System.Action<User> LoginEvent;
    public static event System.Action<string> LoginFailEvent;



    //==============
    private float resetTimeout = 240f;

    public static Dictionary<int, DataSponsor> Sponsors = new Dictionary<int, DataSponsor>();
    public static Dictionary<int, DataTrophy> Trophies = new Dictionary<int, DataTrophy>();
    /// <summary>
    /// Shared transfer-market state. ReadAuction, UpdateLot and DeleteLot keep its lot dictionary,
    /// sorted list, bids and favourites in step.
    /// </summary>
    public static Transfer transfer = new Transfer();
    //leaderboard data

    public static Dictionary<int, LeaderboardClub> leaderboard = new Dictionary<int, LeaderboardClub>();
    public static bool uiCameFromTransfer = false;
    public static UIFootballer selectedFootballer;
    #endregion FIELDS

    #region PROPERTIES
    /// <summary>
    /// True while the current match is running or DataMatch reports that a match will start soon.
    /// </summary>
    public static bool IsMatchTime
    {
        get
        {
            return MatchIsGoingNow || DataMatch.MatchWillStartSoon;
        }
    }


    #endregion

    #region UNITY EVENTS
    private void Awake()
    {
        // The language is chosen before the singleton check, so a duplicate instance still sets it
        // again before it is removed.
        if (Application.systemLanguage == SystemLanguage.Russian)
            Localization.language = "Russian";
        else
            Localization.language = "English";

        // Destroy(this) removes only this component, not its GameObject, and the early return
        // leaves the connector events subscribed once, by the first instance.
        if (Instance != null) { Destroy(this); return; }
        Instance = this;
        SmartFoxConnector.ConnectionEvent += SmartFoxConnectorOnConnectionEvent;
        SmartFoxConnector.ConnectionLostEvent += SmartFoxConnectorOnConnectionLostEvent;
        SmartFoxConnector.ConnectionResumeEvent += SmartFoxConnectorOnConnectionResumeEvent;
        SmartFoxConnector.ConnectionRetryEvent += SmartFoxConnectorOnConnectionRetryEvent;
        SmartFoxConnector.ExtensionResponceEvent += SmartFoxConnectorOnExtensionResponceEvent;
        SmartFoxConnector.JoinEvent += SmartFoxConnectorOnJoinEvent;
        SmartFoxConnector.LoginEvent += SmartFoxConnectorOnLoginEvent;
        SmartFoxConnector.LogoutEvent += SmartFoxConnectorOnLogoutEvent;
        SmartFoxConnector.MessageEvent += SmartFoxConnectorOnMessageEvent;
        SmartFoxConnector.VersionCheckFailedEvent += SmartFoxConnectorOnVersionCheckFailedEvent;
        SmartFoxConnector.ServerTickEvent += SmartFoxConnectorOnServerTickEvent;

        // Sign-in is started here only when jalraRia is set and the player is not yet signed in.
        // The result arrives later through jalrariaSingInCbk.
        signInTele2IfNeeded();
    }

    /// <summary>
    /// Returns true only when a native sign-in request was actually started; without an SDK object,
    /// or once the player is already signed in, it does nothing and returns false.
    /// </summary>
    public bool signInTele2IfNeeded()
    {
        if (jalraRia != null && !t2LoggedIn)
        {
            // The SDK finds the callback by this object's name and the method name string.
            // Renaming jalrariaSingInCbk or the GameObject breaks the callback without a compile
            // error.
            jalraRia.SignInAny(gameObject.name, "jalrariaSingInCbk");
            return true;
        }
        return false;
    }

    /// <summary>
    /// Only the exact string "SUCCEED" counts as success; any other result is just logged and
    /// leaves the T2 fields untouched. The code and signature are read through Instance, so a
    /// callback arriving when no manager exists is ignored.
    /// </summary>
    public void jalrariaSingInCbk(String result)
    {
        if (result == "SUCCEED")
        {
            Debug.Log("jalrariaSingInCbk: ok");
            if(FootballManager.Instance && FootballManager.Instance.jalraRia != null)
            {
                FootballManager.t2SignInCode = FootballManager.Instance.jalraRia.GetSignInCode();
                FootballManager.t2Signature = FootballManager.Instance.jalraRia.GetSignature();
                FootballManager.t2LoggedIn = true;
            }
        }
        else
        {
            Debug.Log("jalrariaSingInCbk: error");
        }
    }

    /// <summary>
    /// Runs two timers. If Connect was called more than 60 seconds ago and no club has arrived, the
    /// scene is restarted. Otherwise, while a club is loaded and there is no click or touch, the
    /// 240-second idle counter runs down. For example, after 240 seconds without input,
    /// Logout(false) clears ClubCurrent, and the next frame resets the counter because there is no
    /// club.
    /// </summary>
    private void Update()
    {
        // A connectionStartedTime of 0 means no connection attempt is being watched;
        // OnResponceInit and restartGame set it back to 0.
        if(connectionStartedTime > 0f && Time.time - connectionStartedTime > 60f && ClubCurrent == null)
        {
            restartGame();
        }
        else if (ClubCurrent == null || Input.GetMouseButtonDown(0) || Input.touchCount > 0)
            resetTimeout = 240f;
        else
        {
            resetTimeout -= Time.deltaTime;

            if (resetTimeout <= 0)
            {
                Logout(false);
            }
        }
    }

    /// <summary>
    /// Each server tick advances every building through DataBuilding.TickAll.
    /// </summary>
    private void SmartFoxConnectorOnServerTickEvent()
    {
        DataBuilding.TickAll();
    }

    /// <summary>
    /// The substitution-confirmation handler is attached here rather than in Awake, so a duplicate
    /// destroyed in Awake never attaches it.
    /// </summary>
    private void Start()
    {
        UpdateMailBadge();
        SubscribeEventControllersToEvents();
    }

    /// <summary>
    /// Runs at the physics step rate; CheckShowMatchStartAlert keeps track of which match it has
    /// already alerted for, so repeated calls show each alert only once.
    /// </summary>
    private void FixedUpdate()
    {
        CheckShowMatchStartAlert();
    }
    void OnDestroy()
    {
        // A second copy, removed in Awake, leaves the first one's connection alone.
        if (Instance == this)
            SmartFoxConnector.Disconnect();
        // Removing a handler that was never added is a no-op for C# delegates, so a duplicate
        // destroyed in Awake can run these lines without harm.
        SmartFoxConnector.ConnectionEvent -= SmartFoxConnectorOnConnectionEvent;
        SmartFoxConnector.ConnectionLostEvent -= SmartFoxConnectorOnConnectionLostEvent;
        SmartFoxConnector.ConnectionResumeEvent -= SmartFoxConnectorOnConnectionResumeEvent;
        SmartFoxConnector.ConnectionRetryEvent -= SmartFoxConnectorOnConnectionRetryEvent;
        SmartFoxConnector.ExtensionResponceEvent -= SmartFoxConnectorOnExtensionResponceEvent;
        SmartFoxConnector.JoinEvent -= SmartFoxConnectorOnJoinEvent;
        SmartFoxConnector.LoginEvent -= SmartFoxConnectorOnLoginEvent;
        SmartFoxConnector.LogoutEvent -= SmartFoxConnectorOnLogoutEvent;
        SmartFoxConnector.MessageEvent -= SmartFoxConnectorOnMessageEvent;
        SmartFoxConnector.VersionCheckFailedEvent -= SmartFoxConnectorOnVersionCheckFailedEvent;
        SmartFoxConnector.ServerTickEvent -= SmartFoxConnectorOnServerTickEvent;

    }
    #endregion UNITY EVENTS

    #region SMARTFOX CONNECTOR EVENTS
    /// <summary>
    /// A successful connection always goes on to Login, so every reconnection re-authenticates. A
    /// failed one retries at once without using the reconnect counter, and the 60-second watchdog
    /// in Update still bounds the wait if Connect started it.
    /// </summary>
    void SmartFoxConnectorOnConnectionEvent(bool success)
    {
        Debug.Log(string.Empty);
        if (success)
        {
            LoadStep("On connection event 1");

            LoadStep(1);
            ipChangePanel.SetActive(false);
            // Logs in on every connection, including reconnections.
            Login();
        }
        else
        {
            Debug.Log("===Connection: FootballManager OnConectionEvent"); 
            SmartFoxConnector.Connect();
        }
    }

    /// <summary>
    /// Losses the client asked for (manual) are ignored. Otherwise the connection is retried while
    /// tries remain, and once they run out the whole scene is reloaded.
    /// </summary>
    void SmartFoxConnectorOnConnectionLostEvent(string s, bool manual)
    {
        if (manual)
            return;
        if (TryReconnect && ReconnectTriesCount < MaxReconnectTries)
        {
            Connect();
            ReconnectTriesCount++;
        }
        else
        {
            restartGame();
        }
    }

    void SmartFoxConnectorOnConnectionRetryEvent() { }
    void SmartFoxConnectorOnConnectionResumeEvent() { }
    void SmartFoxConnectorOnVersionCheckFailedEvent(String s) { }
    void SmartFoxConnectorOnMessageEvent(String s, String s1, bool arg3) { }
    /// <summary>
    /// When the connector reports a logout, for example after the idle timeout or the logout
    /// button, the game restarts from scene 0.
    /// </summary>
    void SmartFoxConnectorOnLogoutEvent()
    {
        Debug.Log(String.Empty);
        restartGame();
    }


    /// <summary>
    /// On success the UDP channel is opened on the same server, the user is stored, listeners are
    /// told, and game.init is requested; its reply comes back as the "game.init" extension command
    /// and reaches OnResponceInit. On failure the login button is shown again and the loader
    /// hidden, so the player can retry.
    /// </summary>
    static void SmartFoxConnectorOnLoginEvent(User user, string errMsg)
    {
        Debug.Log(String.Empty);
        if (String.IsNullOrEmpty(errMsg) && user != null)
        {
            SmartFoxConnector.smartFox.InitUDP(SmartFoxConnector.ServerName, 3724);
            Debug.LogWarning("on login ok");

            LoadStep("On login event 4");

            
            LoadStep(4);

            UserServerCurrent = user;
            if (LoginEvent != null)
                LoginEvent(user);
            RequestInitialData();

            return;
        }

        Debug.LogWarning("on login bad");
        UILogin.instance.EnterTheGame.SetActive(true);
        UILogin.instance.Loader.SetActive(false);

        if (LoginFailEvent != null)
            LoginFailEvent(errMsg);
    }


    void SmartFoxConnectorOnJoinEvent(Room room)
    {
    }

    /// <summary>
    /// The command is split at dots and the first part picks the handler. For example,
    /// "club.update" gives ["club","update"], and DataClub receives "update". A command with no dot
    /// is dropped, and prefixes not listed below are ignored.
    /// </summary>
    void SmartFoxConnectorOnExtensionResponceEvent(String cmd, int err, ISFSObject data)
    {
        String[] parts = cmd.Split(new char[] { '.' }, StringSplitOptions.RemoveEmptyEntries);
        if (parts.Length < 2) return;
        Debug.LogWarning( "extension comand " + cmd);
        switch (parts[0])
        {
            case "game":
                OnExtenstionResponceParseCommon(parts[1], err, data); break;

            case "match":
                DataMatch.HandleServerExtensionResponce(parts[1], err, data); break;

            case "club":
                DataClub.HandleServerExtensionResponce(parts[1], err, data);
                // Club replies may also carry league standings; ReadLeaderboard checks for the
                // "league" key itself, so replies without it leave the leaderboard as it is.
                ReadLeaderboard(data);
                break;

            case "footballer":
                // Footballer commands other than update, setpos and fire are dropped.
                if (parts[1] == "update")
                    DataClub.HandleServerExtensionResponce(parts[1], err, data);
                else if (parts[1] == "setpos")
                    DataFootballer.HandleFootballerPosition(data);
                else if (parts[1] == "fire")
                    DeleteFootballer(data);

                break;

            case "sponsorship":
                DataClub.HandleServerExtensionResponce(parts[1], err, data); break;
            case "building":
                DataClub.HandleServerExtensionResponce(parts[1], err, data); break;
            case "logo":
                DataClub.HandleServerExtensionResponce(parts[1], err, data); break;
            case "shirts":
                DataClub.HandleServerExtensionResponce(parts[1], err, data); break;
            case "staff":
                DataClub.HandleServerExtensionResponce(parts[1], err, data); break;
            case "leaderboard":
                ReadLeaderboard(data); break;
            case "auction":
                ReadAuction(data); break;
            case "lots":
                ReadAuction(data); break;
            case "lotupdate":
                UpdateLot(data); break;
            case "lotdelete":
                // The transfer controller checks the outcome before the lot is removed from the
                // local tables.
                TransferController.CheckTransferResult();
                DeleteLot(data); break;
            case "shop":
                UIShop.instance.Handler(parts[1], data); break; 
        }
    }

    /// <summary>
    /// Every "game.*" reply moves the login progress to step 6, but only "init" has a handler.
    /// </summary>
    static void OnExtenstionResponceParseCommon(string cmd, int err, ISFSObject data)
    {
        LoadStep(6);
        switch (cmd)
        {
            case "init":
                OnResponceInit(data, err);break;
        }
    }
    
    //after login event
    private static void OnResponceInit(ISFSObject data, int err)
    {
        // Handles the game.init reply. It reads any league data and the player's club, stops the
        // connection watchdog, and then picks one of three paths: show the registration window,
        // build a placeholder club when registration is turned off, or enter the game directly.
        Debug.Log("SFS Message dump: RECEIVED game.init: " + data.GetDump());

        if (data.ContainsKey("league"))
            ReadLeaderboard(data);

        if (data.ContainsKey("auction")){}

        // A reply without a "club" object leaves ClubCurrent unchanged, which may still be null.
        ISFSObject clubData = data.GetSFSObject("club");
        if (clubData != null)
        {
            Debug.Log("Dumps/ownClub " + clubData.GetDump());
            ClubCurrent = new DataClub(clubData);
            Debug.Log("CLUB_ID :" + ClubCurrent.clubId);
        }

        LoadStep(5);
        // Clearing the start time stops the 60-second connection watchdog in Update from
        // restarting the game.
        Instance.connectionStartedTime = 0;

        bool needRegistration = Instance.WndRegister.CheckBaseObjects();
        // When UILogin.NO_REGISTRATION is set, a player who still needs registration gets a
        // generated club from emulateReg instead of the registration window.
        if (needRegistration && !UILogin.NO_REGISTRATION)          //does he have club and manager?
        {
            StopWait();


            Instance.WndLogin.SetActive(false);
            Instance.WndRegister.gameObject.SetActive(true);


            LoadStep("On start registration");
            LoadStep(0);
        }

        else if (needRegistration)
        {
            //emulation of successful registration
            emulateReg();
        }

        else
        {
            Instance.WndLogin.SetActive(false);
            Instance.WndIngame.SetActive(true);
            if (data.ContainsKey("mail"))
                data.GetArrayOfIndexedObjectsLongId<DataMail>("mail");
            else Debug.LogWarning("no mail");

            UpdateMailBadge();
        }



    }

    /// <summary>
    /// Builds a placeholder club named after the Facebook user id, the VK user id or a guest,
    /// checked in that order. It subscribes to ClubUpdated before calling Update, so the server's
    /// reply continues either into the logo and shirt constructors (USE_CONSTRUCTOR) or into random
    /// logo and kit generation.
    /// </summary>
    static void emulateReg()
    {
        clubEmu = new DataClub();

        if (FB.IsLoggedIn)
        {
            clubEmu.Name = AccessToken.CurrentAccessToken.UserId + " FC";
            clubEmu.ManagerNameLast = AccessToken.CurrentAccessToken.UserId;
            clubEmu.ManagerNameFirst = "FB";
        }
        else if (VkApi.VkApiInstance.isUserLoggedIn)
        {
            clubEmu.Name = VkApi.currentToken.user_id + " FC";
            clubEmu.ManagerNameLast = VkApi.currentToken.user_id;
            clubEmu.ManagerNameFirst = "VK";
        }
        else
        {
            clubEmu.Name = "Guest";
            clubEmu.ManagerNameLast = "Name";
            clubEmu.ManagerNameFirst = "Guest";
        }
        clubEmu.City = "Nevercity";
        clubEmu.Country = Countries.Russia;

        if (UILogin.USE_CONSTRUCTOR)
            DataClub.ClubUpdated += ClubUpdatedEmu2Constructor;
        else
            DataClub.ClubUpdated += ClubUpdatedEmu;
        clubEmu.Update();

    }
    static void logoConstructorDone()    // shows if you are done editing logo
    {
        // Each step of the constructor chain unsubscribes itself first, so a later ClubUpdated or
        // save event cannot run it a second time. The club-update handler is attached before
        // LogoUpdate so the reply is not missed.
        Instance.WndConstructor.onLogoSave -= logoConstructorDone;
        DataClub.ClubUpdated += logoUpdatedByConstructor;
        Instance.WndConstructor.logo.lastLogo.LogoUpdate(Instance.WndConstructor.logo.lastLogo, ClubCurrent.Id);
        ClubCurrent.logo = Instance.WndConstructor.logo.lastLogo;
    }

    static void logoUpdatedByConstructor(int id, int idOld, bool isOk)        // this function is bound to logoConstructorDone       
    {
        // Runs after the logo update reply. It refreshes ClubCurrent when the update succeeded,
        // then opens the shirt constructor for the home kit with a random starting design.
        DataClub.ClubUpdated -= logoUpdatedByConstructor;
        DataClub newData = new DataClub();
        // The new DataClub is only a default for the out parameter; when the update failed or the
        // id is unknown, ClubCurrent keeps its previous value.
        if (isOk && DataClub.All.TryGetValue(id, out newData))
        {
            ClubCurrent = newData;
        }
        Shirt shirtHome = new Shirt();
        // Random.Range with integer bounds excludes the upper bound, so patterns are 1 to 16;
        // float colour channels fall between 0 and 1, with alpha fixed at 1.
        shirtHome.pattern = (byte)UnityEngine.Random.Range(1, 17);
        shirtHome.color1 = new Color(UnityEngine.Random.Range(0f, 1f), UnityEngine.Random.Range(0f, 1f), UnityEngine.Random.Range(0f, 1f), 1f);
        shirtHome.color2 = new Color(UnityEngine.Random.Range(0f, 1f), UnityEngine.Random.Range(0f, 1f), UnityEngine.Random.Range(0f, 1f), 1f);
        Instance.WndConstructor.shirt.SetShirt(shirtHome);
        Instance.WndConstructor.onShirtSave += homeShirtConstructorDone;
        Instance.WndConstructor.openShirtConstructor("Shirt constructor title");
    }

    static void homeShirtConstructorDone()        // this function is bound to logoUpdatedByConstructor         
    {
        // Stores the saved home kit on the club, then reopens the constructor with a random
        // away-kit design.
        Instance.WndConstructor.onShirtSave -= homeShirtConstructorDone;
        ClubCurrent.shirtHome = Instance.WndConstructor.shirt.Data;
        Shirt shirtAway = new Shirt();
        shirtAway.pattern = (byte)UnityEngine.Random.Range(1, 17);
        shirtAway.color1 = new Color(UnityEngine.Random.Range(0f, 1f), UnityEngine.Random.Range(0f, 1f), UnityEngine.Random.Range(0f, 1f), 1f);
        shirtAway.color2 = new Color(UnityEngine.Random.Range(0f, 1f), UnityEngine.Random.Range(0f, 1f), UnityEngine.Random.Range(0f, 1f), 1f);
        Instance.WndConstructor.shirt.SetShirt(shirtAway);
        Instance.WndConstructor.onShirtSave += awayShirtConstructorDone;
        Instance.WndConstructor.openShirtConstructor("Away shirt constructor title");
    }

    static void awayShirtConstructorDone()   // this function is bound to homeShirtConstructorDone
    {
        Instance.WndConstructor.onShirtSave -= awayShirtConstructorDone;
        // The club-update handler is attached before the send, so the server's reply to
        // shirts.update completes the chain.
        DataClub.ClubUpdated += shirtsUpdatedByConstructor;
        Shirt home = ClubCurrent.shirtHome;
        Shirt away = ClubCurrent.shirtAway = Instance.WndConstructor.shirt.Data;
        // Each kit is sent as a pattern byte, two hex colour strings and a non-premium flag,
        // wrapped under the "home" and "away" keys.
        var homeMsg = new SFSObject();
        homeMsg.PutByte("pattern", home.pattern);
        homeMsg.PutUtfString("color1", ColorToHexConverter.ColorToHex(home.color1));
        homeMsg.PutUtfString("color2", ColorToHexConverter.ColorToHex(home.color2));
        homeMsg.PutBool("isPremium", false);
        var awayMsg = new SFSObject();
        awayMsg.PutByte("pattern", away.pattern);
        awayMsg.PutUtfString("color1", ColorToHexConverter.ColorToHex(away.color1));
        awayMsg.PutUtfString("color2", ColorToHexConverter.ColorToHex(away.color2));
        awayMsg.PutBool("isPremium", false);
        var msgobj = new SFSObject();

        msgobj.PutSFSObject("home", homeMsg);
        msgobj.PutSFSObject("away", awayMsg);

        Debug.Log("SFS Message dump: SEND shirts.update: " + msgobj.GetDump());
        SmartFoxConnector.Send("shirts.update", msgobj);
    }
    static void shirtsUpdatedByConstructor(int id, int idOld, bool isOk)         // this function is bound to awayShirtConstructorDone
    {
        // Last step of the constructor chain. It takes the updated club if the server confirmed
        // it, closes the constructor and login windows, and enters the game.
        DataClub.ClubUpdated -= shirtsUpdatedByConstructor;
        DataClub newData = new DataClub();
        if (isOk && DataClub.All.TryGetValue(id, out newData))
        {
            ClubCurrent = newData;
        }       
        Instance.WndConstructor.gameObject.SetActive(false);
        Instance.WndLogin.SetActive(false);
        Instance.WndIngame.SetActive(true);

        UpdateMailBadge();
    }
    /// <summary>
    /// First step of the constructor path. It takes the registered club from DataClub.All and opens
    /// the logo constructor with a random design (shapes 1 to 8, patterns 1 to 16, images 1 to 12)
    /// that is not marked as owned.
    /// </summary>
    static void ClubUpdatedEmu2Constructor(int id, int idOld, bool isOk)
    {
        DataClub.ClubUpdated -= ClubUpdatedEmu2Constructor;
        DataClub newData = new DataClub();
        if (isOk && DataClub.All.TryGetValue(id, out newData))
        {
            ClubCurrent = newData;
        }

        Logo logo = new Logo();
        logo.shape = (byte)UnityEngine.Random.Range(1, 9);
        logo.pattern = (byte)UnityEngine.Random.Range(1, 17);
        logo.image = (byte)UnityEngine.Random.Range(1, 13);
        logo.color1 = new Color(UnityEngine.Random.Range(0f, 1f), UnityEngine.Random.Range(0f, 1f), UnityEngine.Random.Range(0f, 1f), 1f);
        logo.color2 = new Color(UnityEngine.Random.Range(0f, 1f), UnityEngine.Random.Range(0f, 1f), UnityEngine.Random.Range(0f, 1f), 1f);
        logo.color3 = new Color(UnityEngine.Random.Range(0f, 1f), UnityEngine.Random.Range(0f, 1f), UnityEngine.Random.Range(0f, 1f), 1f);

        Instance.WndConstructor.logo.own = false;
        Instance.WndConstructor.logo.SetLogo(logo);
        Instance.WndConstructor.onLogoSave += logoConstructorDone;
        Instance.WndConstructor.gameObject.SetActive(true);
        Instance.WndConstructor.openLogoConstructor();
    }

    /// <summary>
    /// Non-constructor path. It generates a random logo and both kits, with shape, pattern and
    /// image each 1 to 9 and colours picked from DataShopItem.Colors, sends them to the server and
    /// enters the game without waiting for the shirt reply.
    /// </summary>
    static void ClubUpdatedEmu(int id, int idOld, bool isOk)
    {
        DataClub.ClubUpdated -= ClubUpdatedEmu;
        DataClub newData = new DataClub();
        if (isOk && DataClub.All.TryGetValue(id, out newData))
        {
            ClubCurrent = newData;
        }

        Logo newLogo = new Logo();
        newLogo.shape = (byte)UnityEngine.Random.Range(1, 10);
        newLogo.pattern = (byte)UnityEngine.Random.Range(1, 10);
        newLogo.image = (byte)UnityEngine.Random.Range(1, 10);
        newLogo.color1 = DataShopItem.Colors[UnityEngine.Random.Range(0, DataShopItem.Colors.Length)];
        newLogo.color2 = DataShopItem.Colors[UnityEngine.Random.Range(0, DataShopItem.Colors.Length)];
        newLogo.color3 = DataShopItem.Colors[UnityEngine.Random.Range(0, DataShopItem.Colors.Length)];


        // The logo is sent against the club id, so ClubCurrent must already be set; it is only
        // refreshed above when the registration update succeeded.
        newLogo.LogoUpdate(newLogo, ClubCurrent.Id);


        Shirt newShirtH = new Shirt();
        Shirt newShirtA = new Shirt();
        newShirtH.pattern = (byte)UnityEngine.Random.Range(1, 10);
        newShirtH.color1 = DataShopItem.Colors[UnityEngine.Random.Range(0, DataShopItem.Colors.Length)];
        newShirtH.color2 = DataShopItem.Colors[UnityEngine.Random.Range(0, DataShopItem.Colors.Length)];
        newShirtA.pattern = (byte)UnityEngine.Random.Range(1, 10);
        newShirtA.color1 = DataShopItem.Colors[UnityEngine.Random.Range(0, DataShopItem.Colors.Length)];
        newShirtA.color2 = DataShopItem.Colors[UnityEngine.Random.Range(0, DataShopItem.Colors.Length)];

        var homeMsg = new SFSObject();
        // Unlike the constructor path, these messages carry the club's existing kit ids.
        homeMsg.PutInt("id", ClubCurrent.ShirtHomeId);
        homeMsg.PutByte("pattern", newShirtH.pattern);
        homeMsg.PutUtfString("color1", ColorToHexConverter.ColorToHex(newShirtH.color1));
        homeMsg.PutUtfString("color2", ColorToHexConverter.ColorToHex(newShirtH.color2));
        homeMsg.PutBool("isPremium", false);
        var awayMsg = new SFSObject();
        awayMsg.PutInt("id", ClubCurrent.ShirtAwayId);
        awayMsg.PutByte("pattern", newShirtA.pattern);
        awayMsg.PutUtfString("color1", ColorToHexConverter.ColorToHex(newShirtA.color1));
        awayMsg.PutUtfString("color2", ColorToHexConverter.ColorToHex(newShirtA.color2));
        awayMsg.PutBool("isPremium", false);
        var msgobj = new SFSObject();
        msgobj.PutSFSObject("home", homeMsg);
        msgobj.PutSFSObject("away", awayMsg);
        SmartFoxConnector.Send("shirts.update", msgobj);
        // The kits are kept as the constructor path keeps them; their ids come with the reply.
        ClubCurrent.shirtHome = newShirtH;
        ClubCurrent.shirtAway = newShirtA;


        Instance.WndIngame.SetActive(true);
        Instance.WndLogin.SetActive(false);
        UpdateMailBadge();
    }

    /// <summary>
    /// The footballer is removed by the long id from the reply, and the team page returns to the
    /// line-up view.
    /// </summary>
    public void DeleteFootballer(ISFSObject data)
    {
        DataFootballer.All.Remove(data.GetLong("id"));
        UIPageTeam.instance.GoToLineUp();
    }

    /// <summary>
    /// Reads league standings only when the payload has a "league" object. Each row is stored under
    /// its club id, and rows not in the payload are kept, because the dictionary is never cleared
    /// here.
    /// </summary>
    public static void ReadLeaderboard( ISFSObject data)
    {
        if (data.ContainsKey("league"))
        {
            ISFSObject leagueObj = data.GetSFSObject("league");
            leagueLevel = leagueObj.GetInt("level");
            // A league level of 0 is shown as level 1.
            if (leagueLevel == 0)
            {
                leagueLevel = 1;
            }
            ISFSArray objLeaderboard = leagueObj.GetSFSArray("leaderboard");
            for (int i = 0; i < objLeaderboard.Count; i++)
            {
                ISFSObject row = objLeaderboard.GetSFSObject(i);
                LeaderboardClub lClub = new LeaderboardClub();
                lClub.clubId = row.GetInt("club_id");
                lClub.position = row.GetInt("position");
                lClub.mp = row.GetInt("played");
                lClub.w = row.GetInt("wins");
                lClub.d = row.GetInt("draws");
                lClub.l = row.GetInt("looses");
                lClub.gf = row.GetInt("goalsfor");
                lClub.ga = row.GetInt("goalsagainst");
                lClub.pt = row.GetInt("points");
                DataClub dataClub;
                if (DataClub.All.TryGetValue(lClub.clubId, out dataClub))
                {
                    DataClub.All.TryGetValue(lClub.clubId, out dataClub);
                }
                leaderboard.Update(lClub.clubId, lClub);
            }
            // The dictionary is replaced by the sorted result from Sorting.Sort instead of being
            // sorted in place.
            leaderboard = Sorting.Sort(leaderboard);
        }
    }
    /// <summary>
    /// Merges changed lots into the lot table without clearing it. If the lot open in the
    /// negotiation page is among them, that page is refreshed. The sorted list is then rebuilt and
    /// the transfer page repainted.
    /// </summary>
    public static void UpdateLot(ISFSObject data)
    {
        Debug.Log(String.Empty);
        if (data.ContainsKey("lots"))
        {
            ISFSArray lotsArray = data.GetSFSArray("lots");
            TransferLot[] lots = TransferLot.FromSFSArray(lotsArray);
            for (int i = 0; i < lots.Length; i++)
            {
                if (UIPageTransfers.instance.selectedFootballerLot != null && UIPageTransfers.instance.selectedFootballerLot.lotId == lots[i].lotId)
                {
                    UIPageTransfers.instance.selectedFootballerLot = lots[i];
                    UIPageTransfers.instance.RefreshNegotiationsPage();
                }
                transfer.TransferLots.Update((int)lots[i].lotId, lots[i]);
            }
            transfer.lTransferLots = transfer.TransferLots.Values.ToList();
            transfer.sortList();
            UIPageTransfers.instance.RepaintTransfers();
        }
    }
    public static void DeleteLot(ISFSObject data)
    {
        Debug.Log(String.Empty);
        if (data.ContainsKey("lotid"))
        {
            // The lot id arrives as a long and is cast to int to match the dictionary's keys; an
            // unknown id changes nothing.
            int idLot = (int)data.GetLong("lotid");
            if (transfer.TransferLots.ContainsKey(idLot))
            {
                transfer.TransferLots.Remove(idLot);
                transfer.lTransferLots = transfer.TransferLots.Values.ToList();
                transfer.sortList();
                // Only a repaint flag is set here, while UpdateLot repaints the transfer page
                // directly.
                UIPageTransfers.instance.forceRepaint = true;
            }
        }
    }

    /// <summary>
    /// Each section is handled only if its key is present. Page numbers are copied, negotiations
    /// are merged into the bid table, and favourites replace the whole list. StopWait and the load
    /// step run whatever the payload holds.
    /// </summary>
    public static void ReadAuction( ISFSObject data)
    {
        Debug.Log(String.Empty);
        if(data.ContainsKey("curpage"))
        {
            transfer.curPage = data.GetInt("curpage");
            transfer.allPages = data.GetInt("allpages");
        }
        if (data.ContainsKey("negotiations"))
        {
            ISFSArray objTransferlots = data.GetSFSArray("negotiations");
            objTransferlots.GetDump().ToFile("negotiations footballers lots");
            TransferLot[] transfers = TransferLot.FromSFSArray(objTransferlots);
            for (int i = 0; i < transfers.Length; i++)
            {
                transfer.TransferLotsBid.Update(transfers[i].lotId, transfers[i]);
            }
            UIPageTransfers.instance.RepaintNegotiations();
        }
        if (data.ContainsKey("favourites"))
        {
            ISFSArray objTransferlots = data.GetSFSArray("favourites");
            TransferLot[] transfers = TransferLot.FromSFSArray(objTransferlots);
            transfer.lFavourites.Clear();
            for (int i = 0; i < transfers.Length; i++)
                transfer.lFavourites.Add(transfers[i]);
            UIPageTransfers.instance.RepaintFavourites();
        }
        if (data.ContainsKey("lots"))
        {
            ISFSArray lotsArray = data.GetSFSArray("lots");
            lotsArray.GetDump().ToFile("all footballers lots");
            // The lot table is cleared only when more than one lot arrives; a payload with a
            // single lot is merged into the existing table like an update.
            if(lotsArray.Count > 1)
                transfer.TransferLots.Clear();

            TransferLot[] lots = TransferLot.FromSFSArray(lotsArray);
            for (int i = 0; i < lots.Length; i++)
            {
                if (UIPageTransfers.instance.selectedFootballerLot != null && UIPageTransfers.instance.selectedFootballerLot.lotId == lots[i].lotId)
                {
                    UIPageTransfers.instance.selectedFootballerLot = lots[i];
                    UIPageTransfers.instance.RefreshNegotiationsPage();
                }
                transfer.TransferLots.Update((int)lots[i].lotId, lots[i]);
            }
           // The list used for display is rebuilt from the dictionary after every merge, so the
           // two stay the same before sortList reorders the list.
           transfer.lTransferLots = transfer.TransferLots.Values.ToList();
            transfer.sortList();
            UIPageTransfers.instance.RepaintTransfers();

        }

        StopWait();

        LoadStep("read auction");
        LoadStep(0);
    }
    #endregion SMARTFOX CONNECTOR EVENTS

    #region PUBLIC INTERFACE
    /// <summary>
    /// Starts a connection and the 60-second watchdog. A counter that has already used up its tries
    /// is reset first, so an explicit Connect after a restart-worthy loss allows three fresh
    /// automatic reconnects.
    /// </summary>
    public static void Connect()
    {
        if(ReconnectTriesCount >= MaxReconnectTries)
        {
            ReconnectTriesCount = 0;
        }
        LoadStep("Connecting...");
        Debug.Log("===Connection: FootballManager Connect"); 
        Instance.connectionStartedTime = Time.time;
        SmartFoxConnector.Connect();
    }

    /// <summary>
    /// Logs in with device credentials kept in PlayerPrefs. A platform login (T2, then Facebook,
    /// then VK) is tried only when no platform user id has been stored yet; otherwise plain
    /// username/password login is used.
    /// </summary>
    public static void Login()
    {
        string username = string.Empty;
        string userpasw = string.Empty;

         // On first run the defaults generate a random 40-character username and 4-character
         // password, and the save below keeps them for later sessions.
         username = PlayerPrefs.GetString("user",Utils.GenerateRandomString(40));
         userpasw = PlayerPrefs.GetString("pasw",Utils.GenerateRandomString(4));

       
        PlayerPrefs.SetString("user", username);
        PlayerPrefs.SetString("pasw", userpasw);

        PlayerPrefs.Save();
        // "null" is the default text returned when a key is missing, so this test means none of
        // the three platform ids are stored.
        if(PlayerPrefs.GetString("fb_userid", "null") == "null" && PlayerPrefs.GetString("vk_userid", "null") == "null" &&  PlayerPrefs.GetString("t2_userid", "null") == "null")
        {
            if (t2LoggedIn)
            {
                SmartFoxConnector.LoginT2(FootballManager.t2SignInCode, FootballManager.t2Signature, username, userpasw);
                return;
            }
                else if(FB.IsLoggedIn)
            {
                SmartFoxConnector.LoginFB(username, userpasw);
                return;
            }
            else if(VkApi.VkApiInstance.isUserLoggedIn)
            {
                SmartFoxConnector.LoginVK(username, userpasw);
                return;
            }
        }
        Debug.Log("userpass: " + username);
        SmartFoxConnector.Login(username, userpasw);
    }

    public void LogoutBtnClick()
    {
        Logout(true);
    }

    /// <summary>
    /// Both paths clear ClubCurrent, which stops the idle timer. Only an explicit logout (sdkLogout
    /// true) signs out of the native SDK and clears t2LoggedIn, so the idle timeout keeps the
    /// native sign-in for the next login.
    /// </summary>
    public static void Logout(bool sdkLogout)
    {
        ClubCurrent = null;
        if(sdkLogout && Instance != null && Instance.jalraRia != null)
        {
            UILogin.skippedLoginScreen = false;
            t2LoggedIn = false;
            Instance.jalraRia.SignOut("", "");
        }
        SmartFoxConnector.Logout();
    }

    /// <summary>
    /// Hard reset. It disconnects, stops the watchdog, destroys every GameObject found, drops the
    /// connector singleton and reloads scene 0, where Awake starts the whole flow again.
    /// </summary>
    public void restartGame()
    {
        SmartFoxConnector.Disconnect();
        // Resetting the start time keeps Update from calling restartGame again on the frames
        // before the scene reload finishes.
        connectionStartedTime = 0f;
        var objs = GameObject.FindObjectsOfType<GameObject>();
        for (int i = 0; i < objs.Length; i++)
        {
            Destroy(objs[i]);
        }
        SmartFoxConnector.Instance = null;
        SceneManager.LoadScene(0);
    }
    /// <summary>
    /// The reply is routed as "game.init" through the extension handler to OnResponceInit.
    /// </summary>
    public static void RequestInitialData()
    {
        Debug.LogWarning("game.init");
        SmartFoxConnector.Send("game.init", new SFSObject());
    }

    //show pending mails
    public static void UpdateMailBadge()
    {
        // Counts mail ids on the club that exist in DataMail.All and are unread; ids missing from
        // DataMail.All are skipped. Without a club or mail list, the badge is left as it is.
        int unreadMesagesCount = 0;
        if (DataClub.instance == null || DataClub.instance.Mail == null)
            return;

        foreach (long mail in DataClub.instance.Mail)
        {
            if (DataMail.All.ContainsKey(mail) && !DataMail.All[mail].IsRead)
            {
                unreadMesagesCount += 1;
            }
        }

        Instance.LabelMailBadge.gameObject.SetActive(unreadMesagesCount > 0);


        // The label's current text holds the previous count. For example, text "2" with 3 unread
        // plays the mail sound once and then shows "3"; a count that stays the same or drops plays
        // nothing.
        if(Convert.ToInt32(Instance.LabelMailBadge.text) < unreadMesagesCount)
        {
            if(MusicController.instance != null)
                MusicController.instance.Play("Mail");
        }


        Instance.LabelMailBadge.text = unreadMesagesCount.ToString(Utils.CultureInvariant);
    }

    /// <summary>
    /// Returns the alert component so the caller can fill it, as CheckShowMatchStartAlert does with
    /// the next match.
    /// </summary>
    public static UIAlert ShowAlert()
    {
        Instance.WndAlert.SetActive(true);
        return Instance.WndAlert.GetComponent<UIAlert>();
    }

    public void ShowMatch()
    {
        UIGame.instance.GotoTournament();
        // The tournament page may not have set its static instance yet right after navigation, so
        // the scene is searched for it instead.
        if (UIPageTournament.instance == null )
        {
            UIPageTournament page = FindObjectOfType<UIPageTournament>();
            if(page != null)
                page.GoToCup();
        }
        else
            UIPageTournament.instance.GoToCup();
    }

    /// <summary>
    /// False when there is no current match; otherwise the match itself decides whether it is
    /// running.
    /// </summary>
    public static bool MatchIsGoingNow
    {
        get
        {
            DataMatch match = DataMatch.GetCurrentMatch();
            return match == null ? false : match.IsMatchCurrent();
        }
    }

    public void MatchStart(int matchId)
    {
        Debug.Log("match start " + matchId);
        MusicController.instance.Play("MatchStart");
        MusicController.instance.FadeLoop("MatchLoop");
        // matchId must exist in DataMatch.All, because the dictionary indexer throws for a missing
        // key.
        curMatch = DataMatch.All[matchId];
        CallEventForCurrentMatch(OnMatchStart);
    }

    /// <summary>
    /// Stops the match music, then notifies finish listeners whether or not a match is still
    /// reported as running.
    /// </summary>
    public void MatchFinish()
    {
        MusicController.instance.Play("MatchEnd");
        MusicController.instance.FadeStop();
        CallEvent(OnMatchFinish);
    }

    /// <summary>
    /// Applies the swap to the last match's tactics; listeners are told only while the match is
    /// running.
    /// </summary>
    public void ApplySingleSubstitution(Int64 NewFId, Int64 OldFId)
    {
        DataClub.instance.lastMatch.CurrentTactics.ApplySingleSubstitution(NewFId, OldFId);
        CallEventForCurrentMatch(OnSingleSubstitution);
    }

    /// <summary>
    /// Ignored when there is no last match or no match is running; otherwise the footballer is sent
    /// off immediately.
    /// </summary>
    internal void ApplyRedCard(long footballerId)
    {
        if (DataClub.instance.lastMatch == null || !MatchIsGoingNow)
            return;
        DataFootballer.All[footballerId].Card = CardState.Red;
        CallEventForCurrentMatch(OnRedCard);
    }
    internal void ApplyYellowCard(long footballerId)
    {
        if (DataClub.instance.lastMatch != null && MatchIsGoingNow)
        {
            // A footballer with no card gets a yellow, and any other card state becomes red. For
            // example, a second yellow turns Yellow into Red; the yellow-card event fires in both
            // cases.
            if (DataFootballer.All[footballerId].Card == CardState.None)
            {
                DataFootballer.All[footballerId].Card = CardState.Yellow;
            }
            else
            {
                DataFootballer.All[footballerId].Card = CardState.Red;
            }
            Debug.Log("Yellow card: call event In FootballManager");
            CallEventForCurrentMatch(OnYellowCard);
        }

        else
            return;
    }

    /// <summary>
    /// Every injury reported here is stored as BrokenLeg, and it is only applied during a running
    /// match.
    /// </summary>
    internal void ApplyInjure(long footballerId)
    {
        if (DataClub.instance.lastMatch == null || !MatchIsGoingNow)
            return;
        DataFootballer.All[footballerId].Injure = InjureTypes.BrokenLeg;
        CallEventForCurrentMatch(OnInjure);
    }



    /// <summary>
    /// Match events are dropped when no match is running, even if listeners are attached.
    /// </summary>
    private void CallEventForCurrentMatch(Action evt)
    {
        Debug.Log("Event is null??? :" + (evt == null).ToString());
        if (MatchIsGoingNow && evt != null)
            evt();
    }

    /// <summary>
    /// Null-safe invoke for actions without listeners, used regardless of match state.
    /// </summary>
    public static void CallEvent(Action evt)
    {
        if (evt != null)
            evt();
    }

    #endregion

    #region PRIVATE FUNCTIONS

    internal void ChangeFootballerPosition(bool isRedCard)
    {
        if(isRedCard)
            CallEvent(OnFootballerPositionChangedAfterRedCard);
        else
            CallEvent(OnFootballerPositionChanged);
    }

    /// <summary>
    /// Routes the server's answers to substitution requests to MatchEventController.
    /// </summary>
    void SubscribeEventControllersToEvents()
    {
        DataMatch.AnswerOnSubstitutionRequest += MatchEventController.SubsConfirmationFromServer;
    }
    

    /// <summary>
    /// Id of the match already announced; -1 means no alert has been shown yet.
    /// </summary>
    private long lastAlertMatchId = -1;
    #region CHECK EVENTS (Multiple call)
    private void CheckShowMatchStartAlert()
    {
        // Nothing is shown when there is no next match, or when the next match is the one already
        // started through MatchStart.
        if(DataMatch.NextMatch == null || (Instance.curMatch != null && DataMatch.NextMatch != null && Instance.curMatch.Id == DataMatch.NextMatch.Id))
            return;

        // Each next match is announced once, and only after DataMatch reports it will start soon.
        if(lastAlertMatchId != DataMatch.NextMatch.Id && DataMatch.MatchWillStartSoon)
        {
            ShowAlert().AlertNextMatch(DataMatch.NextMatch);
            lastAlertMatchId = DataMatch.NextMatch.Id;
        }
    }

    void CheckCurrentMatchFinish()
    {
        if (MatchIsGoingNow && DataClub.instance.lastMatch != null && !DataClub.instance.lastMatch.IsOld())
        {
            if ((SmartFoxConnector.ServerTime - DataClub.instance.lastMatch.DateTimeStart).TotalSeconds > 120)
            {
                SFSObject matchInfo = new SFSObject();
                matchInfo.PutDateTime("datetimeend", DateTime.Now);
                DataMatch.HandleMatchFinish(matchInfo, 0);

                matchInfo = new SFSObject();

                SFSObject msg = new SFSObject();
                ISFSArray events = new SFSArray();

                msg.PutEnum("type", MatchEventTypes.Match_End);
                msg.PutInt("minute", 90);
                msg.PutInt("club", ClubCurrent.Id);
                msg.PutInt("commentVariationId", UnityEngine.Random.Range(1, 4));
                events.AddSFSObject(msg);

                matchInfo.PutSFSArray("events", events);

                DataClub.instance.lastMatch.ReadData(matchInfo);
            }
        }
    }
    #endregion CHECK EVENTS
    #endregion PRIVATE FUNCTIONS

    #region STATIC UTILS
    /// <summary>
    /// Text steps are only logged; numbered steps move the login screen's progress display.
    /// </summary>
    public static void LoadStep(string msg)
    {
        Debug.Log(msg);
    }
    /// <summary>
    /// Numbered steps update the login screen only while it is active, so late replies after
    /// entering the game are just logged.
    /// </summary>
    public static void LoadStep(int step)
    {
        if(Instance.WndLogin.activeSelf)
            Instance.WndLogin.GetComponent<UILogin>().SetLoadStep(step);
        else
            Debug.Log("We are already in the game");
    }
    /// <summary>
    /// Besides hiding the wait dialog, this always triggers the login screen's skip button handler.
    /// </summary>
    public static void StopWait()
    {
        if(Instance.WndDlgWait.gameObject.activeSelf)
            Instance.WndDlgWait.gameObject.SetActive(false);
        Instance.WndLogin.GetComponent<UILogin>().BtnSkipOnClick();
    }


    /// <summary>
    /// Only direct children of the root are deactivated; deeper objects keep their own active
    /// state.
    /// </summary>
    public static void CloseAllCommonWindows()
    {
		if(Instance.CommonWindowsRoot != null)
		{
			for(int i = 0; i < Instance.CommonWindowsRoot.transform.childCount; i++)
				Instance.CommonWindowsRoot.transform.GetChild(i).gameObject.SetActive(false);
		}
    }
    #endregion STATIC UTILS

    /// <summary>
    /// Native sign-in SDK; when null, signInTele2IfNeeded does nothing and Logout skips the SDK
    /// sign-out.
    /// </summary>
    public JalraRia.INativeSDK jalraRia;

    /// <summary>
    /// Time.time of the last Connect call, or 0 when no connection attempt is being watched by
    /// Update.
    /// </summary>
    public float connectionStartedTime = 0f;
    static Dictionary<string, int> el;
    static Dictionary<string, int> em;

}

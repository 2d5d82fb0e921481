using System;
using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Requests;
using UnityEngine;

/// <summary>
/// Static front of the SmartFox client: connect, log in, send extension commands and raise the
/// events the game listens to. The first Connect creates the "SmartFoxConnector" object, whose
/// Update pumps the client's event queue every frame and raises ServerTickEvent once a second.
/// </summary>
public class SmartFoxConnector : MonoBehaviour
{
	#region FIELDS
	public static SmartFoxConnector Instance;
	public static SmartFox smartFox;

	/// <summary>
	/// Game server host; the GAME_SERVER setting names it, otherwise this machine.
	/// </summary>
	public static string ServerName = Environment.GetEnvironmentVariable("GAME_SERVER") ?? "127.0.0.1";

	private const int ServerPort = 9933;
	private const string Zone = "Game";

	// Set when this client asks to leave (Disconnect or Logout), so the next lost connection is
	// reported as manual and not retried.
	private static bool manualDisconnect;
	// Server clock minus local clock, learned from "servertime" (unix ms) in login and replies.
	private static TimeSpan serverTimeOffset;
	private float tickTime;
	#endregion

	#region EVENTS
	public static event Action<bool> ConnectionEvent;
	public static event Action<string, bool> ConnectionLostEvent;
	public static event Action ConnectionRetryEvent;
	public static event Action ConnectionResumeEvent;
	public static event Action<string, int, ISFSObject> ExtensionResponceEvent;
	public static event Action<Room> JoinEvent;
	public static event Action<User, string> LoginEvent;
	public static event Action LogoutEvent;
	public static event Action<string, string, bool> MessageEvent;
	public static event Action<string> VersionCheckFailedEvent;
	public static event Action ServerTickEvent;
	#endregion

	/// <summary>
	/// UTC now as the server counts it.
	/// </summary>
	public static DateTime ServerTime
	{
		get { return DateTime.UtcNow + serverTimeOffset; }
	}

	#region UNITY EVENTS
	void Awake()
	{
		Instance = this;
	}

	void Update()
	{
		if (smartFox != null)
			smartFox.ProcessEvents();

		tickTime += Time.deltaTime;
		if (tickTime >= 1f)
		{
			tickTime -= 1f;
			if (ServerTickEvent != null)
				ServerTickEvent();
		}
	}

	void OnDestroy()
	{
		if (Instance == this)
			Instance = null;
	}
	#endregion

	#region PUBLIC INTERFACE
	/// <summary>
	/// Does nothing while connected. Otherwise a fresh client is made, so events still queued on
	/// an old one are dropped, and the answer comes as ConnectionEvent.
	/// </summary>
	public static void Connect()
	{
		if (!Instance)
			new GameObject("SmartFoxConnector").AddComponent<SmartFoxConnector>();
		if (smartFox != null && smartFox.IsConnected)
			return;
		if (smartFox != null)
			smartFox.RemoveAllEventListeners();

		smartFox = new SmartFox();
		smartFox.ThreadSafeMode = true;
		smartFox.AddEventListener(SFSEvent.CONNECTION, OnConnection);
		smartFox.AddEventListener(SFSEvent.CONNECTION_LOST, OnConnectionLost);
		smartFox.AddEventListener(SFSEvent.LOGIN, OnLogin);
		smartFox.AddEventListener(SFSEvent.LOGIN_ERROR, OnLoginError);
		smartFox.AddEventListener(SFSEvent.LOGOUT, OnLogout);
		smartFox.AddEventListener(SFSEvent.EXTENSION_RESPONSE, OnExtensionResponse);
		smartFox.AddEventListener(SFSEvent.ROOM_JOIN, OnRoomJoin);

		manualDisconnect = false;
		Debug.Log("Connecting to " + ServerName + ":" + ServerPort);
		smartFox.Connect(ServerName, ServerPort);
	}

	public static void Disconnect()
	{
		if (smartFox == null || !smartFox.IsConnected)
			return;
		manualDisconnect = true;
		smartFox.Disconnect();
	}

	public static void Login(string userName, string password)
	{
		SendLogin(userName, password, null);
	}

	public static void LoginFB(string userName, string password)
	{
		SendLogin(userName, password, LoginParams("fb"));
	}

	public static void LoginVK(string userName, string password)
	{
		SendLogin(userName, password, LoginParams("vk"));
	}

	/// <summary>
	/// Partner sign-in: the code and signature from the partner SDK go along for the server to check.
	/// </summary>
	public static void LoginT2(string signInCode, string signature, string userName, string password)
	{
		ISFSObject data = LoginParams("t2");
		data.PutUtfString("signInCode", signInCode);
		data.PutUtfString("signature", signature);
		SendLogin(userName, password, data);
	}

	public static void Logout()
	{
		if (smartFox == null || !smartFox.IsConnected)
			return;
		manualDisconnect = true;
		smartFox.Send(new LogoutRequest());
	}

	/// <summary>
	/// Sends an extension command; the reply comes back as ExtensionResponceEvent.
	/// </summary>
	public static void Send(string cmd, ISFSObject data)
	{
		if (smartFox == null)
		{
			Debug.LogWarning("Not connected, dropped " + cmd);
			return;
		}
		smartFox.Send(new ExtensionRequest(cmd, data ?? new SFSObject()));
	}
	#endregion

	#region PRIVATE FUNCTIONS
	private static ISFSObject LoginParams(string loginType)
	{
		ISFSObject data = new SFSObject();
		data.PutUtfString("logintype", loginType);
		return data;
	}

	private static void SendLogin(string userName, string password, ISFSObject data)
	{
		if (smartFox == null)
		{
			Debug.LogWarning("Not connected, login dropped");
			return;
		}
		smartFox.Send(data == null ? new LoginRequest(userName, password, Zone) : new LoginRequest(userName, password, Zone, data));
	}

	private static void ReadServerTime(ISFSObject data)
	{
		if (data != null && data.ContainsKey("servertime"))
			serverTimeOffset = data.GetDateTime("servertime") - DateTime.UtcNow;
	}

	private static void OnConnection(BaseEvent evt)
	{
		bool success = (bool)evt.Params["success"];
		if (ConnectionEvent != null)
			ConnectionEvent(success);
	}

	private static void OnConnectionLost(BaseEvent evt)
	{
		string reason = evt.Params["reason"] as string;
		bool manual = manualDisconnect || reason == "manual";
		manualDisconnect = false;
		if (ConnectionLostEvent != null)
			ConnectionLostEvent(reason, manual);
	}

	/// <summary>
	/// Success is told apart by a user and no error text; a failure has no user.
	/// </summary>
	private static void OnLogin(BaseEvent evt)
	{
		ReadServerTime(evt.Params["data"] as ISFSObject);
		if (LoginEvent != null)
			LoginEvent(evt.Params["user"] as User, null);
	}

	private static void OnLoginError(BaseEvent evt)
	{
		string message = evt.Params["errorMessage"] as string;
		if (LoginEvent != null)
			LoginEvent(null, string.IsNullOrEmpty(message) ? "Login error" : message);
	}

	private static void OnLogout(BaseEvent evt)
	{
		if (LogoutEvent != null)
			LogoutEvent();
	}

	/// <summary>
	/// The error code is the reply's "error" int when present, else 0; 0 or more means success.
	/// </summary>
	private static void OnExtensionResponse(BaseEvent evt)
	{
		string cmd = evt.Params["cmd"] as string;
		ISFSObject data = evt.Params["params"] as ISFSObject ?? new SFSObject();
		int err = data.ContainsKey("error") ? data.GetInt("error") : 0;
		ReadServerTime(data);
		if (ExtensionResponceEvent != null)
			ExtensionResponceEvent(cmd, err, data);
	}

	private static void OnRoomJoin(BaseEvent evt)
	{
		if (JoinEvent != null)
			JoinEvent(evt.Params["room"] as Room);
	}
	#endregion
}

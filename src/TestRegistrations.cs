/*
 * Registers throwaway accounts on the game server. Start runs registrationsNumber rounds, and each
 * round logs in with fresh random credentials and sends a club update with random text fields.
 * Awake subscribes handlers to the connector's static events. The login handler raises this
 * class's own LoginEvent or LoginFailEvent, and the extension handler answers club commands with
 * another random club update.
 */
using Sfs2X.Entities.Data;
using UnityEngine;
using Sfs2X.Entities;
using System;
using System.Collections;
using Random = System.Random;

public class TestRegistrations : MonoBehaviour
{
    public static event Action<User> LoginEvent;
    public static event Action<string> LoginFailEvent;

    public static User UserServerCurrent;
    /// <summary>
    /// The number of rounds Start runs; zero or less runs none.
    /// </summary>
    public int registrationsNumber = 1;

    private void Awake()
    {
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

    }

    /// <summary>
    /// Each round connects, logs in with new random credentials, sends a club update and then logs
    /// out. The login waits for the connection, and the club update for the login.
    /// </summary>
    IEnumerator Start()
    {
		for(int i = 0; i<registrationsNumber; ++i)
		{
			Debug.Log("===Connection: TestRegistration Start");

			SmartFoxConnector.Connect();
			// Polls once per frame. A failed connect is retried by the connection handler, not
			// here.
			while (!SmartFoxConnector.smartFox.IsConnected)
				yield return null;

			Login();
			while (SmartFoxConnector.smartFox.MySelf == null)
				yield return null;


			ISFSObject data = new SFSObject();
			data.PutInt("id", -10);
			data.PutUtfString("name",Utils.GenerateRandomString(10));
			data.PutUtfString("city", Utils.GenerateRandomString(10));
			// Random.Range with int bounds excludes the maximum, so the country is 0 to 14.
			data.PutByte("country", (byte)UnityEngine.Random.Range(0, 15));
			data.PutUtfString("managernamefirst", Utils.GenerateRandomString(10));
			data.PutUtfString("managernamelast", Utils.GenerateRandomString(10));
			SmartFoxConnector.Send("club.update", data);

			// Logout and disconnect follow the send in the same frame, with no wait for a reply.
			Logout();
			SmartFoxConnector.Disconnect();
		}

    }

    void Update()
    {
        
    }

    private void SmartFoxConnectorOnConnectionEvent(bool success)
    {
        // Only a failure acts, by connecting again at once.
        if (success)
        {
        }
        else
        {
			Debug.Log("===Connection: TestRegistration SmartFoxConnectorOnConnectionEvent");
            SmartFoxConnector.Connect();
        }
    }

	private void SmartFoxConnectorOnConnectionLostEvent(string s, bool b)
	{
		if (b)
		{
			// Забанили, выходим
			Application.Quit();
		}
	}

	private void SmartFoxConnectorOnConnectionRetryEvent()
	{
    }

    private void SmartFoxConnectorOnConnectionResumeEvent()
    {
    }

	private void SmartFoxConnectorOnVersionCheckFailedEvent(string s)
	{
	}

	private void SmartFoxConnectorOnMessageEvent(string s, string s1, bool arg3)
	{
	}

	private void SmartFoxConnectorOnLogoutEvent()
	{
	}




	private static void SmartFoxConnectorOnLoginEvent(User user, string errMsg)
	{
		if (string.IsNullOrEmpty(errMsg) && user != null)
		{
			// Success needs both an empty error and a user, and UDP then starts on the server name
			// at port 3724. A null user with an empty message still reaches LoginFailEvent, which
			// then gets that empty message.
			SmartFoxConnector.smartFox.InitUDP(SmartFoxConnector.ServerName, 3724);
			UnityEngine.Debug.LogWarning("on login ok");
			if (LoginEvent != null)
			{
				LoginEvent(user);
			}
		}
		else
		{
			UnityEngine.Debug.LogWarning("on login bad");
			if (LoginFailEvent != null)
			{
				LoginFailEvent(errMsg);
			}
		}
	}

	private void SmartFoxConnectorOnJoinEvent(Room room)
	{
	}


	private void SmartFoxConnectorOnExtensionResponceEvent(string cmd, int err, ISFSObject data)
	{
		// A command such as club.update splits into club and update. One with fewer than two
		// segments, such as init, is ignored.
		string[] cmds = cmd.Split(new[] { '.' }, StringSplitOptions.RemoveEmptyEntries);

		if (cmds.Length < 2)
			return;

		Debug.LogWarning("extension comand " + cmd);

		switch (cmds[0])
		{
			case "club":
					GenerateRandomClub(data);
				break;
		}
	}


	private void GenerateRandomClub(ISFSObject reply)
	{
		ISFSObject data = new SFSObject();
        // The new update carries the clubid from the server reply, with freshly generated text
        // fields.
        data.PutInt("clubid", reply.GetInt("clubid"));
        data.PutUtfString("name", Utils.GenerateRandomString(10));
        data.PutUtfString("city", Utils.GenerateRandomString(10));
        data.PutUtfString("managernamefirst", Utils.GenerateRandomString(10));
        data.PutUtfString("managernamelast", Utils.GenerateRandomString(10));
        SmartFoxConnector.Send("club.update", data);
    }



    /// <summary>
    /// Routes only the init command to OnResponceInit; any other command is ignored.
    /// </summary>
    private static void OnExtenstionResponceParseCommon(string cmd, int err, ISFSObject data)
	{
		switch (cmd)
		{

			case "init":
				OnResponceInit(data, err);
				break;
		}
	}

	/// <summary>
	/// Open up to game server
	/// </summary>
	public static void Connect()
	{
		Debug.Log("===Connection: TestRegistration Connect");

		SmartFoxConnector.Connect();
	}



	private static void OnResponceInit(ISFSObject data, int err)
	{
		Debug.LogWarning("OnResponceInit");
		ISFSObject dataClub = data.GetSFSObject("club");
		Debug.LogWarning("club key " + data.ContainsKey("club"));
	}

	/// <summary>
	/// We are logining
	/// </summary>
	public static void Login()
	{
		// Makes a 40-character login and a 4-character password. Both are saved to PlayerPrefs
		// before login, so only the last round's pair stays stored.
		string login = Utils.GenerateRandomString(40);
		string password = Utils.GenerateRandomString(4);

		PlayerPrefs.SetString("user", login);
		PlayerPrefs.SetString("pasw", password);
		PlayerPrefs.Save();

		SmartFoxConnector.Login(login, password);
	}

	/// <summary>
	/// We are logining out
	/// </summary>
	public static void Logout()
	{
		SmartFoxConnector.Logout();
	}

	public static void RequestInitialData()
	{

	}



}

using UnityEngine;
using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Logging;
using Sfs2X.Requests;
using Sfs2X.Entities.Data;

public class Login : MonoBehaviour
{
    SmartFox sfs;
	public string ServerIP = "203.0.113.10";
	public int ServerPort = 9933;
	public string ZoneName = "BasicExamples";

	public string UserName = "kermit";
    public string Password = "thefrog";
    public string fbId = "eopjhejhe";
	public string ClubName = "test1";
	public string FirstName = "John";
	public string LastName = "Sample";
	public string FanClub = "medvedi";
	public string City = "Moscow";

    // Use this for initialization
    void Start ()
	{
		GenerateRandomClub();

		// Initialize SmartFox client
		sfs = new SmartFox();

		// Use thread safe mode since the libray is used in the Unity main thread
		// event listeners will be automatically dispatched in the Update loop
		// and will be executed in the main thread
		sfs.ThreadSafeMode = true;

		// Register listeners
		sfs.AddEventListener(SFSEvent.CONNECTION, OnConnection);
		sfs.AddEventListener(SFSEvent.LOGIN, OnLogin);
		sfs.AddEventListener(SFSEvent.LOGIN_ERROR, OnLoginError);

		// Connect to SFS2X
		Debug.Log("===Connection: Login");
		sfs.Connect(ServerIP, ServerPort);
	}

	// Connection listener
	private void OnConnection(BaseEvent e)
	{
		if ((bool)e.Params["success"])
		{
			Debug.Log("Successfully Connected!");
			SFSObject loginParams = new SFSObject ();

			// Fresh random data before each of the ten requests, so every login uses a new user
			// name and password; the same empty SFSObject goes with each.
			for (int i=0;i<10;i++){
				GenerateRandomClub();
				// Send login request
				sfs.Send(new LoginRequest(UserName, Password, ZoneName, loginParams));
			}

		}
		else
		{
			Debug.Log("Connection Failed!");
		}
	}

	private void OnLogin(BaseEvent e)
    {
		Debug.Log("Logged In: " + e.Params["user"]);

		// The payload takes the fields as last set by GenerateRandomClub, not necessarily those of
		// the login that raised this event.
		ISFSObject obj = new SFSObject();
		obj.PutInt("id", -10);
		obj.PutUtfString("name", ClubName);
		obj.PutUtfString("city", City);
		obj.PutByte("country", 20);

		obj.PutUtfString("managernamefirst", FirstName);
		obj.PutUtfString("managernamelast", LastName);

		sfs.Send(new ExtensionRequest("club.update", obj));
	}

	// Login error listener
	private void OnLoginError(BaseEvent e)
	{
		Debug.Log("Login error: (" + e.Params["errorCode"] + "): " + e.Params["errorMessage"]);
	}

	private void Update ()
	{
		// With ThreadSafeMode on, events wait in a queue until this call; without it no listener
		// runs.
		sfs.ProcessEvents();
	}

	private void OnApplicationQuit()
	{
		if (sfs.IsConnected)
		{
			sfs.Disconnect();
		}
	}

	void GenerateRandomClub()
	{
		// This overwrites the inspector values: a 40-character user name, a 4-character password
		// and 10 characters for most text fields.
		UserName = Utils.GenerateRandomString (40);
		Password = Utils.GenerateRandomString (4);
		fbId = Utils.GenerateRandomString (9);
		ClubName = Utils.GenerateRandomString (10);
		FirstName = Utils.GenerateRandomString (10);
		LastName = Utils.GenerateRandomString (10);
		FanClub = Utils.GenerateRandomString (10);
		City = Utils.GenerateRandomString (10);
	}
}

// Stand-in for the VK sign-in plug-in: VkApi signs in as the user the VK_USER_ID setting names, or reports
// access denied when VK_CANCEL=1.
using System;
using UnityEngine;

namespace com.playGenesis.VkUnityPlugin
{
	public class ErrorInfo : EventArgs { }

	public class TokenInfo
	{
		public string user_id;
	}

	public class VkSettings : MonoBehaviour
	{
		public bool forceOAtuh;
		public bool revoke;
	}

	public class VkApi : MonoBehaviour
	{
		static VkApi _instance;
		public static TokenInfo currentToken;
		public bool isUserLoggedIn;
		public VkSettings vsetts;
		public event Action LoggedIn;
		public event EventHandler<ErrorInfo> AccessDenied;

		// In a scene the plug-in's object sets this; here it is made on first use.
		public static VkApi VkApiInstance
		{
			get
			{
				if (!_instance)
				{
					_instance = new GameObject("VkApi").AddComponent<VkApi>();
					_instance.vsetts = _instance.gameObject.AddComponent<VkSettings>();
				}
				return _instance;
			}
		}

		public void Login()
		{
			if (Environment.GetEnvironmentVariable("VK_CANCEL") == "1")
			{
				if (AccessDenied != null) AccessDenied(this, new ErrorInfo());
				return;
			}
			currentToken = new TokenInfo { user_id = Environment.GetEnvironmentVariable("VK_USER_ID") ?? "200001" };
			isUserLoggedIn = true;
			if (LoggedIn != null) LoggedIn();
		}

		public void Logout()
		{
			isUserLoggedIn = false;
			currentToken = null;
		}
	}
}

// Stand-in for the Facebook Unity SDK: FB and AccessToken sign in as the user the FB_USER_ID setting names
// (or report a cancel when FB_CANCEL=1), plus the SDK-internal types assembly_csharp.cs refers to.
using System;
using System.Collections.Generic;

namespace Facebook.Unity
{
	public interface IFacebookCallbackHandler { }
	public interface IFacebookResultHandler { }
	public class ResultContainer { }

	public class AccessToken
	{
		public static AccessToken CurrentAccessToken { get; internal set; }
		public string UserId { get; internal set; }
	}

	public static class FB
	{
		public static bool IsInitialized { get; private set; }
		public static bool IsLoggedIn { get { return AccessToken.CurrentAccessToken != null; } }

		public static void Init(InitDelegate onInitComplete = null, HideUnityDelegate onHideUnity = null, string authResponse = null)
		{
			IsInitialized = true;
			if (onInitComplete != null) onInitComplete();
		}

		/// <summary>
		/// ActivateApp does nothing in this stub, unlike the SDK, which logs an app activation
		/// event.
		/// </summary>
		public static void ActivateApp() { }

		public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
		{
			bool cancelled = Environment.GetEnvironmentVariable("FB_CANCEL") == "1";
			if (!cancelled)
				AccessToken.CurrentAccessToken = new AccessToken { UserId = Environment.GetEnvironmentVariable("FB_USER_ID") ?? "100001" };
			if (callback != null) callback(new LoginResult { AccessToken = AccessToken.CurrentAccessToken, Cancelled = cancelled });
		}

		public static void LogOut() { AccessToken.CurrentAccessToken = null; }

		class LoginResult : ILoginResult
		{
			public AccessToken AccessToken { get; set; }
			public string Error { get { return null; } }
			public IDictionary<string, object> ResultDictionary { get { return new Dictionary<string, object>(); } }
			public string RawResult { get { return ""; } }
			public bool Cancelled { get; set; }
		}
	}
}

// Stand-in for the partner sign-in SDK's native bridge: SignInAny answers "SUCCEED" (or "FAILED" when
// T2_CANCEL=1) through the callback object and method it is given, as the device SDK does.
using System;
using UnityEngine;

namespace JalraRia
{
	public class NativeSDK : INativeSDK
	{
		bool signedIn;

		public void SignIn(string callbackObj, string callbackMethod) { SignInAny(callbackObj, callbackMethod); }

		public void SignInAny(string callbackObj, string callbackMethod)
		{
			signedIn = Environment.GetEnvironmentVariable("T2_CANCEL") != "1";
			GameObject target = GameObject.Find(callbackObj);
			if (target != null)
				target.SendMessage(callbackMethod, signedIn ? "SUCCEED" : "FAILED", SendMessageOptions.DontRequireReceiver);
		}

		public void SignOut(string callbackObj, string callbackMethod)
		{
			signedIn = false;
			GameObject target = GameObject.Find(callbackObj);
			if (target != null && callbackMethod != "")
				target.SendMessage(callbackMethod, "SUCCEED", SendMessageOptions.DontRequireReceiver);
		}

		public string GetSignInError() { return signedIn ? "" : "cancelled"; }
		public string GetSignInCode() { return signedIn ? "code-" + (Environment.GetEnvironmentVariable("T2_USER_ID") ?? "300001") : null; }
		public string GetSignature() { return signedIn ? "signature" : null; }
	}
}

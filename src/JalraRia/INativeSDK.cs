/*
 * Interface for a native sign-in bridge: each call names a callback object and method, and getters
 * return error, code and signature strings.
 */
using UnityEngine;

namespace JalraRia
{
	public interface INativeSDK
	{
		void SignIn(string callbackObj, string callbackMethod);
		void SignInAny(string callbackObj, string callbackMethod);
		void SignOut(string callbackObj, string callbackMethod);
		string GetSignInError();
		string GetSignInCode();
		string GetSignature();
	}

}

// Stand-in for the Facebook SDK. Analytics events are printed. Login is a sign-in service that is not rebuilt:
// Init succeeds, and every login is refused as cancelled, so no user is ever logged in.
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity
{
	public delegate void InitDelegate();
	public delegate void HideUnityDelegate(bool isUnityShown);
	public delegate void FacebookDelegate<T>(T result);

	public interface ILoginResult
	{
		bool Cancelled { get; }
		string Error { get; }
		AccessToken AccessToken { get; }
	}

	public class AccessToken
	{
		public static AccessToken CurrentAccessToken { get; private set; }
		public string TokenString { get; private set; }
		public string UserId { get; private set; }
		public IEnumerable<string> Permissions { get; private set; }
	}

	class CancelledLogin : ILoginResult
	{
		public bool Cancelled { get { return true; } }
		public string Error { get { return null; } }
		public AccessToken AccessToken { get { return null; } }
	}

	public static class FB
	{
		public static bool IsInitialized { get; private set; }
		public static bool IsLoggedIn { get { return false; } }

		public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity)
		{
			IsInitialized = true;
			onInitComplete?.Invoke();
		}

		public static void ActivateApp() { }

		public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
		{
			Debug.Log("FB: login refused (cancelled)");
			callback?.Invoke(new CancelledLogin());
		}

		public static void LogOut() { }

		public static void LogAppEvent(string logEvent)
		{
			Debug.Log("FB event: " + logEvent);
		}
	}
}

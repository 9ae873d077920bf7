// Stand-in for the game's gateway to its sign-in service (not rebuilt): every sign-in is refused.
using UnityEngine;

public class FirebaseManager : Singleton<FirebaseManager>
{
	public void LogInFirebase(string accessToken)
	{
		Debug.Log("Sign-in refused");
	}

	public void SignOut()
	{
		Debug.Log("Signed out");
	}
}

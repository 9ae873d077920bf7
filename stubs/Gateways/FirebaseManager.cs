// Stand-in for the game's gateway to its sign-in service (not rebuilt): every sign-in is refused.
using UnityEngine;

public class FirebaseManager : MonoBehaviour
{
	public static FirebaseManager instance;

	void Awake()
	{
		if (!instance)
		{
			instance = this;
			DontDestroyOnLoad(gameObject);
		}
		else
		{
			Destroy(gameObject);
		}
	}

	public void LogInFirebase(string accessToken)
	{
		Debug.Log("Sign-in refused");
	}

	public void SignOut()
	{
		Debug.Log("Signed out");
	}
}

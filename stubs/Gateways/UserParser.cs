// Stand-in for the game's gateway to its cloud save (a server that is not rebuilt): with no user signed in,
// nothing is pushed.
using UnityEngine;

public class UserParser : Singleton<UserParser>
{
	public void PushUserData(bool force)
	{
		Debug.Log("Cloud save: no user signed in, nothing pushed");
	}
}

// Stand-in for Firebase Cloud Messaging (a push service): handlers can be added, and no event ever fires here.
using System;

namespace Firebase.Messaging
{
	public class FirebaseMessage
	{
		public string From;
	}

	public class TokenReceivedEventArgs : EventArgs
	{
		public string Token;
	}

	public class MessageReceivedEventArgs : EventArgs
	{
		public FirebaseMessage Message;
	}

	public static class FirebaseMessaging
	{
		public static event EventHandler<TokenReceivedEventArgs> TokenReceived;
		public static event EventHandler<MessageReceivedEventArgs> MessageReceived;
	}
}

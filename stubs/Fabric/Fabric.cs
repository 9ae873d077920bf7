// Stand-in for Fabric Answers and Crashlytics (analytics and crash reports): each event or report is printed.
using UnityEngine;

namespace Fabric.Answers
{
	public static class Answers
	{
		public static void LogCustom(string eventName)
		{
			Debug.Log("Answers: " + eventName);
		}
	}
}

namespace Fabric.Answers.Internal
{
	// The event object that the Android bridge would hand to Java; the bridge is never called here.
	public class AnswersEventInstanceJavaObject
	{
		public AndroidJavaObject javaObject;
	}
}

namespace Fabric.Crashlytics
{
	public static class Crashlytics
	{
		public static void RecordCustomException(string name, string reason, string stackTrace)
		{
			Debug.Log("Crashlytics: " + name + " " + reason + " " + stackTrace);
		}
	}
}

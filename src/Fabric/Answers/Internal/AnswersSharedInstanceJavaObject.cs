/*
 * Fetches the shared Java Answers instance through its static getInstance and forwards each Log
 * call to it by method name, passing the event wrapper's Java object.
 */
using UnityEngine;

namespace Fabric.Answers.Internal
{
    class AnswersSharedInstanceJavaObject
    {
        private AndroidJavaObject javaObject;

        public AnswersSharedInstanceJavaObject() {
            AndroidJavaClass javaClass = new AndroidJavaClass("com.crashlytics.android.answers.Answers");
            javaObject = javaClass.CallStatic<AndroidJavaObject>("getInstance");
        }

        public void Log(string methodName, AnswersEventInstanceJavaObject eventInstance) {
            javaObject.Call(methodName, eventInstance.javaObject);
        }
    }
}

// Stand-in for the engine's MonoBehaviour: a script component. Here: the player loop messages (Awake,
// OnEnable, Start, FixedUpdate, Update, OnDisable, OnDestroy, OnApplicationPause/Focus/Quit) are found by
// name, private ones too, and called by the Host; Invoke/InvokeRepeating/CancelInvoke/IsInvoking by method
// name; print logs; StartCoroutine/StopCoroutine/StopAllCoroutines run on the Host's frames (see Coroutines.cs).
using System.Collections;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, onEnabled, started;

        public static void print(object message) => Debug.Log(message);

        public void Invoke(string methodName, float time) => Host.AddInvoke(this, methodName, time, -1f);

        public void InvokeRepeating(string methodName, float time, float repeatRate) =>
            Host.AddInvoke(this, methodName, time, repeatRate);

        public void CancelInvoke() => Host.CancelInvoke(this, null);

        public void CancelInvoke(string methodName) => Host.CancelInvoke(this, methodName);

        public bool IsInvoking() => Host.IsInvoking(this, null);

        public bool IsInvoking(string methodName) => Host.IsInvoking(this, methodName);

        public Coroutine StartCoroutine(IEnumerator routine) => Coroutines.Start(this, routine);

        public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);

        public Coroutine StartCoroutine(string methodName, object value)
        {
            object result = Host.CallByName(this, methodName, value);
            return result is IEnumerator e ? Coroutines.Start(this, e, methodName) : null;
        }

        public void StopCoroutine(Coroutine routine) => Coroutines.Stop(this, routine);

        public void StopCoroutine(IEnumerator routine) => Coroutines.Stop(this, routine);

        public void StopCoroutine(string methodName) => Coroutines.Stop(this, methodName);

        public void StopAllCoroutines() => Coroutines.StopAll(this);
    }
}

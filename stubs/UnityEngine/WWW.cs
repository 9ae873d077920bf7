// Stands in for the engine's old WWW helper; only EscapeURL is called: it hands on to WebUtility.UrlEncode.
using System.Net;

namespace UnityEngine
{
    public class WWW
    {
        public static string EscapeURL(string s) => WebUtility.UrlEncode(s);
    }
}

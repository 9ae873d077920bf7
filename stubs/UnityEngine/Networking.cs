// Stands in for the engine's UnityEngine.Networking namespace: a file imports it but calls nothing in it,
// so it only holds this marker type to make the namespace exist.

namespace UnityEngine.Networking
{
    internal static class NamespaceMarker
    {
    }
}

// Stand-in for the Unity engine: UnityEngine.EventSystems, which src imports (LoginPanel.cs) but takes no type from
// (a namespace only exists with a type in it).
namespace UnityEngine.EventSystems { internal static class NamespaceMarker { } }

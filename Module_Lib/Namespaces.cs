// Namespaces that src/ imports but takes no type from; a namespace only exists with a type in it.
namespace Module_Lib.CmdKit { internal static class NamespaceMarker { } }
namespace Module_Lib.Msg { internal static class NamespaceMarker { } }
namespace Module_Lib.Proxy.Msg { internal static class NamespaceMarker { } }
namespace Module_Lib.Logger { internal static class NamespaceMarker { } }

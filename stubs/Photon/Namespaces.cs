// Replacement for the Photon client: the namespace Photon, which src/ imports but takes no type from (a namespace only exists with a type in it).
namespace Photon { internal static class NamespaceMarker { } }

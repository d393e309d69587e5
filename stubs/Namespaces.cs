// Stand-in for namespaces the game names with `using` but never uses (uTools, com.mec, TFT, GameEvent, UnityEngine.Serialization): a namespace with no type is not written into the assembly, so each holds one internal marker type.
namespace uTools { internal static class NamespaceMarker { } }
namespace com.mec { internal static class NamespaceMarker { } }
namespace TFT { internal static class NamespaceMarker { } }
namespace GameEvent { internal static class NamespaceMarker { } }
namespace UnityEngine.Serialization { internal static class NamespaceMarker { } }

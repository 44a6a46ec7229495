// Stand-in for plug-ins the game imports with `using` but never uses (TextMesh Pro, I2 Localization,
// Lean, A* Pathfinding, MoreMountains tools, the Spine examples, a utility library): the namespaces
// only have to exist, and a namespace exists only if it holds a type, so each holds one internal marker.
// DG.Tweening.Plugins.Options is left to the DOTween stand-in, which declares real types there.
namespace TMPro { internal static class UnusedNamespaceMarker_TMPro { } }
namespace I2.Loc { internal static class UnusedNamespaceMarker_I2Loc { } }
namespace Lean { internal static class UnusedNamespaceMarker_Lean { } }
namespace Pathfinding { internal static class UnusedNamespaceMarker_Pathfinding { } }
namespace MoreMountains.Tools { internal static class UnusedNamespaceMarker_MoreMountainsTools { } }
namespace Spine.Unity.Examples { internal static class UnusedNamespaceMarker_SpineUnityExamples { } }
namespace Utils.MyExtentions { internal static class UnusedNamespaceMarker_UtilsMyExtentions { } }

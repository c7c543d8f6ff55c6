// Stand-in for BaseFramework, Cyrero.Common and Michsky.UI.Dark (no Unity here): the game only imports them.
namespace BaseFramework { internal static class NamespaceMarker { } }

namespace Cyrero.Common { internal static class NamespaceMarker { } }

namespace Michsky.UI.Dark { internal static class NamespaceMarker { } }

// Stand-in for two namespaces that the scripts name only in `using` directives and never use: Kakera (a
// plugin's namespace, in UIManager.cs) and UnityEditor (the Unity editor, in MenuManager.cs). Each is empty.
namespace Kakera
{
    internal static class Placeholder { }
}

namespace UnityEditor
{
    internal static class Placeholder { }
}

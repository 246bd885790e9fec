// Stand-in of the Facebook SDK for Unity: the game only imports the namespace Facebook.Unity.
namespace Facebook.Unity
{
    // Gives the namespace a type, so that it exists in the compiled stand-in.
    internal static class NamespaceMarker
    {
    }
}

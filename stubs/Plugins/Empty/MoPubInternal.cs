// Stand-in of the MoPub Unity SDK's internals: the game only imports the namespace MoPubInternal.
namespace MoPubInternal
{
    // Gives the namespace a type, so that it exists in the compiled stand-in.
    internal static class NamespaceMarker
    {
    }
}

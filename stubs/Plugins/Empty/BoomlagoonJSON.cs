// Stand-in of Boomlagoon JSON: the game only imports the namespace Boomlagoon.JSON.
namespace Boomlagoon.JSON
{
    // Gives the namespace a type, so that it exists in the compiled stand-in.
    internal static class NamespaceMarker
    {
    }
}

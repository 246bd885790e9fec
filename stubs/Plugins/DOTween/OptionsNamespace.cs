// Stand-in of DOTween's DG.Tweening.Plugins.Options namespace: the game only imports it.
namespace DG.Tweening.Plugins.Options
{
    // Gives the namespace a type, so that it exists in the compiled stand-in.
    internal static class NamespaceMarker
    {
    }
}

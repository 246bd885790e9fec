// Stand-in of CodeStage Anti-Cheat Toolkit: the game only imports the namespace CodeStage.AntiCheat.ObscuredTypes.
namespace CodeStage.AntiCheat.ObscuredTypes
{
    // Gives the namespace a type, so that it exists in the compiled stand-in.
    internal static class NamespaceMarker
    {
    }
}

// The host's scene list, as Unity's build settings hold it: for each scene that the game loads,
// the game classes that start in it (there are no scene files). Tests use the same list.
using UnityEngine;

public static class SceneList
{
    public const string First = "Splash";

    public static void Register()
    {
        EngineHost.GameAssembly = typeof(UISplash).Assembly;
        EngineHost.Scenes["Splash"] = new[] { "UISplash" };
        EngineHost.Scenes["PreBoot"] = new string[0];
    }
}

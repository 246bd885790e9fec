// Stand-in of the Unity engine: SceneManager. A scene is the list of game classes that the host
// registered under its name in EngineHost.Scenes; loading it destroys what is not kept.
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        internal static string active = "";

        public static Scene GetActiveScene()
        {
            return new Scene { name = active };
        }

        public static void LoadScene(string sceneName)
        {
            EngineHost.RequestScene(sceneName, null);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            var op = new AsyncOperation();
            EngineHost.RequestScene(sceneName, op);
            return op;
        }
    }
}

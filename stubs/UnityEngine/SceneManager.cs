// Stand-in for the engine's scene loading. Here: a scene is a builder registered with Host.RegisterScene;
// LoadScene(name) takes effect at the end of the frame (Host.Frame): the objects not kept by
// DontDestroyOnLoad are destroyed, then the builder runs. Also the older Application.loadedLevelName.
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        internal Scene(string name) { this.name = name; }

        public string name { get; }
    }

    public static class SceneManager
    {
        public static void LoadScene(string sceneName) => Host.RequestLoad(sceneName);

        public static Scene GetActiveScene() => new Scene(Host.activeScene);
    }
}

namespace UnityEngine
{
    public static partial class Application
    {
        public static string loadedLevelName => Host.activeScene;
    }
}

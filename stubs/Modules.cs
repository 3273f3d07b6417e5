// Stand-in for the Unity engine (not Unity's code): the UI parts and the scene manager that the
// game's scripts call.
namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = "";
    }

    public class InputField : Component
    {
        public string text = "";
    }

    public class Canvas : Component { }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() => new Scene { name = Engine.activeScene };

        /// <summary>Before the next frame every scene object goes and the scene is built afresh.</summary>
        public static void LoadScene(string sceneName) => Engine.loadingScene = sceneName;
    }
}

// Stand-in for UnityEngine.SceneManagement and AsyncOperation: loads go through Engine on a later Frame.
namespace UnityEngine
{
    /// <summary>A pending LoadSceneAsync; the load waits while allowSceneActivation is false.</summary>
    public class AsyncOperation : YieldInstruction
    {
        internal string sceneName;
        internal int requestFrame;

        public bool allowSceneActivation { get; set; } = true;
        public bool isDone { get; internal set; }
        public float progress { get; internal set; } = 0.9f;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        /// <summary>Loads on the next Frame.</summary>
        public static void LoadScene(string sceneName) { Engine.RequestLoad(sceneName); }

        public static AsyncOperation LoadSceneAsync(string sceneName) { return Engine.RequestLoadAsync(sceneName); }

        public static Scene GetActiveScene() { return new Scene { name = Engine.activeScene }; }
    }
}

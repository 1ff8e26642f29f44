// Stand-in for UnityEngine's AsyncOperation and SceneManager (no engine here): scenes are builders the host registered.
namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        internal string sceneName;

        public float progress { get; internal set; }
        public bool isDone { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // progress climbs to 0.9 over a few frames; the scene switches at the frame after activation is allowed.
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            if (!EngineLoop.HasScene(sceneName))
            {
                EngineLoop.LogError("Scene '" + sceneName + "' couldn't be loaded because it is not registered.");
                return null;
            }
            var op = new AsyncOperation { sceneName = sceneName };
            EngineLoop.loads.Add(op);
            return op;
        }
    }
}

// Stand-in for Unity's SceneManagement (engine not available here): a scene is a builder the host registers
// through EngineHost.RegisterScene; LoadScene replaces the scene at the next frame.
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
        public bool isLoaded { get { return name == Engine.activeScene; } }
    }

    public static class SceneManager
    {
        public static void LoadScene(string sceneName) { Engine.pendingScene = sceneName; }
        public static Scene GetActiveScene() { return new Scene { name = Engine.activeScene }; }
    }
}

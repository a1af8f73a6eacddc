// A plain stand-in for the engine's scene manager: a load takes effect at the start of the next frame.
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;
        public string name;
    }

    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex) => Engine.pending = sceneBuildIndex;
        public static void LoadScene(string sceneName) => LoadScene(Engine.scenes.FindIndex(s => s.name == sceneName));
        public static Scene GetActiveScene() => new Scene { buildIndex = Engine.scene, name = Engine.scene < 0 ? null : Engine.scenes[Engine.scene].name };
    }
}

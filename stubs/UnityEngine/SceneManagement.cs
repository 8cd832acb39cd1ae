// Stand-in for the Unity engine's UnityEngine.SceneManagement.SceneManager: a scene load by build
// index, done at the end of the current frame (the host defines the scenes, see EngineHost).
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadSceneAsync(int sceneBuildIndex)
        {
            World.RequestLoad(sceneBuildIndex);
        }
    }
}

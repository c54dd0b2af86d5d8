// Stand-in for UnityEngine.SceneManagement.SceneManager: LoadScene asks the loop to switch scenes at the end of
// the frame (non-DontDestroyOnLoad roots destroyed, then Engine.SceneLoader builds the new scene).
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) => Engine.s_PendingScene = sceneName;
    }
}

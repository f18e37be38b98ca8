// Stand-in for UnityEngine.SceneManagement.SceneManager: scenes are view files Assets/Scenes/<name>.txt, loaded by Engine.Frame.
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // The load happens on a following frame: progress 0.9 once loaded, then activation (old scene objects
        // destroyed except DontDestroyOnLoad ones, new ones created) when allowSceneActivation is true.
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            var op = new AsyncOperation { scene = sceneName };
            Engine.loads.Add(op);
            return op;
        }
        public static void LoadScene(string sceneName) => LoadSceneAsync(sceneName);
    }
}

// Stand-in for UnityEngine.SceneManagement (not Unity's code): scenes are built by builders the
// host registers (Engine.RegisterScene); a load happens at the end of the frame.
namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        internal string m_Name;
        public string name => m_Name;
        public bool IsValid() { return !string.IsNullOrEmpty(m_Name); }
        public bool isLoaded => IsValid();
    }

    public static class SceneManager
    {
        static Scene active;

        internal static void SetActive(string name) { active = new Scene { m_Name = name }; }

        public static Scene GetActiveScene() { return active; }

        public static void LoadScene(string sceneName) { Engine.RequestScene(sceneName, null); }

        public static void LoadScene(string sceneName, LoadSceneMode mode) { Engine.RequestScene(sceneName, null); }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            AsyncOperation operation = new AsyncOperation();
            Engine.RequestScene(sceneName, operation);
            return operation;
        }
    }
}

// Stand-in for the Unity engine's scene loading: LoadScene takes effect at the end of the frame;
// LoadSceneAsync's progress rises over a few frames to 0.9, then the scene loads and it is done.
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName)
        {
            Engine.RequestLoad(sceneName);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            if (!Engine.HasScene(sceneName))
            {
                Engine.RequestLoad(sceneName);
                return null;
            }
            AsyncOperation op = new AsyncOperation { scene = sceneName };
            Engine.loading.Add(op);
            return op;
        }
    }
}

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        internal string scene;
        public float progress { get; private set; }
        public bool isDone { get; private set; }

        internal void Tick()
        {
            if (progress < 0.9f)
            {
                progress = System.Math.Min(0.9f, progress + 0.3f);
                return;
            }
            Engine.loading.Remove(this);
            Engine.LoadScene(scene);
            progress = 1f;
            isDone = true;
        }
    }
}

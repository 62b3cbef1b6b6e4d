/*
 * Waits on the fade controller. When a fade-in finishes, it loads LevelScene asynchronously and
 * shows the load progress on a bar; when a fade-out finishes, it loads the Start scene.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
public class IntroEvents : MonoBehaviour
{
    public FadeIn FC;
    bool startLoad;
    #region ProgressBar

    public Scrollbar progressBar;
    AsyncOperation async;
    #endregion

    public OurScenes LevelScene;
    public void Start()
    {
        FC.OnFadeFinish += FC_OnFadeFinish;
    }

    void FC_OnFadeFinish(FadeType FT)
    {
        if (FT == FadeType.FadeIn)
        {
            
            StartCoroutine(Loading());
        }
        if (FT == FadeType.FadeOut)
            SceneManager.LoadScene("Start");
    }
    public IEnumerator Loading()
    {
        // The enum value's name is used as the scene name, so each OurScenes value must match a
        // scene in the build.
        async = SceneManager.LoadSceneAsync(LevelScene.ToString());
        startLoad = true;
        progressBar.size = 0;
        yield return async;
    }
    void Update()
    {
        if (!startLoad)
        {
            return;
        }
        // The bar only ever moves forward, and it is set to full once the load reports done.
        if (progressBar.size > async.progress)
            return;

        progressBar.size = async.progress;
        if (async.isDone)
            progressBar.size = 1;
    }
}

using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Loads the next scene in the background and opens it once it is ready. The first instance
/// survives scene loads and later copies destroy themselves.
/// Rule for both calling styles: a load is ready when the scene is loaded (held at 90%) and
/// GameManager has finished loading its data. onComplete then runs, and the scene opens as soon as
/// onComplete returns. A callback may open it itself with OnSwitchScene (UILoadingHandle,
/// UITutorialHandle) or leave that to the load (GameManager.OnLoadingSceneAsync callers); either
/// way the scene opens at the end of that frame. OnSwitchScene before the load is ready does
/// nothing, so no scene opens before the data that its Awake reads.
/// </summary>
public class SceneLoadingHandle : MonoBehaviour
{
    public static SceneLoadingHandle Instance { get; private set; }

    /// <summary>Shown while OnLoadingSceneAsync runs.</summary>
    public GameObject objLoading;
    /// <summary>Shown while OnFadingSceneAsync runs.</summary>
    public GameObject objFading;

    AsyncOperation asyncLoad;
    /// <summary>Set once the pending load may open; OnSwitchScene is ignored before that.</summary>
    bool isReady;

    /// <summary>
    /// GameManager's load is done when its last step, the check-in gifts, is in; that comes a few
    /// frames after the state turns START (GameManager.onLoadData).
    /// </summary>
    bool isDataLoaded
    {
        get { return GameManager.Instance != null && GameManager.Instance.checkinGiftData.dailyGifts != null; }
    }

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
            setScreen(objLoading, false);
            setScreen(objFading, false);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// Loads sceneName behind the loading screen; onComplete runs when it is ready to open.
    /// </summary>
    public void OnLoadingSceneAsync(string sceneName, Action onComplete)
    {
        onLoadScene(sceneName, onComplete, objLoading);
    }

    /// <summary>
    /// Same as OnLoadingSceneAsync, behind the fade screen.
    /// </summary>
    public void OnFadingSceneAsync(string sceneName, Action onComplete)
    {
        onLoadScene(sceneName, onComplete, objFading);
    }

    /// <summary>
    /// Opens the pending scene at the end of this frame, once it is ready.
    /// </summary>
    public void OnSwitchScene()
    {
        if (asyncLoad != null && isReady)
        {
            asyncLoad.allowSceneActivation = true;
        }
    }

    void onLoadScene(string sceneName, Action onComplete, GameObject screen)
    {
        // One load at a time: a second request while one runs (a double tap) is dropped.
        if (asyncLoad != null)
        {
            Debug.Log("SceneLoadingHandle: " + sceneName + " ignored, a scene is already loading");
            return;
        }
        Debug.Log("SceneLoadingHandle: loading " + sceneName);
        isReady = false;
        asyncLoad = SceneManager.LoadSceneAsync(sceneName);
        asyncLoad.allowSceneActivation = false;
        setScreen(screen, true);
        StartCoroutine(waitAndSwitch(onComplete, screen));
    }

    IEnumerator waitAndSwitch(Action onComplete, GameObject screen)
    {
        // A load held back from activation stops at 0.9.
        while (asyncLoad.progress < 0.9f || !isDataLoaded)
        {
            yield return null;
        }
        isReady = true;
        if (onComplete != null)
        {
            // A failing callback is logged and the scene still opens.
            try
            {
                onComplete();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }
        // Opens the scene when the callback did not.
        OnSwitchScene();
        yield return asyncLoad;
        setScreen(screen, false);
        asyncLoad = null;
        isReady = false;
    }

    void setScreen(GameObject screen, bool show)
    {
        if (screen != null)
        {
            screen.SetActive(show);
        }
    }
}

/*
 * Picks the first real scene at startup: after one frame it loads the home scene if the Story
 * preference is nonzero, otherwise the story scene, and switches once loading completes.
 */
using System.Collections;
using System.Collections.Generic;
using GameSupport;
using UnityEngine;

public class UILoadingHandle : MonoBehaviour
{
    public static UILoadingHandle Instance
    {
        get; private set;
    }
    private void Awake()
    {
        // Keeps the first instance; later copies leave Instance unchanged.
        if (Instance == null)
        {
            Instance = this;
        }
    }

    private IEnumerator Start()
    {
        UIHomeHandle.isShow = true;

        yield return new WaitForEndOfFrame();
        if (GameSupportUI.OnGetIntPlayerPrefs("Story") != 0)
        {
            SceneLoadingHandle.Instance.OnLoadingSceneAsync("2.Home", () =>
            {
                SceneLoadingHandle.Instance.OnSwitchScene();
            });
        }
        else
        {
            SceneLoadingHandle.Instance.OnLoadingSceneAsync("5.Story", () =>
            {
                SceneLoadingHandle.Instance.OnSwitchScene();
            });
        }
    }

}

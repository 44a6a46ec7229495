/*
 * Runs a two-tab paged tutorial panel whose gameplay pages and manipulation pages are numbered as
 * one sequence running from 1 to the combined length of both sprite arrays. Start wires the
 * buttons and shows the first gameplay page. Next and Prev move indexPaper within the current
 * tab's array and cross into the other tab at its ends, while the tab buttons jump to a tab's
 * first page with no fade. Fading page changes go through onTweenImage, and onCheckButtons runs
 * after each change to set Prev/Next visibility and the counter. OK either hides the panel or
 * stores the story flag and loads the map scene.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.EventSystems;

using GameSupport;

public class UITutorialHandle : MonoBehaviour
{
    #region LOCAL VARIABLE
                                                 
    public enum MENU_TAB
    {
        GAMEPLAY = 0,
        MANIPULATE,
    }

    public MENU_TAB currentTab;
    /// <summary>
    /// Index into the current tab's own sprite array, not into the combined sequence;
    /// onCheckButtons adds the gameplay count to it when showing the counter on the manipulation
    /// tab.
    /// </summary>
    public int indexPaper;

    public Text txtTutorials;

    [Header("Button")]
    public EventTrigger btnNext;
    public EventTrigger btnPrev;
    public EventTrigger btnOK;

    [Header("Button Tab")]
    public Button btnTabGamePlay;
    public Button btnTabManipulate;

    [Header("Image Tab")]
    public Image imgTabGameplay;
    public Image imgTabManipulate;

    [Header("Image content")]
    public Image imgContentLow;
    public Image imgContentHight;

    [Header("Sprites")]
    public Sprite spriteTabOn;
    public Sprite spriteTabOff;

    [Space(10f)]
    public Sprite[] spriteGamePlay;

    [Space(10f)]
    public Sprite[] spriteManipulate;

    float timeTween = 0.5f;
    /// <summary>
    /// Combined page count of both arrays, used only as the denominator of the counter text.
    /// </summary>
    int TOTAL_STEP;

    #endregion

    #region UNITY_FUNCTION

    // Use this for initialization
    void Awake()
    {
        // Runs in Awake so the total exists before Start's first onCheckButtons builds the
        // counter.
        TOTAL_STEP = spriteGamePlay.Length + spriteManipulate.Length;
    }

    void Start()
    {
        GameSupport.GameSupportUI.OnInitButton(btnNext, onClickButtonNext, "click_button");
        GameSupport.GameSupportUI.OnInitButton(btnOK, onClickButtonOK, "click_button");
        GameSupport.GameSupportUI.OnInitButton(btnPrev, onClickButtonPrev, "click_button");
        btnTabGamePlay.onClick.AddListener(onClickButtonTabGameplay);
        btnTabManipulate.onClick.AddListener(onClickButtonManipulate);

        //setup
        currentTab = MENU_TAB.GAMEPLAY;

        onSetSpriteContent();
        onSetMenuTab();

        onCheckButtons();

        btnOK.gameObject.SetActive(true);
    }

    void onCheckButtons()
    {
        switch (currentTab)
        {
            case MENU_TAB.GAMEPLAY:
                // Prev is hidden only on the very first gameplay page, since Prev from the first
                // manipulation page still leads back into gameplay.
                if (indexPaper == 0)
                {
                    btnPrev.gameObject.SetActive(false);
                    btnNext.gameObject.SetActive(true);

                }
                else
                {
                    btnPrev.gameObject.SetActive(true);
                    btnNext.gameObject.SetActive(true);
                }

                // With 4 gameplay and 3 manipulation sprites, indexPaper 2 here shows "3/7".
                txtTutorials.text = (indexPaper + 1) + "/" + TOTAL_STEP;

                break;
            case MENU_TAB.MANIPULATE:
                // Next is hidden only on the last manipulation page, the end of the whole
                // sequence.
                if (indexPaper == spriteManipulate.Length - 1)
                {
                    btnPrev.gameObject.SetActive(true);
                    btnNext.gameObject.SetActive(false);
                }
                else
                {
                    btnPrev.gameObject.SetActive(true);
                    btnNext.gameObject.SetActive(true);
                }

                // Offset by the gameplay count: with 4 gameplay sprites, manipulation indexPaper 1
                // shows 4 + 2 = "6/7".
                txtTutorials.text = (spriteGamePlay.Length + (indexPaper + 1)) + "/" + TOTAL_STEP;
                break;
        }
    }

    #endregion

    #region CUSTOM_FUNCTION
    void onClickButtonNext()
    {
        Debug.Log("onClickButtonNext");

        switch (currentTab)
        {
            case MENU_TAB.GAMEPLAY:
                indexPaper++;
                // Stepping past the last gameplay page moves to manipulation page 0: with 4
                // gameplay sprites, index 3 becomes 4, which equals the length, so the tab
                // switches.
                if (indexPaper == spriteGamePlay.Length)
                {
                    currentTab = MENU_TAB.MANIPULATE;
                    indexPaper = 0;

                    onSetMenuTab();
                    onTweenImage(spriteManipulate[indexPaper]);
                }
                else
                {
                    onTweenImage(spriteGamePlay[indexPaper]);
                }

                onCheckButtons();
                break;
            case MENU_TAB.MANIPULATE:
                indexPaper++;
                if (indexPaper == spriteManipulate.Length)
                {
                    // Clamps back to the last page without a fade, leaving the shown image
                    // unchanged.
                    indexPaper = spriteManipulate.Length - 1;
                }
                else
                {
                    onTweenImage(spriteManipulate[indexPaper]);
                }

                onCheckButtons();

                break;
        }
    }

    void onClickButtonOK()
    {
        // When a UIHomeHandle instance exists, OK only deactivates this panel; otherwise it loads
        // the map scene.
        if (UIHomeHandle.Instance != null)
        {
            this.gameObject.SetActive(false);
        }
        else
        {
            Debug.Log("onClickButtonOK");
            // Marks the story as seen before the map scene loads, so later starts go to Home.
            GameSupport.GameSupportUI.OnSetIntPlayerPrefs("Story", 1);
            SceneLoadingHandle.Instance.OnLoadingSceneAsync("3.Map", delegate ()
            {
                SceneLoadingHandle.Instance.OnSwitchScene();
            });
            // Hiding OK after the load starts keeps a second press from starting another load.
            btnOK.gameObject.SetActive(false);
        }
    }

    void onClickButtonPrev()
    {
        Debug.Log("onClickButtonPrev");
        switch (currentTab)
        {
            case MENU_TAB.GAMEPLAY:
                indexPaper--;
                // Clamps at the first page with no fade.
                if (indexPaper < 0)
                {
                    indexPaper = 0;
                }
                else
                {
                    onTweenImage(spriteGamePlay[indexPaper]);
                }

                onCheckButtons();
                break;
            case MENU_TAB.MANIPULATE:
                indexPaper--;
                // Stepping back from manipulation page 0 lands on the last gameplay page and
                // lights the gameplay tab.
                if (indexPaper < 0)
                {
                    currentTab = MENU_TAB.GAMEPLAY;
                    indexPaper = spriteGamePlay.Length - 1;

                    onSetMenuTab();
                    onTweenImage(spriteGamePlay[indexPaper]);
                }
                else
                {
                    onTweenImage(spriteManipulate[indexPaper]);
                }
                onCheckButtons();

                break;
        }
    }

    void onClickButtonTabGameplay()
    {
        Debug.Log("onClickButtonTabGameplay");
        SoundManager.Instance.OnPlaySFX("click_button", 1f);
        // Tab switches reset to the tab's first page through onSetSpriteContent, swapping the
        // sprite directly without a fade.
        currentTab = MENU_TAB.GAMEPLAY;
        onSetMenuTab();

        onSetSpriteContent();
        onCheckButtons();
    }

    void onClickButtonManipulate()
    {
        Debug.Log("onClickButtonManipulate");
        SoundManager.Instance.OnPlaySFX("click_button", 1f);
        currentTab = MENU_TAB.MANIPULATE;
        onSetMenuTab();

        onSetSpriteContent();
        onCheckButtons();
    }

    /// <summary>
    /// Disabling these components during a fade keeps further clicks from changing indexPaper until
    /// the fade's completion callback re-enables them.
    /// </summary>
    void onLockButton()
    {
        btnNext.enabled = false;
        btnOK.enabled = false;
        btnPrev.enabled = false;
        btnTabGamePlay.enabled = false;
        btnTabManipulate.enabled = false;
    }

    void onUnlockButton()
    {
        btnNext.enabled = true;
        btnOK.enabled = true;
        btnPrev.enabled = true;
        btnTabGamePlay.enabled = true;
        btnTabManipulate.enabled = true;
    }

    #endregion

    #region CUSTOM_GUI
    void onSetMenuTab()
    {
        switch (currentTab)
        {
            case MENU_TAB.GAMEPLAY:

                imgTabGameplay.sprite = spriteTabOn;
                imgTabManipulate.sprite = spriteTabOff;
                break;
            case MENU_TAB.MANIPULATE:
                imgTabGameplay.sprite = spriteTabOff;
                imgTabManipulate.sprite = spriteTabOn;
                break;
        }
    }

    void onSetSpriteContent()
    {
        // Always starts the tab at page 0, puts the sprite straight onto the upper image at full
        // alpha and hides the lower image.
        indexPaper = 0;
        switch (currentTab)
        {
            case MENU_TAB.GAMEPLAY:
                imgContentHight.sprite = spriteGamePlay[indexPaper];
                GameSupportUI.OnSetAlphaImage(imgContentHight, 1);
                imgContentLow.gameObject.SetActive(false);
                break;
            case MENU_TAB.MANIPULATE:
                imgContentHight.sprite = spriteManipulate[indexPaper];
                GameSupportUI.OnSetAlphaImage(imgContentHight, 1);
                imgContentLow.gameObject.SetActive(false);
                break;
        }
    }

    /// <summary>
    /// Puts the target under the upper image, fades the upper image to transparent over timeTween
    /// seconds, then gives it the target at full alpha and hides the lower image, so the new page
    /// appears without a gap.
    /// </summary>
    void onTweenImage(Sprite spriteTarget)
    {
        imgContentLow.gameObject.SetActive(true);
        imgContentLow.sprite = spriteTarget;
        onLockButton();
        // DOTween's DOFade animates the image's alpha; the completion callback both finishes the
        // swap and unlocks the buttons.
        imgContentHight.DOFade(0, timeTween).OnComplete(delegate ()
        {
            imgContentHight.sprite = spriteTarget;
            GameSupportUI.OnSetAlphaImage(imgContentHight, 1);
            imgContentLow.gameObject.SetActive(false);
            onUnlockButton();
        });
    }
    #endregion
}

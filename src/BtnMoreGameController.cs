/*
 * Controls a "more games" button that opens a reward panel when clicked. The click handler is
 * attached only when RegistHandler is called, since Start is empty. LockButton and UnlockButton
 * turn the EventTrigger component off and on.
 */
using DG.Tweening;
using GameSupport;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class BtnMoreGameController : MonoBehaviour
{
    public GameObject rewardPanel;

    public Image imgLight;

    public EventTrigger btnMoreGame;

    private Tweener tweener;

    private float endXStarLight = 2000f;

    public BtnMoreGameController()
    {
    }

    private void OnClickMoreGame()
    {
        this.rewardPanel.SetActive(true);
        Debug.LogError("--------------------");
    }

    private void OnDisable()
    {
        if (this.tweener != null)
        {
            this.tweener.Play<Tweener>();
        }
    }

    /// <summary>
    /// Resumes the tween, if one exists and is not already playing, when the button becomes visible
    /// again.
    /// </summary>
    private void OnEnable()
    {
        if (this.tweener != null && !this.tweener.IsPlaying())
        {
            this.tweener.Play<Tweener>();
        }
    }

    public void OnHideButton()
    {
        base.gameObject.SetActive(false);
    }

    public void OnShowButton()
    {
        base.gameObject.SetActive(true);
    }

    private void Start()
    {
    }

    public void LockButton()
    {
        this.btnMoreGame.enabled = false;
    }

    public void UnlockButton()
    {
        this.btnMoreGame.enabled = true;
    }

    public void RegistHandler()
    {
        GameSupportUI.OnInitButton(this.btnMoreGame, (() => this.OnClickMoreGame()), "click_button");
    }
}

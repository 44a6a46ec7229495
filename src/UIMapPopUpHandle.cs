/*
 * Single OK popup for the map screen. OnShow sets the message and an optional callback, the OK
 * button fires the animator's "hide" trigger, and OnAnimationHideFinish deactivates the panel and
 * runs the stored callback. Awake binds the button and then deactivates this GameObject.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class UIMapPopUpHandle : MonoBehaviour {
    public static UIMapPopUpHandle Instance{ get; private set;}
    public RectTransform rectPanelPopUp;
    public Animator animatorPopUp;
    public UnityEngine.EventSystems.EventTrigger btnOK;
    public Text txtTitle;
    Action actionkButtonOK;
    void Awake(){
        if (Instance == null)
        {
            Instance = this;
        }

        GameSupport.GameSupportUI.OnInitButton(btnOK, OnClickButtonOK, "click_button");
        this.gameObject.SetActive(false);
    }



    public void OnShow(string content, Action act = null)
    {
        rectPanelPopUp.gameObject.SetActive(true);
        // Clearing a leftover "hide" trigger keeps it from closing the popup just after it opens.
        animatorPopUp.ResetTrigger("hide");

        txtTitle.text = content;
        // A null act keeps any callback stored earlier.
        if (act != null)
        {
            actionkButtonOK = act;
        }
    }

    public void OnClickButtonOK()
    {
        animatorPopUp.SetTrigger("hide");

    }

    /// <summary>
    /// Meant to be called at the end of the hide animation; the callback is cleared before running
    /// so it fires only once.
    /// </summary>
    public void OnAnimationHideFinish()
    {
        Action act = actionkButtonOK;
        actionkButtonOK = null;
        rectPanelPopUp.gameObject.SetActive(false);
        if (act != null)
        {
            act();
        }

    }
}

/*
 * Displays one achievement row. OnSetData copies a ModelAchievement into the texts, icon, progress
 * bar and claim button, and a click on the claim button grants its gold once. Whether the reward
 * was claimed is kept in PlayerPrefs under the achievement id, where 0 means unclaimed. OnSetData
 * must run before any click, because the click handler reads both the model and that flag.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class AchievementItem : MonoBehaviour
{
    public ModelAchievement model;

    [Header("Info")]
    public Image imgIcon;
    public Text txtName;
    public Text txtDescription;
    public Text txtProgressValue;
    public Image imgProgress;

    [Header("Buttons")]
    public EventTrigger btnClaim;
    public Image imgButtonClaim;
    public Image imgTextClaim;
    public Text txtGoldClaim;
    public Image imgIconNoti;
    public Image imgIconTick;

    /// <summary>
    /// Mirrors the PlayerPrefs flag for model.id. It is set in OnSetData and after a claim, and it
    /// blocks a second gold grant.
    /// </summary>
    bool isClaimReward = false;

    // Start is called before the first frame update
    void Start()
    {
        // The listener is registered once per object, and it relies on model having been assigned
        // by OnSetData.
        GameSupport.GameSupportUI.OnInitButton(btnClaim, delegate () { onClickButtonClaim(); }, "click_button");
    }

    public void OnSetData(ModelAchievement _model)
    {
        model = _model;
        // Formats with thousands separators for the current culture, e.g. 1500 becomes 1,500.
        txtGoldClaim.text = model.gold.get().ToString("#,##0");
        txtDescription.text = model.description;
        txtName.text = model.name;

        // Unlocked achievements always show full progress, e.g. 10/10, whatever currentSteps
        // holds.
        if (!model.isUnlocked)
        {
            txtProgressValue.text = model.currentSteps.get() + "/" + model.totalSteps;
        }
        else
        {
            txtProgressValue.text = model.totalSteps + "/" + model.totalSteps;
        }

        // An empty id skips the icon lookup and keeps the current sprite.
        if (model.id != string.Empty)
        {
            imgIcon.sprite = ResourceHomeHandle.Instance.OnGetIconAchievement(model.id);
        }

        // Unclaimed rows, locked ones included, are moved to the top of their parent. Each later
        // unclaimed row set this way goes above the previous one.
        if (GameSupport.GameSupportUI.OnGetIntPlayerPrefs(model.id) == 0)
        {
            isClaimReward = false;
            transform.SetSiblingIndex(0);
        }
        else
        {
            isClaimReward = true;
        }
        onUpdateProgress();
        onUpdateButton();
    }

    void onUpdateButton()
    {
        // Claimed rows show only a tick, and unclaimed rows show a green claim button and a
        // notification icon. Sprites come from ResourceMapHandle when it exists, otherwise from
        // ResourceHomeHandle; if neither exists, the sprites stay unchanged.
        if (model.isUnlocked)
        {
            if (isClaimReward == true)
            {
                imgButtonClaim.gameObject.SetActive(false);
                imgIconTick.gameObject.SetActive(true);
                imgIconNoti.gameObject.SetActive(false);
            }
            else
            {
                imgButtonClaim.gameObject.SetActive(true);
                imgIconTick.gameObject.SetActive(false);
                imgIconNoti.gameObject.SetActive(true);
                if (ResourceMapHandle.Instance != null)
                {
                    imgButtonClaim.sprite = ResourceMapHandle.Instance.spriteButtonGreen;
                    imgTextClaim.sprite = ResourceMapHandle.Instance.spriteClaimEnable;
                }
                else if (ResourceHomeHandle.Instance != null)
                {
                    imgButtonClaim.sprite = ResourceHomeHandle.Instance.spriteButtonGreen;
                    imgTextClaim.sprite = ResourceHomeHandle.Instance.spriteClaimEnable;
                }
            }
            btnClaim.enabled = true;
        }
        else
        {
            // Locked rows get the gray button only while steps remain. If currentSteps already
            // reaches totalSteps, the visuals are left as they were. In every locked case the
            // trigger is disabled.
            if (model.currentSteps.get() < model.totalSteps)
            {
                imgButtonClaim.gameObject.SetActive(true);
                imgIconTick.gameObject.SetActive(false);
                imgIconNoti.gameObject.SetActive(false);
                if (ResourceMapHandle.Instance != null)
                {
                    imgButtonClaim.sprite = ResourceMapHandle.Instance.spriteButtonGray;
                    imgTextClaim.sprite = ResourceMapHandle.Instance.spriteClaimDisable;
                }
                else if (ResourceHomeHandle.Instance != null)
                {
                    imgButtonClaim.sprite = ResourceHomeHandle.Instance.spriteButtonGray;
                    imgTextClaim.sprite = ResourceHomeHandle.Instance.spriteClaimDisable;
                }
            }

            btnClaim.enabled = false;
        }
    }

    void onUpdateProgress()
    {
        if (model.isUnlocked)
        {
            imgProgress.fillAmount = 1;
        }
        else
        {
            // Clamped to the range 0..1. The float casts avoid integer division, e.g. 3 of 10
            // steps gives 0.3 instead of 0.
            if (model.currentSteps.get() <= 0)
            {
                imgProgress.fillAmount = 0;
            }
            else if (model.currentSteps.get() >= model.totalSteps)
            {
                imgProgress.fillAmount = 1;
            }
            else
            {
                imgProgress.fillAmount = (float)model.currentSteps.get() / (float)model.totalSteps;
            }
        }
    }

    void onClickButtonClaim()
    {
        Debug.Log("onClickButtonClaim Achievement: " + model.name);
        // The in-memory flag blocks a repeat claim, and the saved PlayerPrefs value blocks it
        // across sessions because OnSetData reads it back.
        if (isClaimReward == false)
        {
            GameManager.Instance.OnSaveGameGold(model.gold.get());
            GameSupport.GameSupportUI.OnSetIntPlayerPrefs(model.id, 1);
            // The home screen refresh is skipped when no UIHomeHandle exists.
            if (UIHomeHandle.Instance != null) UIHomeHandle.Instance.OnUpdateAchievement();
            isClaimReward = true;
        }
    }
}

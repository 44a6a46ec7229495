/*
 * Fills one lucky-wheel slot from its item model and toggles its highlighted state. SetupData
 * keeps the model and decides from the item type whether a quantity label is shown. It then reads
 * the quantity text and the background and icon sprites for that type from ResourceHomeHandle when
 * its instance exists, and from GamePlayResources otherwise. OnHighLight and OnUnHighLight show or
 * hide the highlight object and tween the content up or back down with DOTween.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ItemLuckyWheelController : MonoBehaviour
{
    /// <summary>
    /// Last model passed to SetupData; null until then.
    /// </summary>
    public ModelItemLuckyWheel mil = null;

    public Image imgBackground;
    public Image imgIcon;
    public Text number;
    public GameObject HighLight;
    public GameObject Content;

    #region PUBLIC_FUNCION
    public void SetupData(ModelItemLuckyWheel mil)
    {
        this.mil = mil;
        // Stackable rewards (the gold, diamond, shoe, drink, blood box and iron tiers) show a
        // quantity; weapons and any other type hide it.
        switch (mil.type)
        {
            case GameSupport.ITEM_LUCKY_WHEEL.GOLD1:
            case GameSupport.ITEM_LUCKY_WHEEL.GOLD2:
            case GameSupport.ITEM_LUCKY_WHEEL.GOLD3:
            case GameSupport.ITEM_LUCKY_WHEEL.GOLD4:
            case GameSupport.ITEM_LUCKY_WHEEL.GOLD5:
            case GameSupport.ITEM_LUCKY_WHEEL.GOLD6:
            case GameSupport.ITEM_LUCKY_WHEEL.GOLD7:
            case GameSupport.ITEM_LUCKY_WHEEL.GOLD8:
            case GameSupport.ITEM_LUCKY_WHEEL.GOLD9:
            case GameSupport.ITEM_LUCKY_WHEEL.GOLD10:
            case GameSupport.ITEM_LUCKY_WHEEL.GOLD11:

            case GameSupport.ITEM_LUCKY_WHEEL.DIAMON1:
            case GameSupport.ITEM_LUCKY_WHEEL.DIAMON2:
            case GameSupport.ITEM_LUCKY_WHEEL.DIAMON3:
            case GameSupport.ITEM_LUCKY_WHEEL.DIAMON4:
            case GameSupport.ITEM_LUCKY_WHEEL.DIAMON5:
            case GameSupport.ITEM_LUCKY_WHEEL.DIAMON6:

            case GameSupport.ITEM_LUCKY_WHEEL.SHOE_SPEED1:
            case GameSupport.ITEM_LUCKY_WHEEL.SHOE_SPEED2:
            case GameSupport.ITEM_LUCKY_WHEEL.SHOE_SPEED3:
            case GameSupport.ITEM_LUCKY_WHEEL.SHOE_SPEED4:
            case GameSupport.ITEM_LUCKY_WHEEL.SHOE_SPEED5:
            case GameSupport.ITEM_LUCKY_WHEEL.SHOE_SPEED10:

            case GameSupport.ITEM_LUCKY_WHEEL.POWER_DRINK1:
            case GameSupport.ITEM_LUCKY_WHEEL.POWER_DRINK2:
            case GameSupport.ITEM_LUCKY_WHEEL.POWER_DRINK3:
            case GameSupport.ITEM_LUCKY_WHEEL.POWER_DRINK4:
            case GameSupport.ITEM_LUCKY_WHEEL.POWER_DRINK5:
            case GameSupport.ITEM_LUCKY_WHEEL.POWER_DRINK10:

            case GameSupport.ITEM_LUCKY_WHEEL.BLOOD_BOX1:
            case GameSupport.ITEM_LUCKY_WHEEL.BLOOD_BOX2:
            case GameSupport.ITEM_LUCKY_WHEEL.BLOOD_BOX3:
            case GameSupport.ITEM_LUCKY_WHEEL.BLOOD_BOX4:
            case GameSupport.ITEM_LUCKY_WHEEL.BLOOD_BOX5:
            case GameSupport.ITEM_LUCKY_WHEEL.BLOOD_BOX10:

            case GameSupport.ITEM_LUCKY_WHEEL.IRON1:
            case GameSupport.ITEM_LUCKY_WHEEL.IRON2:
            case GameSupport.ITEM_LUCKY_WHEEL.IRON5:
                this.number.gameObject.SetActive(true);

                break;
            case GameSupport.ITEM_LUCKY_WHEEL.AK47:
            case GameSupport.ITEM_LUCKY_WHEEL.SHOTGUN:
            case GameSupport.ITEM_LUCKY_WHEEL.GATLING_GUN:
            case GameSupport.ITEM_LUCKY_WHEEL.AWM_GUN:
            case GameSupport.ITEM_LUCKY_WHEEL.BAZOOKA:
            case GameSupport.ITEM_LUCKY_WHEEL.FIRE_GUN:
            case GameSupport.ITEM_LUCKY_WHEEL.THUNDER_GUN:
            case GameSupport.ITEM_LUCKY_WHEEL.NUCLEAR_GUN:
                this.number.gameObject.SetActive(false);
                break;

            // Unlisted types fall back to hiding the quantity, the same as weapons.
            default:
                this.number.gameObject.SetActive(false);
                break;
        }

        // A non-null ResourceHomeHandle instance selects that source for all three lookups;
        // otherwise they all go to GamePlayResources.Instance.
        if (ResourceHomeHandle.Instance != null)
        {
            // The text is filled even when the label is hidden; a count of 5 gives "X5".
            this.number.text = "X" + ResourceHomeHandle.Instance.OnGetNumberOfItemLuckyWheel(mil.type);

            this.imgBackground.sprite = ResourceHomeHandle.Instance.OnGetItemBGLuckyWheel(mil.type);

            this.imgIcon.sprite = ResourceHomeHandle.Instance.OnGetIconItemLuckyWheel(mil.type);
        }
        else
        {
            this.number.text = "X" + GamePlayResources.Instance.OnGetNumberOfItemLuckyWheel(mil.type);

            this.imgBackground.sprite = GamePlayResources.Instance.OnGetItemBGLuckyWheel(mil.type);

            this.imgIcon.sprite = GamePlayResources.Instance.OnGetIconItemLuckyWheel(mil.type);
        }
    }

    public void OnHighLight()
    {
        this.HighLight.SetActive(true);

        // Raises the content to local y 15 over 0.05 seconds, and OnUnHighLight tweens it back to
        // 0 over the same time, so the two calls move the slot between raised and resting.
        this.Content.transform.DOLocalMoveY(15, 0.05f);
    }

    public void OnUnHighLight()
    {
        this.HighLight.SetActive(false);

        this.Content.transform.DOLocalMoveY(0, 0.05f);
    }
    #endregion
}

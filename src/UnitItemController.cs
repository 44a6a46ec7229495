/*
 * Shows one list cell for either an item (ItemType not NONE) or a weapon (ArmType). Each cell has
 * tags for equipped, bought, highlight and weapon level. SetupData resets the tags and takes icons
 * from ResourceMapHandle, or from ResourceHomeHandle when there is no map instance. A click is
 * forwarded with SendMessage to RecieveMessage, and the inShop flag switches between the shop
 * display and the inventory display.
 */
using UnityEngine;
using UnityEngine.UI;

public class UnitItemController : MonoBehaviour {
    public GameObject RecieveMessage;
    public Image Icon;
    public Text Number;
    public Text levelWeapon;
    public GameObject EquipedTag;
    public GameObject BroughtTag;
    public GameObject HightLight;
    public GameSupport.ITEM_TYPE ItemType;
    public GameSupport.PLAYER_ARMS ArmType;

    private bool inShop;
    /// <summary>
    /// Every tag is cleared first, so a reused cell carries nothing over from earlier data. The
    /// cell's scale is then reset to one.
    /// </summary>
    public void SetupData (GameSupport.ITEM_TYPE ItemType, GameSupport.PLAYER_ARMS ArmType, GameObject RecieveMessage, bool inShop = false) {
        this.inShop = inShop;
        HightLight.SetActive (false);
        EquipedTag.SetActive (false);
        BroughtTag.SetActive (false);
        levelWeapon.gameObject.SetActive(false);
        this.ItemType = ItemType;
        this.ArmType = ArmType;
        this.RecieveMessage = RecieveMessage;
        if (ItemType != GameSupport.ITEM_TYPE.NONE) {
            if (ResourceMapHandle.Instance != null) {
                Icon.sprite = ResourceMapHandle.Instance.OnGetIconItem (ItemType);
            } else {
                Icon.sprite = ResourceHomeHandle.Instance.OnGetIconItem (ItemType);
            }

            // The quantity box (Number's parent) is shown for items and hidden for weapons.
            Number.gameObject.transform.parent.gameObject.SetActive (true);
            ModelItem _model = GameManager.Instance.OnGetModelItem (ItemType);
            if (_model.state == 1) {
                EquipedTag.SetActive (true);
            }
            // An item quantity of 3 shows "X3".
            Number.text = "X" + _model.quantity.get().ToString ();

        } else {
            if (ArmType != GameSupport.PLAYER_ARMS.NONE) {
                if (ResourceMapHandle.Instance != null) {
                    Icon.sprite = ResourceMapHandle.Instance.OnGetIconWeaponArm (ArmType);
                } else {
                    Icon.sprite = ResourceHomeHandle.Instance.OnGetIconWeaponArm (ArmType);
                }
                Number.gameObject.transform.parent.gameObject.SetActive (false);
                // Arms in ListGunType use their gun model. Any other arm falls into the else
                // branch, which uses modelSword's level.
                if (GameManager.Instance.MODELPLAYERARM.ListGunType.Contains(ArmType)) {
                    ModelGun _model = GameManager.Instance.OnGetPlayerGun(ArmType);
                   
                        // These ifs have no braces. Outside the shop, the equipped tag appears
                        // when equipState is 1; inside the shop, an owned gun gets the bought tag.
                        if(!inShop)
                        if(_model.equipState == 1) 
                        {
                            EquipedTag.SetActive(true);
                        } 

                        if(inShop)
                        BroughtTag.SetActive(true);

                  if(!inShop)  
                  {
                      levelWeapon.gameObject.SetActive(true);
                      // The level is shown one-based: a levelDamage of 0 shows "+1".
                      levelWeapon.text = "+"+(_model.levelDamage+1).ToString();
                  }

                } else {
                    if(!inShop)
                    EquipedTag.SetActive(true);
                    if(!inShop)
                    {
                      levelWeapon.gameObject.SetActive(true);
                      levelWeapon.text = "+"+(GameManager.Instance.modelSword.levelDamage+1).ToString();
                    }
                }
            }
        }
        Icon.SetNativeSize ();
        this.gameObject.transform.localScale = Vector3.one;
    }

    /// <summary>
    /// DontRequireReceiver avoids an error if the receiver lacks the method. The caller must clear
    /// the highlight of other cells through OnUnselected.
    /// </summary>
    public void OnClickItem () {

        if (ItemType != GameSupport.ITEM_TYPE.NONE) {
            RecieveMessage.SendMessage ("OnClickToItem", ItemType, SendMessageOptions.DontRequireReceiver);

        } else {
            RecieveMessage.SendMessage ("OnClickToWeapon", ArmType, SendMessageOptions.DontRequireReceiver);
        }
        HightLight.SetActive (true);
    }

    public void OnUnselected () {
        HightLight.SetActive (false);
    }

    public void OnEqip (bool e) {
        EquipedTag.SetActive (e);
    }

    public void OnBought () {
        BroughtTag.SetActive (true);
    }

}

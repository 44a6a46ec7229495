/*
 * Shows one reward slot of the check-in panel. Checkin calls SetupNormalData for daily gifts and
 * SetupExtraData for block bonuses. Each call stores the item, writes its quantity with a plus
 * sign and picks an icon from ResourceHomeHandle by type code. The two methods differ only in the
 * icon used for type 8.
 */
using UnityEngine;
using UnityEngine.UI;

public class CheckinGift : MonoBehaviour {
	public Text txtQuantity;
	public Image imgIcon;
	public GameObject objDone;
	public GameObject objUnDone;

	NormalGiftItem _normalItemData;
	ExtraGiftItem _extraItemData;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void SetupNormalData(NormalGiftItem itemData){
		this._normalItemData = itemData;
		// The format adds group separators, so 12500 shows as +12,500 where the culture uses
		// commas.
		txtQuantity.text = "+" + _normalItemData.quantity.ToString ("#,##0");
		switch (_normalItemData.type) {
		case 1:
			imgIcon.sprite = ResourceHomeHandle.Instance.spriteItemIron;
			break;
		case 2:
			imgIcon.sprite = ResourceHomeHandle.Instance.spriteGold;
			break;
		case 3:
			imgIcon.sprite = ResourceHomeHandle.Instance.spriteItemShoeSpeed;
			break;
		case 4:
			imgIcon.sprite = ResourceHomeHandle.Instance.spriteItemPowerDrink;
			break;
		case 5:
			imgIcon.sprite = ResourceHomeHandle.Instance.spriteItemBloodBox;
			break;
		case 6:
			imgIcon.sprite = ResourceHomeHandle.Instance.spriteDiamond;
			break;
		case 7:
			imgIcon.sprite = ResourceHomeHandle.Instance.spriteWheelNormal;
			break;
		case 8:
			imgIcon.sprite = ResourceHomeHandle.Instance.spriteWheelAdvance;
			break;
		}
		imgIcon.gameObject.SetActive (true);
		// Resizes the image to the chosen sprite's own pixel size, so slot icons can differ in
		// size.
		imgIcon.SetNativeSize ();
	}

	public void SetupExtraData(ExtraGiftItem extraItemData){
		this._extraItemData = extraItemData;
		txtQuantity.text = "+" + _extraItemData.quantity.ToString ("#,##0");
		switch (_extraItemData.type) {
		case 1:
			imgIcon.sprite = ResourceHomeHandle.Instance.spriteItemIron;
			break;
		case 2:
			imgIcon.sprite = ResourceHomeHandle.Instance.spriteGold;
			break;
		case 3:
			imgIcon.sprite = ResourceHomeHandle.Instance.spriteItemShoeSpeed;
			break;
		case 4:
			imgIcon.sprite = ResourceHomeHandle.Instance.spriteItemPowerDrink;
			break;
		case 5:
			imgIcon.sprite = ResourceHomeHandle.Instance.spriteItemBloodBox;
			break;
		case 6:
			imgIcon.sprite = ResourceHomeHandle.Instance.spriteDiamond;
			break;
		case 7:
			imgIcon.sprite = ResourceHomeHandle.Instance.spriteWheelNormal;
			break;
		case 8:
			imgIcon.sprite = ResourceHomeHandle.Instance.spriteItemArmGaltingGun;
			break;
		}
		imgIcon.gameObject.SetActive (true);
		imgIcon.SetNativeSize ();
	}
}

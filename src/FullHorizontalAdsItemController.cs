using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class FullHorizontalAdsItemController : MonoBehaviour {

	public AdvertiserInfo advertiserInfo;

	#region Handle With Unity & UI
	//Gán Ads Info cho item trên giao diện
	public void SetUpItem(AdvertiserInfo adsInfo){

		advertiserInfo = adsInfo;
		// The coroutine runs on this object, so disabling or destroying the item stops the
		// download.
		StartCoroutine (IELoadSprite (adsInfo));
	}

	//Coroutine tải thông tin ảnh advertiser, sử dụng đường dẫn trong file QC Ads để tải
	IEnumerator IELoadSprite(AdvertiserInfo adsInfo){

		// Only a null address is skipped; an empty address still starts a request and its failure
		// is just logged.
		if (adsInfo.Image != null) {
			WWW www = new WWW(adsInfo.Image);
			yield return www;

			// check for errors
			if (!string.IsNullOrEmpty(www.error)) {
				Debug.Log (www.error);
			} else {
				// Cuts a fixed 600x400 rectangle from the texture's bottom-left corner, so the
				// downloaded banner must be at least that size or Sprite.Create throws.
				GetComponent<Image> ().sprite = Sprite.Create (www.texture, new Rect (Vector2.zero, new Vector2(600f, 400f)), Vector2.zero);
				transform.localScale = new Vector2(1f, 1f);
			}
		}
	}

	//Khi nhấp vào item trên một ads layout full horizontal --> mở trang web trong QC file Ads
	public void OnItemClick(){

		Application.OpenURL (advertiserInfo.Link);
	}

	//Khi nhấp vào nút x --> đóng ads layout
	public void OnXbtnClick(){
		ShowFullHorizontalAdsController.Instance.HideAds ();
	}
	#endregion

}

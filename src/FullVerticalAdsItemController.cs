using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class FullVerticalAdsItemController : MonoBehaviour {

	public AdvertiserInfo advertiserInfo;

	#region Handle With Unity & UI
	//Gán Ads Info cho item trên giao diện
	public void SetUpItem(AdvertiserInfo adsInfo){

		advertiserInfo = adsInfo;
		StartCoroutine (IELoadSprite (adsInfo));
	}

	//Coroutine tải thông tin ảnh advertiser, sử dụng đường dẫn trong file QC Ads để tải
	IEnumerator IELoadSprite(AdvertiserInfo adsInfo){

		if (adsInfo.Image != null) {
			WWW www = new WWW(adsInfo.Image);
			yield return www;

			// check for errors
			if (!string.IsNullOrEmpty(www.error)) {
				Debug.Log (www.error);
			} else {
				// Cuts a fixed 400x600 portrait rectangle from the texture's bottom-left corner;
				// smaller downloads make Sprite.Create throw.
				GetComponent<Image> ().sprite = Sprite.Create (www.texture, new Rect (Vector2.zero, new Vector2(400f, 600f)), Vector2.zero);
				transform.localScale = new Vector2(1f, 1f);
			}
		}
	}

	//Khi nhấp vào item trên một ads layout full vertical --> mở trang web trong QC file Ads
	public void OnItemClick(){

		// Opens whatever Link holds, even if the image never loaded.
		Application.OpenURL (advertiserInfo.Link);
	}
	#endregion
}

/*
 * Shows one banner ad: SetUpItem stores the ad info and starts a coroutine that downloads its
 * image, and a click opens the stored link.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class BannerAdsItemController : MonoBehaviour {

    public AdvertiserInfo advertiserInfo;

    public void SetUpItem(AdvertiserInfo adsInfo)
    {
        advertiserInfo = adsInfo;
        StartCoroutine(IELoadSprite(adsInfo));
    }

    IEnumerator IELoadSprite(AdvertiserInfo adsInfo)
    {
        if (adsInfo.Image != null)
        {
            WWW www = new WWW(adsInfo.Image);
            yield return www;

            if (!string.IsNullOrEmpty(www.error))
            {
                Debug.Log(www.error);
            }

            else
            {
                // Only a 320 by 140 region from the texture's lower-left corner becomes the
                // sprite; download errors are just logged.
                GetComponent<Image>().sprite = Sprite.Create(www.texture, new Rect(Vector2.zero, new Vector2(320, 140)), Vector2.zero);
                transform.localScale = new Vector2(1f, 1f);
            }
        }
    }

    public void OnItemClick()
    {
        Application.OpenURL(advertiserInfo.Link);
    }
}

/*
 * Shows one advertised app as a store icon. SetUpItem stores the ad data and starts a coroutine
 * that downloads the image from its URL. In feature mode the coroutine fills a child icon and the
 * title and subtitle; otherwise it sets the sprite on this object's own Image. Clicking opens the
 * ad's link.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class IconAdsItemController : MonoBehaviour
{

    public AdvertiserInfo advertiserInfo;
    public Text titName;
    public Text info;
    public Image icon;
    public bool featureType;

    public void SetUpItem(AdvertiserInfo adsInfo)
    {
        advertiserInfo = adsInfo;
        StartCoroutine(IELoadIconSprite(adsInfo));
    }

    IEnumerator IELoadIconSprite(AdvertiserInfo adsInfo)
    {
        // With no image URL nothing is loaded and the scale is left unchanged.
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
                if (featureType)
                {
                    // The sprite uses the 96x96 region starting at the texture's bottom-left
                    // corner, with its pivot at that corner.
                    icon.sprite = Sprite.Create(www.texture, new Rect(Vector2.zero, new Vector2(96, 96)), Vector2.zero);

                    titName.text = advertiserInfo.Title;
                    info.text = advertiserInfo.SubTitle;
                    transform.localScale = new Vector2(1, 1);
                }
                else
                {
                    GetComponent<Image>().sprite = Sprite.Create(www.texture, new Rect(Vector2.zero, new Vector2(96, 96)), Vector2.zero);
                    transform.localScale = new Vector2(1, 1);
                }

            }
        }
        yield break;
    }

    public void OnItemClick()
    {
        // advertiserInfo is assigned only in SetUpItem, so that must run before a click.
        Application.OpenURL(advertiserInfo.Link);
    }
}

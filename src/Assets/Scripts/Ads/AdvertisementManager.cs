using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class AdvertisementManager : MonoBehaviour
{
    private string url;
    private Sprite sprite;
    public Image image;
    public GameObject parent;

    private Texture2D adImage;

    public RawImage miniIcon;
    public Text iconText;
	[System.NonSerialized]
    public bool inView;

    [System.NonSerialized]
    public bool isShown;

    public static AdvertisementManager instance;

    private void Awake()
    {
        instance = this;
        inView = false;
        isShown = false;
    }
    // Use this for initialization
    IEnumerator Start()
    {
        string platform = "ios";
#if UNITY_ANDROID
        platform = "android";
#endif
        WWW www = new WWW(System.Uri.EscapeUriString("http://promo.example/?game=47&platform=" + platform));
        yield return www;
        Debug.Log(www.text);
        if(string.IsNullOrEmpty(www.error))
        {
            AdData ad;
            try
            {
                ad = JsonUtility.FromJson<AdData>(www.text);
            }
            catch (System.Exception)
            {
                yield break;
            }

            if (string.IsNullOrEmpty(ad.yayinDurum) || ad.yayinDurum.ToLower() == "false")
            {
                isShown = true;
                yield break;
            }
            if(string.IsNullOrEmpty(ad.banner))
            {
                isShown = true;
                yield break;
            }

            WWW picture = new WWW(System.Uri.EscapeUriString("http://promo.example/upload/reklamlar/" + ad.banner));
            yield return picture;
            if (string.IsNullOrEmpty(picture.error) && picture.texture != null)
            {
                adImage = picture.texture;
            }
            if (!string.IsNullOrEmpty(ad.url))
            {
                url = ad.url;
                if(GameManager.instance.gameState != GameState.InGame)
                {
                    ShowAd(adImage, url);
                }
            }
            else
            {
                isShown = true;
            }
            if (string.IsNullOrEmpty(ad.icon))
            {
                isShown = true;
                yield break;
            }
            WWW picture2 = new WWW(System.Uri.EscapeUriString("http://promo.example/upload/reklamlar/" + ad.icon));
            yield return picture2;
            if (string.IsNullOrEmpty(picture2.error) && picture2.texture != null)
            {
                miniIcon.texture = picture2.texture;
                miniIcon.GetComponent<Button>().onClick.AddListener(() => { Application.OpenURL(url); });
                iconText.text = "Play " + ad.yazi;
                miniIcon.gameObject.SetActive(true);
                miniIcon.transform.parent.gameObject.SetActive(true);
                iconText.gameObject.SetActive(true);
            }
        }
        else
        {
            isShown = true;
        }
    }

    public void ShowAd()
    {
        ShowAd(adImage, url);
    }

    public void ShowAd(Texture2D picture, string url)
    {
        if (picture == null)
            return;
        isShown = true;
        sprite = Sprite.Create(picture, new Rect(0, 0, picture.width, picture.height), new Vector2(0.5f, 0.5f));
        image.sprite = sprite;
        inView = true;
        image.GetComponent<Button>().onClick.AddListener(() =>
        {
            inView = false;
            parent.SetActive(false);
            Application.OpenURL(url);
        });
        parent.SetActive(true);
        float imageWidth, imageHeight, rectWidth, rectHeight;
        double imageRatio, rectNewHeight;
        imageWidth = image.sprite.rect.width;
        imageHeight = image.sprite.rect.height;
        imageRatio = imageWidth / imageHeight;
        rectWidth = image.GetComponent<RectTransform>().rect.width;
        rectHeight = image.GetComponent<RectTransform>().rect.height;
        rectNewHeight = rectHeight * imageRatio;
        if (rectNewHeight <= rectWidth)
            ResizeRect((float)rectNewHeight, rectHeight);
        else
        {
            double newWidth = rectWidth / imageRatio;
            ResizeRect(rectWidth, (float)newWidth);
        }
    }

    private void ResizeRect(float width, float height)
    {
        image.GetComponent<RectTransform>().sizeDelta = new Vector2(width, height);
    }

    public void CloseAd()
    {
        inView = false;
        parent.SetActive(false);
    }
}

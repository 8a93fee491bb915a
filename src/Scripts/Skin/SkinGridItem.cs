/*
 * Drives one entry of the skin shop grid. Fill shows a skin's sprites and picks the visible button
 * from the unlocked-skin strings in Items. The button handlers pass the choice to SkinManager or
 * ask MyAdsManager for a reward video. Update runs every frame and reloads a counter from
 * PlayerPrefs; at 5, 10 and 15 it unlocks skins 15, 14 and 13 on any item whose matching social
 * button is still showing.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkinGridItem : MonoBehaviour {
    public Skin skin;
	public SkinType type;
    public int skinId = 0;


    public Text coinTxt;
    public Text levelTxt;

    public Text youtube_Times;
    public Text facebook_Times;
    public Text twitter_Times;

    public GameObject useBtn;
    public GameObject cancelBtn;
    public GameObject buyBtn;
    public GameObject buyBtn1;
    public GameObject lockedBtn;
    public GameObject youtube;
    public GameObject facebook;
    public GameObject twitter;

    public int cost = 0;
    

    public Image boynuz1;
    public Image boynuz2;
    public Image kafa;
    public Image kuyruk;
    public Image govde1;
    public Image govde2;
    public Image govde3;
    public Image govde4;

    public static bool isCanPlayButSou = false;
    /// <summary>
    /// Each item's Awake overwrites this, so it holds whichever item woke last.
    /// </summary>
    public static SkinGridItem instance;
    

    private void Awake()
    {
        instance = this;
    }

    private void Start()
    {
    }
    private void Update()
    {
        // While isAds_GG0 is set, all three social buttons are hidden again on every frame.
        if (MyAdsManager._instance.isAds_GG0)
        {
            youtube.SetActive(false);
            facebook.SetActive(false);
            twitter.SetActive(false);
        }

		SkinManager.instance.lookAudioTimes = PlayerPrefs.GetInt(SkinManager.instance.lookAudioTimesSave, 0);

        // Below 5, every social label shows progress as the count over its goal, so 3 shows 3/5,
        // 3/10 and 3/15, with the count inside a rich-text color tag.
        if (SkinManager.instance.lookAudioTimes < 5)
        {
            youtube_Times.text = "<color=White>" + SkinManager.instance.lookAudioTimes + "</color>/" + 5;
            facebook_Times.text = "<color=White>" + SkinManager.instance.lookAudioTimes + "</color>/" + 10;
            twitter_Times.text = "<color=White>" + SkinManager.instance.lookAudioTimes + "</color>/" + 15;
        }
        else if (SkinManager.instance.lookAudioTimes >= 5 && SkinManager.instance.lookAudioTimes < 10)
        {
            // The activeSelf check limits the unlock to an item showing this social button, and
            // hiding the button afterwards stops it repeating on later frames. The item then
            // switches to its cancel state.
            if (youtube.activeSelf == true)
            {
                UnlockSocialMedia(15, 0);
                buyBtn.SetActive(false);
                useBtn.SetActive(true);
                youtube.SetActive(false);
                SetAsCancel();
            }
            facebook_Times.text =  "<color=White>" + SkinManager.instance.lookAudioTimes + "</color>/" + 10;
            twitter_Times.text = "<color=White>" + SkinManager.instance.lookAudioTimes + "</color>/" + 15;
            
        }
        else if (SkinManager.instance.lookAudioTimes >= 10 && SkinManager.instance.lookAudioTimes < 15)
        {
            if (facebook.activeSelf == true)
            {
                UnlockSocialMedia(14, 0);
                buyBtn.SetActive(false);
                useBtn.SetActive(true);
                facebook.SetActive(false);
                SetAsCancel();
            }
            twitter_Times.text = "<color=White>" + SkinManager.instance.lookAudioTimes + "</color>/" + 15;
           
        }
        else
        {
            if (twitter.activeSelf == true)
            {
                UnlockSocialMedia(13, 0);
                buyBtn.SetActive(false);
                useBtn.SetActive(true);
                twitter.SetActive(false);
                SetAsCancel();
            }            
        }
    }

    /// <summary>
    /// Hides the three social buttons first. For a social-reward skin with isAds_GG0 off, buyBtn is
    /// replaced by the matching social object, so later buyBtn calls show or hide that object
    /// instead, and the item moves to the front of its parent.
    /// </summary>
    public void Fill (Skin _skin, SkinType _type, int id, int _cost, string levelNumber) {
		
        youtube.SetActive(false);
        facebook.SetActive(false);
        twitter.SetActive(false);

		skin = _skin;

		if (skin.isSocialReward && !MyAdsManager._instance.isAds_GG0) {
			if (skin.socialMedia == SocialMedias.youtube)
				this.buyBtn = this.youtube;

			if (skin.socialMedia == SocialMedias.facebook)
				this.buyBtn = this.facebook;


			if (skin.socialMedia == SocialMedias.twitter)
				this.buyBtn = this.twitter;

			transform.SetAsFirstSibling();
		}

        type = _type;
        skinId = id;
        cost = _cost;
        coinTxt.text = cost.ToString();
        levelTxt.text = levelNumber + " 级";

        useBtn.SetActive(false);
        cancelBtn.SetActive(false);
        buyBtn.SetActive(false);
        lockedBtn.SetActive(false);

        kafa.sprite = skin.Kafa;
        boynuz2.sprite = boynuz1.sprite = skin.Boynuz;
        govde4.sprite = govde3.sprite = govde2.sprite = govde1.sprite = skin.Govde;
        kuyruk.sprite = skin.Kuyruk;

        // Unlock strings are searched for the id wrapped in underscores, so id 1 does not match
        // inside _12_. Veteran skins show use or locked, primitive ones show use or buy, and other
        // types show none of these buttons.
        if (type == SkinType.veteran)
        {
            if (Items.unlockedExperienceSkins.Contains("_" + skinId.ToString() + "_"))
            {
                useBtn.SetActive(true);
            }
            else
            {
                lockedBtn.SetActive(true);
            }
        }
        else if (type == SkinType.primitive)
        {
            if (Items.unlockedPrimativeSkins.Contains("_" + skinId.ToString() + "_"))
            {
                useBtn.SetActive(true);
                buyBtn1.SetActive(false);
            }
            else
            {
                buyBtn.SetActive(true);
            }
        }
    }

    /// <summary>
    /// SetAsUse and SetAsCancel each leave exactly one of the five state buttons visible.
    /// </summary>
    public void SetAsUse () {
        useBtn.SetActive(true);
        cancelBtn.SetActive(false);
        buyBtn.SetActive(false);
		buyBtn1.SetActive(false);
        lockedBtn.SetActive(false);
    }

    public void SetAsCancel () {
        useBtn.SetActive(false);
        cancelBtn.SetActive(true);
        buyBtn.SetActive(false);
        buyBtn1.SetActive(false);
        lockedBtn.SetActive(false);
    }

    public void Select () {
        SkinManager.instance.ChangeMySkin(skinId,(int)type);
        isCanPlayButSou = true;
    }

    public void Cancel () {
        SkinManager.instance.CancelMySkin();
        isCanPlayButSou = true;
    }

    public void Buy () {
        Debug.Log("youtube1 id "+  skinId);
        Debug.Log("youtube1 type " + (int)type);
        SkinManager.instance.BuySkin (this);
        isCanPlayButSou = true;
    }

    /// <summary>
    /// All three social handlers make the same SetRewardAdsVideo(4) request and differ only in
    /// their log text.
    /// </summary>
    public void OpenYoutube () {
        Debug.Log("youtube id "+ skinId);
        Debug.Log("youtube type " + (int)type);
        isCanPlayButSou = true;
        MyAdsManager._instance.SetRewardAdsVideo(4);
    }
    public void OpenFacebook()
    {
        Debug.Log("fscebook id " + skinId);
        Debug.Log("facebook type " + (int)type);
        isCanPlayButSou = true;
        MyAdsManager._instance.SetRewardAdsVideo(4);
    }
    public void OpenTwitter()
    {
        Debug.Log("twitter id " + skinId);
        Debug.Log("twitter type " + (int)type);
        isCanPlayButSou = true;
        MyAdsManager._instance.SetRewardAdsVideo(4);
    }

    private void UnlockSocialMedia () {
        // Appends the id and an underscore to the underscore-delimited list that Fill searches,
        // then equips the skin and logs the unlock.
        Items.unlockedPrimativeSkins += skinId + "_";
        SkinManager.instance.ChangeMySkin(skinId , (int) type);

        AnalyticLogManager.UnlockPremiumSkin(skinId);

    }
    /// <summary>
    /// Works like the overload above but takes an explicit id and type; Update passes type 0.
    /// </summary>
    private void UnlockSocialMedia(int skinID, int type)
    {
        Items.unlockedPrimativeSkins += skinID + "_";
        SkinManager.instance.ChangeMySkin(skinID, type);
        AnalyticLogManager.UnlockPremiumSkin(skinID);
    }
}

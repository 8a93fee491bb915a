/*
 * Drives the game's menu and in-game UI from one singleton component that other scripts reach
 * through the static instance. Start sets up the main menu and schedules a loading panel.
 * SetStartGameUI and SetEndGameUI swap between the in-game and main-menu panels, refreshing
 * booster counts from Items each time. Booster purchase, use and rewarded-video grants all change
 * the counts in Items, then call SetBoostersBtn. SetBoostersBtn runs DealOpenBoostersBuyPop, which
 * keeps a per-booster daily video counter and its date stamp in PlayerPrefs. XP popups and the
 * earned-XP animation read skin data from SkinManager and hand progress display back to XpManager.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;

public class GUiManager : MonoBehaviour
{
    public GameObject mainMenuPanel;
    public GameObject InGameMenuPanel;
    public GameObject videoButton;
    public GameObject loadingPanel;
    public GameObject healthHit;
    public GameObject coinInterface;
    public GameObject earndCoinPopUp;
    public GameObject coinBuyPanel;
    public Text scoreInGameTxt;
    public Text maxScoreInGameTxt;
    public Text higheScoreEndGameTxt;
    public Text coinCountTxt;
    public GameObject statisticsPopUp;
    public Text eatenMass;
    public Text eatenEnemy;
    public Text survivalTime;
    public Text yourScore;
    public GameObject doubleXpPopup;
    public GameObject earnedXpAnimGo;
    public Text earnedXPTxtOnDoublePopup;
    public Text yesDoubleXpTxt;
    public Text noDoubleXpTxt;

    public Text currentInterXpText;
    public Text nextXpLevelText;
    public Text currentXpLevelText;
    public Text earnedXpAnimText;
    public Image currentInterXpProgresImage;
    public GameObject xpLevelStarImage;

    public GameObject nextSkinGos;
    public GameObject closeBtnLevelReached;
    public GameObject popUpxpLevelReached;
    public Image earnedSkinImage;
    public Image newxtXpSkinImage;
    public Text reachedXpLevelText;
    public Text rewordForNewXpLevelText;
    public Text nextXPSkinText;

    public List<Image> newSkinProgresImages;
    public Color newSkinProgresActiveColor;
    public Color newSkinProgresPassiveColor;


    public ParticleSystem coinParticleNewXpLevel;
    public ParticleSystem coinParticleEarndVideo;

    public Image kuyrukUI, govdeUI, boynuz1UI, boynuz2UI, kafaUI;

    public Text ghostBoosterCountTxtInGame, growBoosterCountTxtInGame;
    public Text ghostBoosterCountTxtInMain, ghostBoosterCountTxtInPopUp;
    public Text growBoosterCountTxtInMain, growBoosterCountTxtInpoUp;
    public Image ghostBoosterTimeImage, growBoosterTimeImage;


    public GameObject ghostBuyBtn, growBuyBtn;
    public GameObject lookAudio_GhostBut, lookAudio_GrowBut;
    /// <summary>
    /// Assigned in Awake, so it is usable from other scripts' Start but not from Awake calls that
    /// run earlier; if two managers exist, the last one to wake wins.
    /// </summary>
    public static GUiManager instance;


    public Text lookAudio_BoosterDec; //观看视频
    public Text lookAudioTimes_Ghost; //剩余
    public Text lookAudio_GrowDec;  //观看视频
    public Text lookAudioTimes_Grow; //剩余
    /// <summary>
    /// PlayerPrefs keys for the daily video counters; each is also appended to signDataSave to form
    /// the key of that counter's date stamp.
    /// </summary>
    public string getTimes_GhostSave = "GetTimes_GhostSave";
    public string getTimes_GrowSave = "GetTimes_GrowSave";
    /// <summary>
    /// Overwritten from PlayerPrefs through the ref parameter each time DealOpenBoostersBuyPop
    /// runs, so values set elsewhere do not survive the next SetBoostersBtn call.
    /// </summary>
    public int getTime_Ghost;
    public int getTime_Grow;
    string signDataSave = "SignDataSave";
    DateTime today;
    DateTime signData;
    void Awake()
    {

        instance = this;
        // Captured once at wake-up, so every same-day comparison uses the launch time rather than
        // the current clock.
        today = DateTime.Now;
    }

    // Use this for initialization
	void Start () {

        // Runs before the count texts are filled, and also triggers MyAdsManager.PlayCommonInsert
        // at startup.
        SetBoostersBtn();
        growBoosterCountTxtInMain.text = growBoosterCountTxtInpoUp.text = Items.doubleGrowBoosterYouHave.ToString();
        ghostBoosterCountTxtInMain.text = ghostBoosterCountTxtInPopUp.text = Items.ghostBoosterYouHave.ToString();

        earndCoinPopUp.SetActive(false);
        doubleXpPopup.SetActive(false);
        statisticsPopUp.SetActive(false);

        higheScoreEndGameTxt.text = Items.bestScore.ToString();

        mainMenuPanel.SetActive(true);

        coinInterface.SetActive(SkinManager.instance.useSkinManager);

        Items.coinCountPlayerHas = Items.coinCountPlayerHas;

        InGameMenuPanel.SetActive(false);
        // The loading panel appears 3 seconds after start and ShowLoadingPanel closes it 3 seconds
        // later, so it is visible from about 3 s to 6 s.
        Invoke("ShowLoadingPanel", 3f);
	}


    void Update()
    {
        // Checked every frame, so while this flag is true it overrides the video buttons and
        // counters that SetBoostersBtn turns on.
        if(MyAdsManager._instance.isAds_GG0)
        {
            lookAudio_GhostBut.SetActive(false);
            lookAudio_GrowBut.SetActive(false);
            lookAudioTimes_Ghost.gameObject.SetActive(false);
            lookAudioTimes_Grow.gameObject.SetActive(false);
        }
    }
	
    public void SetStartGameUI()
    {
        growBoosterCountTxtInGame.text = Items.doubleGrowBoosterYouHave.ToString();
        ghostBoosterCountTxtInGame.text = Items.ghostBoosterYouHave.ToString();

        // Empties the booster timer fills so a new round does not show the previous round's
        // remaining time.
        growBoosterTimeImage.fillAmount = ghostBoosterTimeImage.fillAmount = 0f;

        coinInterface.SetActive(false);
        mainMenuPanel.SetActive(false);
        InGameMenuPanel.SetActive(true);

    }

    public void SetEndGameUI()
    {
        // Setting the state first makes UseDoubleGrowBooster and UseGhostBooster return early from
        // here on, because they require GameState.InGame.
        GameManager.instance.gameState = GameState.MainMenu;

        growBoosterCountTxtInMain.text = growBoosterCountTxtInpoUp.text = Items.doubleGrowBoosterYouHave.ToString();
        ghostBoosterCountTxtInMain.text = ghostBoosterCountTxtInPopUp.text = Items.ghostBoosterYouHave.ToString();

        coinInterface.SetActive(SkinManager.instance.useSkinManager);
        mainMenuPanel.SetActive(true);
        InGameMenuPanel.SetActive(false);
    }

    public void SetVideoButton(bool isOpen)
    {
        if (videoButton != null)
        {
            videoButton.SetActive(isOpen);
        }
    }

    public void OpenFace(){
        Application.OpenURL("https://www.facebook.com/sample-page-000/");
    }

    /// <summary>
    /// Action -> method
    /// </summary>
    #region
    void ShowLoadingPanel()
    {
        healthHit.SetActive(false);
        loadingPanel.SetActive(true);
        Invoke("CloseLoadingPanel", 3f);
    }

    void CloseLoadingPanel()
    {
        loadingPanel.SetActive(false);
    }

    /// <summary>
    /// Text is only refreshed when opening. For example, earnedXP 40 shows "+40 经验", "+80" on the
    /// double option and "+40" on the plain one.
    /// </summary>
    public void SetDoubleXpPopUp(bool open, int earnedXP = 0)
    {
        doubleXpPopup.SetActive(open);
        if (open)
        {
            earnedXPTxtOnDoublePopup.text = "+" + earnedXP.ToString() + " 经验";
            yesDoubleXpTxt.text = "+" + (earnedXP * 2).ToString();
            noDoubleXpTxt.text = "+" + earnedXP.ToString();
        }
    }

    /// <summary>
    /// A coroutine that must be started with StartCoroutine and lasts about 3.7 seconds. It scales
    /// the label in, then flies it to just below the next-level text, asks XpManager to print
    /// progress once it arrives, and hides the label at the end.
    /// </summary>
    public IEnumerator PlayEarnedXPAnim(string earnedXP)
    {
        earnedXpAnimGo.transform.localScale = Vector3.zero;
        earnedXpAnimGo.transform.localPosition = Vector3.zero;
        earnedXpAnimText.text = "+ " + earnedXP + " 经验" ;
        earnedXpAnimGo.SetActive(true);
        iTween.ScaleTo(earnedXpAnimGo, Vector3.one, 0.4f);
        yield return new WaitForSeconds(1f);
        iTween.MoveTo(earnedXpAnimGo, nextXpLevelText.transform.parent.position + new Vector3(0,-1,0), 1f);
        iTween.ScaleTo(earnedXpAnimGo, new Vector3(0.6f, 0.6f, 0.6f), 1f);
        yield return new WaitForSeconds(1.2f);
        XpManager.instance.PrintXpProgressValues();
        yield return new WaitForSeconds(1.5f);
        earnedXpAnimGo.SetActive(false);
    }

    /// <summary>
    /// Also pays a fixed 50-coin reward into Items. The skin progress works in steps of 5 levels.
    /// For reachedXpLevel 7, the next skin text is (7/5+1)*5 = 10, and remainder 2 lights the first
    /// two progress images while the other three use the passive color.
    /// </summary>
    public void ShowXpLevelReachedPopUp(int reachedXpLevel, bool withNewSkin)
    {

        xpLevelStarImage.SetActive(!withNewSkin);
        earnedSkinImage.gameObject.SetActive(withNewSkin);

        reachedXpLevelText.text = reachedXpLevel.ToString();
        int rewardCoinCount = 50;
        rewordForNewXpLevelText.text = rewardCoinCount.ToString();
        Items.coinCountPlayerHas += rewardCoinCount;
        nextXPSkinText.text = ((reachedXpLevel / 5 + 1) * 5).ToString();

        int remainedXpToNextSkin = reachedXpLevel % 5;
        // Assumes newSkinProgresImages holds at least five images.
        for (int i = 0; i < 5; i++)
        {
            if (i < remainedXpToNextSkin)
            {
                newSkinProgresImages[i].color = newSkinProgresActiveColor;
            }
            else
            {
                newSkinProgresImages[i].color = newSkinProgresPassiveColor;
            }
        }

        // The next-skin sprite is taken from index reachedXpLevel/5. At level 10 that is index 2,
        // and with a new skin the earned sprite is index 10/5-1 = 1.
        if (Items.currentXpLevel / 5 < SkinManager.instance.skinsVeteran.Count)
        {
            newxtXpSkinImage.sprite = SkinManager.instance.skinsVeteran[(reachedXpLevel / 5)].Kafa;
        }

        if (withNewSkin)
            earnedSkinImage.sprite = SkinManager.instance.skinsVeteran[(reachedXpLevel / 5) - 1].Kafa;

        if (reachedXpLevel >= 100)
        {
            nextSkinGos.SetActive(false);
        }

        // The close button stays hidden until PlayCoinParticle runs one second later, so the popup
        // cannot be dismissed before the coin effect starts.
        closeBtnLevelReached.SetActive(false);
        popUpxpLevelReached.SetActive(true);
        Invoke("PlayCoinParticle", 1f);
    }

    void PlayCoinParticle()
    {
		Debug.Log("2020------GUiManager-PlayCoinParticle");

        coinParticleNewXpLevel.Play();
        closeBtnLevelReached.SetActive(true);
    }

    public void SetSkinButtonUI(Skin skin)
    {
        kafaUI.sprite = skin.Kafa;
        // Both Boynuz images share the skin's single Boynuz sprite.
        boynuz1UI.sprite = boynuz2UI.sprite = skin.Boynuz;
        govdeUI.sprite = skin.Govde;
        kuyrukUI.sprite = skin.Kuyruk;
    }

    public void AfterEarnCoinWithVideo()
    {
		Debug.Log("2020------GUiManager-AfterEarnCoinWithVideo");

        earndCoinPopUp.SetActive(true);
    }

    public void PlayEatAudio()
    {
    }

    #endregion



    #region Booster METHOD
    /// <summary>
    /// Does nothing when none are owned, when not in GameState.InGame, or when the booster is
    /// already active. Otherwise the player applies it before the count drops and the in-game label
    /// updates.
    /// </summary>
    public void UseDoubleGrowBooster()
    {
        if(Items.doubleGrowBoosterYouHave <= 0
           || GameManager.instance.gameState != GameState.InGame
           ||GameManager.instance.myPlayer.isUsingDoubleGrowBooster)
        {
            return;
        }
        GameManager.instance.myPlayer.UseDoubleGrowBooster();
        Items.doubleGrowBoosterYouHave--;
        growBoosterCountTxtInGame.text = Items.doubleGrowBoosterYouHave.ToString();
    }

    public void UseGhostBooster()
    {
        if (Items.ghostBoosterYouHave <= 0
           || GameManager.instance.gameState != GameState.InGame
           || GameManager.instance.myPlayer.isUsingGhostBooster)
        {
            return;
        }
        GameManager.instance.myPlayer.UseGhostBooster();
        Items.ghostBoosterYouHave--;

        ghostBoosterCountTxtInGame.text = Items.ghostBoosterYouHave.ToString();
    }

    /// <summary>
    /// Costs 50 coins. Without enough coins, nothing changes and the current Android activity's
    /// showToast method is called through JNI instead.
    /// </summary>
    public void BuyDoubleGrowBooster()
    {
        if (Items.coinCountPlayerHas >= 50)
        {
            Items.coinCountPlayerHas -= 50;
            Items.doubleGrowBoosterYouHave += 1;
            growBoosterCountTxtInMain.text = growBoosterCountTxtInpoUp.text = Items.doubleGrowBoosterYouHave.ToString();

            AnalyticLogManager.GrowBoosterBuy();
            SetBoostersBtn();
        }
        else
        {
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject currActivity = jc.GetStatic<AndroidJavaObject>("currentActivity");
            currActivity.Call<String>("showToast", 0);
        }
    }

    public void BuyGhostBooster()
    {
        if (Items.coinCountPlayerHas >= 50)
        {
            Items.coinCountPlayerHas -= 50;
            Items.ghostBoosterYouHave += 1;
            ghostBoosterCountTxtInMain.text = ghostBoosterCountTxtInPopUp.text = Items.ghostBoosterYouHave.ToString();

            AnalyticLogManager.GhostBoosterBuy();
            SetBoostersBtn();
		}
		else
		{
			AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject currActivity = jc.GetStatic<AndroidJavaObject>("currentActivity");
			currActivity.Call<String>("showToast", 0);
		}
    }
    //请求广告试用
    public void OnLookAudioGetGhost()
    {
        // Only requests the rewarded video with argument 5. The booster itself is granted by
        // GetGhostDeal.
        MyAdsManager._instance.SetRewardAdsVideo(5);
    }
    /// <summary>
    /// Grants one ghost booster without charging coins, logging the same analytics event as a coin
    /// purchase.
    /// </summary>
    public void GetGhostDeal()
    {
        Items.ghostBoosterYouHave += 1;
        ghostBoosterCountTxtInMain.text = ghostBoosterCountTxtInPopUp.text = Items.ghostBoosterYouHave.ToString();

        AnalyticLogManager.GhostBoosterBuy();
        SetBoostersBtn();
    }
    public void OnLookAudioGetGrow()
    {
        MyAdsManager._instance.SetRewardAdsVideo(6);
    }
    public void GetGrowDeal()
    {
        Items.doubleGrowBoosterYouHave += 1;
        growBoosterCountTxtInMain.text = growBoosterCountTxtInpoUp.text = Items.doubleGrowBoosterYouHave.ToString();

        AnalyticLogManager.GrowBoosterBuy();
        SetBoostersBtn();
    }
    /// <summary>
    /// Enforces a soft cap of 3 per booster. At 3 or more owned, both the coin buy button and the
    /// video option are hidden. Below 3, the daily video counter is loaded and shown. Every call
    /// also triggers MyAdsManager.PlayCommonInsert, including after each purchase or grant.
    /// </summary>
    public void SetBoostersBtn()
    {
        MyAdsManager._instance.PlayCommonInsert();

        if (Items.ghostBoosterYouHave >= 3)
        {
            ghostBuyBtn.SetActive(false);
            lookAudio_GhostBut.SetActive(false);
            lookAudioTimes_Ghost.gameObject.SetActive(false);
        }
        else
        {
            ghostBuyBtn.SetActive(true);
            lookAudio_GhostBut.SetActive(true);
            lookAudioTimes_Ghost.gameObject.SetActive(true);
            DealOpenBoostersBuyPop(ref this.getTime_Ghost, getTimes_GhostSave, lookAudio_BoosterDec, lookAudioTimes_Ghost);
            if (this.getTime_Ghost>=3)
            {
                // Only the Button component is disabled, so the video button stays visible but
                // stops responding once three daily views are used.
                lookAudio_GhostBut.GetComponent<Button>().enabled = false;
            }
        }

        if (Items.doubleGrowBoosterYouHave >= 3)
        {
            growBuyBtn.SetActive(false);
            lookAudio_GrowBut.SetActive(false);
            lookAudioTimes_Grow.gameObject.SetActive(false);
        }
        else
        {
            growBuyBtn.SetActive(true);
            lookAudio_GrowBut.SetActive(true);
            lookAudioTimes_Grow.gameObject.SetActive(true);
            DealOpenBoostersBuyPop(ref this.getTime_Grow, getTimes_GrowSave, lookAudio_GrowDec, lookAudioTimes_Grow);
            if (this.getTime_Grow >= 3)
            {
                lookAudio_GrowBut.GetComponent<Button>().enabled = false;
            }
        }

    }
    //控制购买botser弹窗
    public void DealOpenBoostersBuyPop(ref int getTime,string getTimeSave,Text lookAudioDec , Text lookAudioLookTimes)
    {
        // A stored count of 0 just writes a fresh date stamp. A nonzero count is reset to 0 and
        // restamped when its stored date is not today, so views used yesterday do not carry over.
        getTime = PlayerPrefs.GetInt(getTimeSave, 0);
        if (getTime == 0)
        {

            PlayerPrefs.SetString(signDataSave + getTimeSave, today.ToString());
            PlayerPrefs.SetInt(getTimeSave, getTime);
        }
        else
        {
            // A missing stamp falls back to DateTime.MinValue, which is never the same day as
            // today and so resets the counter.
            signData = DateTime.Parse(PlayerPrefs.GetString(signDataSave + getTimeSave, DateTime.MinValue.ToString()));

            if (!IsSameDay(signData, today))
            {
                getTime = 0;

                PlayerPrefs.SetString(signDataSave + getTimeSave, today.ToString());
                PlayerPrefs.SetInt(getTimeSave, getTime);
            }

        }
        // Shows the remaining daily views out of 3. For example, a count of 1 displays "剩余（2/3)".
        // At 3 or more, the come-back-tomorrow text replaces it and the remaining-count label is
        // hidden.
        if (getTime < 3)
        {
            lookAudioDec.text = "观看视频";
            lookAudioLookTimes.text = "剩余（" + (3 - getTime) + "/3)";

            

        }
        else
        {
            lookAudioDec.text = "明天再来\n\t\t看吧！";
            lookAudioLookTimes.gameObject.SetActive(false);

        }

    }
    /// <summary>
    /// Compares calendar fields only, ignoring time of day. For example, 23:59 and 00:01 on the
    /// next day count as different days, and two times on the same date always match.
    /// </summary>
    public bool IsSameDay(DateTime t1, DateTime t2)
    {
        return t1.Year == t2.Year && t1.Month == t2.Month && t1.Day == t2.Day;
    }
    #endregion
}

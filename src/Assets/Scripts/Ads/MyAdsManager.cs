/*
 * Connects the game to the current Android activity for interstitial ads, rewarded videos,
 * more-games and exit screens, then applies rewards and order coins inside the game. Awake takes
 * the activity handle through AndroidJavaClass and keeps it in _jo for later calls. A shared
 * isCanPlayVideo flag works as a cooldown: showing an interstitial or granting a rewarded video
 * clears it, and ResetTimeGG sets it back after 60, 10 or 5 seconds, chosen by which isAds_GG flag
 * is set. Rewarded handlers change coins, boosters or game state, save counters to PlayerPrefs and
 * count every watched video in SkinManager.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MyAdsManager : MonoBehaviour
{
    public static MyAdsManager _instance;

    AndroidJavaClass _jc;
    AndroidJavaObject _jo;

    public GameObject freeCoin_But;
    public GameObject certainStart_But;
    public GameObject doubleXP_But;
    public GameObject moreVideoPop;
    public GameObject moreGameBtn;
    public GameObject moreGameBtn_1;
    public Text freeCashTime_Text;
    public int fistOpenVal;
    float startHitTime;
    public int totalTime;
    public float scondTime;
    public bool isAds_GG0;
    public bool isAds_GG1;
    public bool isAds_GG2;
    public bool isAds_GG3;
    public bool isCanPlayVideo;
    public bool isCanshowInsert;
    public string firstOpenFreeCoin = "FirstOpenFreeCoin";

    void Awake()
    {
        _instance = this;
        isCanPlayVideo = true;
        // _jo is set here and reused by CommonInsertAds, MoreGames and ExitAds, so Awake has to
        // run before any of them.
        _jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        _jo = _jc.GetStatic<AndroidJavaObject>("currentActivity");

        _jo.Call("GetAdNum");
        _jo.Call("PaySelectAds");

        // Starts on the 5-second cooldown tier; GetJudgmentNumberAds can add the 10-second tier,
        // which wins wherever tiers are checked in order.
        isAds_GG3 = true;

    }
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

        if (Input.GetKeyDown(KeyCode.Escape) && GameManager.instance.gameState == GameState.MainMenu)
        {
            // With isAds_GG2 and isAds_GG3 both true, this block clears isCanPlayVideo first, so
            // the next one is skipped and the cooldown is 10 seconds; ExitAds runs either way.
            if (isAds_GG2 && isCanPlayVideo)
            {
                CommonInsertAds();
                isCanPlayVideo = false;
                StartCoroutine(ResetTimeGG(10));
            }

            if (isAds_GG3 && isCanPlayVideo)
            {
                CommonInsertAds();
                isCanPlayVideo = false;
                StartCoroutine(ResetTimeGG(5));
            }
            ExitAds();
        }

        // Runs every frame in every game state and drives the free-coin button timer.
        CountDown();

    }

    /// <summary>
    /// 监听是否进入后台
    /// </summary>
    /// <param name="focus"></param>
    public void OnApplicationFocus(bool focus)
    {
        if (focus)
        {
            Debug.Log("进入前台----");
            float currentTime = Time.realtimeSinceStartup;
            float between = currentTime - startHitTime;
        }
        else
        {
            Debug.Log("进入后台");
            //记录当前系统运行时间 
            startHitTime = Time.realtimeSinceStartup;
        }
    }



    /// <summary>
    /// 插屏判断
    /// </summary>
    public void PlayCommonInsert()
    {
        // Tiers are tested from longest to shortest cooldown, and the first match clears
        // isCanPlayVideo, so at most one interstitial is requested per call.
        if (isAds_GG1 && isCanPlayVideo)
        {
            CommonInsertAds();
            isCanPlayVideo = false;
            StartCoroutine(ResetTimeGG(60));
        }

        if (isAds_GG2 && isCanPlayVideo)
        {
            CommonInsertAds();
            isCanPlayVideo = false;
            StartCoroutine(ResetTimeGG(10));
        }

        if (isAds_GG3 && isCanPlayVideo)
        {
            CommonInsertAds();
            isCanPlayVideo = false;
            StartCoroutine(ResetTimeGG(5));
        }


    }



    /// <summary>
    /// Several of these coroutines can run at once; whichever finishes first sets the flag back to
    /// true.
    /// </summary>
    public IEnumerator ResetTimeGG(float t)
    {
        yield return new WaitForSeconds(t);
        isCanPlayVideo = true;
    }


    /// <summary>
    /// 奖励广告和插屏广告判断
    /// </summary>
    public void IncentiveAndNon()
    {
        // Starts the cooldown without showing anything, so PlayCommonInsert stays blocked right
        // after a rewarded video; else-if lets the highest set tier decide.
        if (isAds_GG1)
        {
            isCanPlayVideo = false;
            StartCoroutine(ResetTimeGG(60));
        }
        else if (isAds_GG2)
        {
            isCanPlayVideo = false;
            StartCoroutine(ResetTimeGG(10));
        }
        else if (isAds_GG3)
        {
            isCanPlayVideo = false;
            StartCoroutine(ResetTimeGG(5));
        }

    }

    /// <summary>
    /// 先使用第2套，设置判断GG_1，GG_2参数
    /// </summary>
    /// <param name="adsNum"></param>
    public void GetJudgmentNumberAds(string adsNum)
    {
        // Turns on the 10-second tier, which outranks the 5-second tier set in Awake.
        isAds_GG2 = true;
    }

    /// <summary>
    /// 播放奖励视频
    /// </summary>
    /// <param name="adsTypeNum"></param>
    public void SetRewardAdsVideo(int adsTypeNum)
    {
        Debug.Log("2020------MyAdsManager----" + adsTypeNum);
        //激励视频
        AndroidJavaObject jo = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");
        string str = jo.Call<string>("showReward", adsTypeNum);
        // Only the exact string "true" counts as a finished video; anything else, including null,
        // grants nothing.
        if (str != "true")
        {
            return;
        }


        // Numbers 1 to 7 pick the handler, and any other number grants nothing; the string passed
        // is only logged by each handler.
        if (adsTypeNum == 1)
        {
            AddFreeCoins("25");
        }
        if (adsTypeNum == 2)
        {
            CertainLengthStart("2");
        }
        if (adsTypeNum == 3)
        {
            DoubleReward("3");
        }
        if (adsTypeNum == 4)
        {
            AddAudioTimes("4");
        }
        if (adsTypeNum == 5)
        {
            GetGhost("5");
        }
        if (adsTypeNum == 6)
        {
            GetGrow("6");
        }
        if (adsTypeNum == 7)
        {
            Resurgence("7");
        }


    }

    /// <summary>
    /// 获取视频奖励
    /// </summary>
    public void AddFreeCoins(string reward)
    {
        Debug.Log("免费蛇币" + reward);
        GameManager.instance.guiManager.coinParticleEarndVideo.Play();
        Items.coinCountPlayerHas += 25;
        StartCoroutine(closeMoreVideoPop());
        IncentiveAndNon();
        // Starts a 120-second cooldown: CountDown shows the seconds left and re-enables the dimmed
        // button once totalTime reaches 0.
        totalTime = 120;
        freeCashTime_Text.gameObject.SetActive(true);
        freeCoin_But.GetComponent<CanvasGroup>().alpha = 0.3f;
        freeCoin_But.GetComponent<Button>().enabled = false;

        // Every rewarded handler raises this shared watched-video count and saves it at once, so
        // the count survives restarts.
        SkinManager.instance.lookAudioTimes++;
        PlayerPrefs.SetInt(SkinManager.instance.lookAudioTimesSave, SkinManager.instance.lookAudioTimes);
    }
    IEnumerator closeMoreVideoPop()
    {
        yield return new WaitForSeconds(1);
        moreVideoPop.SetActive(false);
    }
    /// <summary>
    /// 过2分钟后开启获取
    /// </summary>
    public void CountDown()
    {
        if (totalTime > 0)
        {
            scondTime += Time.deltaTime;
            // One second comes off each time at least 1 s has built up, and the leftover fraction
            // is dropped: 1.02 s still counts as one.
            if(scondTime >= 1)
            {
                totalTime--;
                scondTime = 0;
            }
            freeCashTime_Text.text = "领取时间剩余：\n" + totalTime + "秒";
        }
        else
        {
            // While totalTime is 0, this branch runs every frame and keeps the button fully
            // visible and enabled.
            freeCashTime_Text.gameObject.SetActive(false);
            freeCoin_But.GetComponent<CanvasGroup>().alpha = 1;
            freeCoin_But.GetComponent<Button>().enabled = true;
        }
    }


    /// <summary>
    /// 满足一定长度开始本局游戏
    /// </summary>
    public void CertainLengthStart(string reward)
    {
        Debug.Log("一定长度开始游戏" + reward);
        GameManager.instance.StartGame(true);
        // Re-arms the revive for the new round; Resurgence clears it again once used.
        GameManager.instance.isCanResurgence = true;

        IncentiveAndNon();

        SkinManager.instance.lookAudioTimes++;
        PlayerPrefs.SetInt(SkinManager.instance.lookAudioTimesSave, SkinManager.instance.lookAudioTimes);

    }

    /// <summary>
    /// 双倍经验奖励
    /// </summary>
    public void DoubleReward(string reward)
    {
        Debug.Log("双倍经验奖励" + reward);
        XpManager.instance.CalculateXPlevel(true);

        IncentiveAndNon();

        SkinManager.instance.lookAudioTimes++;
        PlayerPrefs.SetInt(SkinManager.instance.lookAudioTimesSave, SkinManager.instance.lookAudioTimes);
    }

    /// <summary>
    /// 视频累计奖励
    /// </summary>
    public void AddAudioTimes(string reward)
    {
        Debug.Log("视频累计奖励" + reward);

        IncentiveAndNon();

        SkinManager.instance.lookAudioTimes++;
        PlayerPrefs.SetInt(SkinManager.instance.lookAudioTimesSave, SkinManager.instance.lookAudioTimes);
    }

    /// <summary>
    /// 获取幽灵道具
    /// </summary>
    public void GetGhost(string reward)
    {
        Debug.Log("幽灵道具奖励" + reward);

        GUiManager.instance.getTime_Ghost++;
        PlayerPrefs.SetInt(GUiManager.instance.getTimes_GhostSave, GUiManager.instance.getTime_Ghost);
        GUiManager.instance.GetGhostDeal();
        // The counter is passed by ref together with its PlayerPrefs key and UI, so
        // DealOpenBoostersBuyPop can read or change it in place.
        GUiManager.instance.DealOpenBoostersBuyPop(ref GUiManager.instance.getTime_Ghost, GUiManager.instance.getTimes_GhostSave, GUiManager.instance.lookAudio_BoosterDec, GUiManager.instance.lookAudioTimes_Ghost);

        // After the third ghost reward its video button is disabled; GetGrow uses the same limit
        // of 3.
        if (GUiManager.instance.getTime_Ghost >= 3)
        {
            GUiManager.instance.lookAudio_GhostBut.GetComponent<Button>().enabled = false;
        }

        IncentiveAndNon();

        SkinManager.instance.lookAudioTimes++;
        PlayerPrefs.SetInt(SkinManager.instance.lookAudioTimesSave, SkinManager.instance.lookAudioTimes);
    }

    /// <summary>
    /// 获取2倍发育速度
    /// </summary>
    public void GetGrow(string reward)
    {
        Debug.Log("2倍发育速度奖励" + reward);

        GUiManager.instance.getTime_Grow++;
        PlayerPrefs.SetInt(GUiManager.instance.getTimes_GrowSave, GUiManager.instance.getTime_Grow);
        GUiManager.instance.GetGrowDeal();
        GUiManager.instance.DealOpenBoostersBuyPop(ref GUiManager.instance.getTime_Grow, GUiManager.instance.getTimes_GrowSave, GUiManager.instance.lookAudio_GrowDec, GUiManager.instance.lookAudioTimes_Grow);
        if (GUiManager.instance.getTime_Grow >= 3)
        {
            GUiManager.instance.lookAudio_GrowBut.GetComponent<Button>().enabled = false;
        }

        IncentiveAndNon();

        SkinManager.instance.lookAudioTimes++;
        PlayerPrefs.SetInt(SkinManager.instance.lookAudioTimesSave, SkinManager.instance.lookAudioTimes);
    }


    /// <summary>
    /// 复活奖励
    /// </summary>
    public void Resurgence(string reward)
    {
        Debug.Log("复活奖励" + reward);
        GameManager.instance.Resurgence(true);
        GameManager.instance.isCanResurgence = false;
        GameManager.instance.resurgencePopUp.SetActive(false);
        IncentiveAndNon();
        SkinManager.instance.lookAudioTimes++;
        PlayerPrefs.SetInt(SkinManager.instance.lookAudioTimesSave, SkinManager.instance.lookAudioTimes);
    }

    /// <summary>
    /// 要付费的添加道具
    /// </summary>
    /// <param name="id"></param>
    /// <param name="price"></param>
    /// <param name="propName"></param>
    public void PayProp(int id, float price, string propName)
    {
        Debug.Log("id=" + id + "------price=" + price + "------propName=" + propName);
        // Adds a flat 1000 coins whatever id, price or propName hold; those values are only
        // logged.
        Items.coinCountPlayerHas += 1000;
    }

    /// <summary>
    /// 实例化2号原生广告
    /// </summary>
    public void CommonInsertAds()
    {

        // The first call only sets isCanshowInsert and shows nothing; later calls ask the activity
        // to show the ad, while callers start the cooldown in both cases.
        if (isCanshowInsert)
        {
            Debug.Log("播放原生广告-----");
            _jo.Call("ShowAdsGG");
        }
        else
        {
            isCanshowInsert = true;
        }
        
    }

    /// <summary>
    /// 订单池不够
    /// </summary>
    public void OnPayReissueAds(string reward)
    {
        // Both order callbacks pass the same code string on to GivePayProp.
        GivePayProp(reward);
    }

    /// <summary>
    /// 成功回调
    /// </summary>
    public void GetAdsClickCallBack(string reward)
    {
        Debug.Log("相应订单payID" + reward);
        GivePayProp(reward);
    }


    /// <summary>
    /// 发放奖品
    /// </summary>
    public void GivePayProp(string s)
    {
        // Codes "0" to "5" map to fixed coin amounts from 600 to 56000, so "2" adds 4200; any
        // other string, including null, adds nothing.
        if (s == "0")
        {
            //初创期
            Items.coinCountPlayerHas += 600;
            return;
        }
        if (s == "1")
        {
            //涨势期5元
            Items.coinCountPlayerHas += 1300;
            return;
        }
        if (s == "2")
        {
            //活跃期3-4元
            Items.coinCountPlayerHas += 4200;
            return;
        }
        if (s == "3")
        {
            //成长期
            Items.coinCountPlayerHas += 9500;
            return;
        }
        if (s == "4")
        {
            //进阶期6元
            Items.coinCountPlayerHas += 20000;
            return;
        }
        if (s == "5")
        {
            //成熟期12-18
            Items.coinCountPlayerHas += 56000;
            return;
        }

    }


    /// <summary>
    /// 更多游戏
    /// </summary>
    public void MoreGames()
    {

        _jo.Call("MoreGame");
    }

    /// <summary>
    /// 退出游戏
    /// </summary>
    public void ExitAds()
    {
        // Hands the exit to the activity; SureExitGame is the path that quits Unity.
        _jo.Call("ExitGame");
    }

    /// <summary>
    /// 原生退出游戏
    /// </summary>
    public void SureExitGame(bool s)
    {
        Debug.Log("确认退出" + s);
        // Quits whatever s holds; the value is only logged.
        Application.Quit();
    }
}

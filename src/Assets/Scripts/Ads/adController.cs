/*
 * Times ads and runs the rewarded-video flow from a MonoBehaviour reached through the static
 * current field. Start initializes the ad SDK, starts the first cooldown, registers a listener
 * that updates the video button and fetches a rewarded ad. The timeCheck flag gates showAd:
 * timeCheckStart clears it and schedules timeCheckActivate by Invoke after a delay in seconds. The
 * coin, double-mass and double-XP buttons pass reward codes 1, 2 and 3 to MyAdsManager.
 */
using System;
using GameAnalyticsSDK;
using UnityEngine;
using Heyzap;

public class adController : MonoBehaviour
{

    [HideInInspector]
    public static adController current;
    /// <summary>
    /// Delays in seconds for Invoke: 50 before the first showAd passes, 115 after each pass or
    /// completed rewarded video.
    /// </summary>
    int startGameDelayTime = 50;
    int ad2adDelayTime = 115;
    int afterIncentivizedDelay = 115;
    int afterIncentivizedDelayForIncentivized = 115;
    int gameStartCounter;
    [HideInInspector]
    public bool timeCheck;
    [HideInInspector]
    public bool timeCheckForIncentivized = true;
    [HideInInspector]
    public bool showAds = true;

    /// <summary>
    /// Run and then cleared in onIncentivizedAdSuccess, so a set callback fires at most once.
    /// </summary>
    private Action adSuccess = null;

    // Use this for initialization
    void Awake()
    {
        // Awake runs before any Start, so other scripts' Start methods can already use current.
        current = this;
    }

    void Start()
    {

        HeyzapAds.Start("YOUR_HEYZAP_PUBLISHER_ID", HeyzapAds.FLAG_NO_OPTIONS);
        timeCheckStart(startGameDelayTime);

        HZIncentivizedAd.AdDisplayListener listener = delegate (string adState, string adTag)
        {
            if (adState.Equals("incentivized_result_complete"))
            {
                onIncentivizedAdSuccess();
                GameManager.instance.guiManager.SetVideoButton(true);
            }
            if (adState.Equals("incentivized_result_incomplete"))
            {
                GameManager.instance.guiManager.SetVideoButton(true);
            }
            if (adState.Equals("available"))
            {
                GameManager.instance.guiManager.SetVideoButton(true);
            }
        };
        timeCheckForIncentivized = true;

        HZIncentivizedAd.SetDisplayListener(listener);
        fetchIncentivizedAd();

    }

    public void onGameStart()
    {
    }


    public void timeCheckStart(int delayTime)
    {
        timeCheck = false;
        // Cancelling first keeps a single pending activation, so a repeated call pushes the
        // deadline back instead of stacking timers.
        CancelInvoke("timeCheckActivate");
        Invoke("timeCheckActivate", delayTime);

    }

    public void timeCheckStartForIncentivized(int delayTime)
    {
        timeCheckForIncentivized = true;
    }

    void timeCheckActivate()
    {
        timeCheck = true;
    }

    void timeCheckActivateForIncentivized()
    {
        timeCheckForIncentivized = true;
    }

    public void showAd()
    {
        // Passes only once the cooldown has elapsed and the no-ads flag is off; each pass restarts
        // a 115-second cooldown.
        if (timeCheck && !Items.IsNoAds)
        {
            timeCheckStart(ad2adDelayTime);
        }
    }

    public void fetchIncentivizedAd()
    {
        // An already loaded ad is not fetched again.
        if (!HZIncentivizedAd.IsAvailable())
        {
            HZIncentivizedAd.Fetch();
        }
    }

    public bool isIncentivizedAvailable()
    {
        return HZIncentivizedAd.IsAvailable();
    }

    public void ShowIncentivizedAd()
    {
        // The request is logged even when no ad is ready; the button is disabled only if an ad is
        // shown.
        AnalyticLogManager.VideoRequestTotal();
        if (HZIncentivizedAd.IsAvailable())
        {
            GameManager.instance.guiManager.SetVideoButton(false);
            HZIncentivizedAd.Show();
        }

    }

    public void onIncentivizedAdSuccess()
    {
        timeCheckStart(afterIncentivizedDelay);
        // Each completion doubles this, e.g. 115, then 230, then 460.
        afterIncentivizedDelayForIncentivized = afterIncentivizedDelayForIncentivized * 2;
        if (adSuccess != null)
        {
            adSuccess.Invoke();
            adSuccess = null;
        }
        // The button ends matching whether another rewarded ad is ready.
        if (isIncentivizedAvailable())
        {
            GameManager.instance.guiManager.SetVideoButton(true);
            return;
        }
        GameManager.instance.guiManager.SetVideoButton(false);

    }
    /// <summary>
    /// 调用unity播放视频广告,用于Double mass按钮
    /// </summary>
    public void ShowIncentivizedAdForDoubleMass()
    {
        MyAdsManager._instance.SetRewardAdsVideo(2);
        AnalyticLogManager.VideoForDoubleMassStart();

        Debug.Log("2020-------adController--ShowIncentivizedAdForDoubleMass");
    }
    /// <summary>
    /// 双倍经验按钮
    /// </summary>
    public void ShowIncentivizedAdForDoubleXP()
    {
        MyAdsManager._instance.SetRewardAdsVideo(3);
        AnalyticLogManager.VideoForXPbooster();
        Debug.Log("2020-------adController--ShowIncentivizedAdForDoubleXP");
    }


    public void OnOPenEarndCoinPopUp()
    {
        // On first open the stored counter is 0, so it is saved as 1 with no ad; later opens play
        // the common insert ad.
        MyAdsManager._instance.fistOpenVal = PlayerPrefs.GetInt(MyAdsManager._instance.firstOpenFreeCoin, 0);

        if (MyAdsManager._instance.fistOpenVal == 0)
        {
            MyAdsManager._instance.fistOpenVal++;
            PlayerPrefs.SetInt(MyAdsManager._instance.firstOpenFreeCoin, MyAdsManager._instance.fistOpenVal);
        }
        else
        {
            MyAdsManager._instance.PlayCommonInsert();
        }

        // Without a ready rewarded video the popup is closed and nothing is logged.
        if (!isIncentivizedAvailable())
        {
            GameManager.instance.guiManager.earndCoinPopUp.SetActive(false);
            return;
        }
        GameManager.instance.guiManager.AfterEarnCoinWithVideo();
        AnalyticLogManager.VideoForCoin();
    }

    public void ShowIncentivizedAdForCoin()
    {
        MyAdsManager._instance.SetRewardAdsVideo(1);
        Debug.Log("2020-------adController--ShowIncentivizedAdForCoin");
    }
    public void TestHeyzap()
    {
        Debug.Log("test heyzap");
        HeyzapAds.ShowMediationTestSuite();
    }
}

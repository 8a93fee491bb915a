/*
 * Sends GameAnalytics design events for sessions, classic-mode results, booster purchases and use,
 * rewarded videos, coin-pack clicks and buys, skin unlocks and reached levels. Most methods are
 * static one-liners that other scripts call when the event happens. Each passes either a count of
 * 1 or a measured value such as score or survive time. Event IDs are colon-separated hierarchies,
 * and some add a number as the last segment so each skin ID or level gets its own leaf.
 * ShowSkinsPanel also asks MyAdsManager for an interstitial and keeps a PlayerPrefs flag.
 */
using GameAnalyticsSDK;
using UnityEngine;

public class AnalyticLogManager : MonoBehaviour
{
    private void Start()
    {
        // Runs on each Start of this component, so SessionCount grows by one every time it starts.
        GameAnalytics.NewDesignEvent("SessionCount", 1);
    }

    public static void ClassicSurviveTime(int surviveTime)
    {
     // Sends the given time as the event value rather than a count of 1; the unit is whatever the
     // caller passes.
     GameAnalytics.NewDesignEvent("ClassicMode:SurviveTime", surviveTime);
        
    }

    public static void ClassicScore(int score)
    {
        GameAnalytics.NewDesignEvent("ClassicMode:Score", score);
    }
    public static void ClassicKillCount(int killCount)
    {
        GameAnalytics.NewDesignEvent("ClassicMode:KillCount", killCount);
    }
    public static void ClassicModeStartCount()
    {
        GameAnalytics.NewDesignEvent("ClassicMode:StartTime", 1);

    }
    public static void ClassicModeRewardedStartCount()
    {
        GameAnalytics.NewDesignEvent("ClassicMode:RewardedStartTime", 1);

    }

    public static void GrowBoosterBuy()
    {
        GameAnalytics.NewDesignEvent("Purchase:InGameItem:GrowBoosterBuy", 1);
    }
    public static void GhostBoosterBuy()
    {
        GameAnalytics.NewDesignEvent("Purchase:InGameItem:GhostBoosterBuy", 1);
    }

    public static void GrowBoosterUse()
    {
        GameAnalytics.NewDesignEvent("Purchase:InGameItem:GrowBoosterUse", 1);
    }
    public static void GhostBoosterUse()
    {
        GameAnalytics.NewDesignEvent("Purchase:InGameItem:GhostBoosterUse", 1);
    }
    public static void VideoRequestTotal()
    {
        GameAnalytics.NewDesignEvent("Rewards:VideoRequestTotal", 1);
    }
    public static void VideoForCoin()
    {
        GameAnalytics.NewDesignEvent("Rewards:VideoForCoin", 1);
        // Each of the three video events also bumps Rewards:VideoRequestTotal, so that total is
        // their sum plus any direct VideoRequestTotal calls.
        VideoRequestTotal();
    }
    public static void VideoForXPbooster()
    {
        GameAnalytics.NewDesignEvent("Rewards:VideoForXPbooster", 1);
        VideoRequestTotal();
    }
    public static void VideoForDoubleMassStart()
    {
        GameAnalytics.NewDesignEvent("Rewards:VideoForDoubleMassStart", 1);
        VideoRequestTotal();
    }
    public void ShowCoinPanel ()
    {
        GameAnalytics.NewDesignEvent("PanelShowCount:ShowCoinPanelFromIcon", 1);
    }
    public static void InnAppClicked(int packNumber)
    {
        // Only pack numbers 1 to 6 send an event; any other number, such as 0 or 7, sends nothing.
        if (packNumber == 1)
        {
            GameAnalytics.NewDesignEvent("Purchase:CoinWithMoney:Pack1ClickCount", 1);
        }
        else if (packNumber == 2)
        {
            GameAnalytics.NewDesignEvent("Purchase:CoinWithMoney:Pack2ClickCount",1);
        }
        else if (packNumber == 3)
        {
            GameAnalytics.NewDesignEvent("Purchase:CoinWithMoney:Pack3ClickCount", 1);
        }
        else if (packNumber == 4)
        {
            GameAnalytics.NewDesignEvent("Purchase:CoinWithMoney:Pack4ClickCount",1);
        }
        else if (packNumber == 5)
        {
            GameAnalytics.NewDesignEvent("Purchase:CoinWithMoney:Pack5ClickCount",1);
        }
        else if (packNumber == 6)
        {
            GameAnalytics.NewDesignEvent("Purchase:CoinWithMoney:Pack6ClickCount",1);
        }
    }

    public static void InnAppBuy(string clickedID)
    {
        // Checks substrings in order from pack1 to pack6 and stops at the first hit, so an ID like
        // "coins_pack3" logs Pack3BuyCount; an ID containing none of them sends nothing.
        if (clickedID.Contains("pack1"))
        {
            GameAnalytics.NewDesignEvent("Purchase:CoinWithMoney:Pack1BuyCount",1);
        }
        else if (clickedID.Contains("pack2"))
        {
            GameAnalytics.NewDesignEvent("Purchase:CoinWithMoney:Pack2BuyCount",1);
        }
        else if (clickedID.Contains("pack3"))
        {
            GameAnalytics.NewDesignEvent("Purchase:CoinWithMoney:Pack3BuyCount",1);
        }
        else if (clickedID.Contains("pack4"))
        {
            GameAnalytics.NewDesignEvent("Purchase:CoinWithMoney:Pack4BuyCount",1);
        }
        else if (clickedID.Contains("pack5"))
        {
            GameAnalytics.NewDesignEvent("Purchase:CoinWithMoney:Pack5BuyCount",1);
        }
        else if (clickedID.Contains("pack6"))
        {
            GameAnalytics.NewDesignEvent("Purchase:CoinWithMoney:Pack6BuyCount",1);
        }
    }
    public void ShowSkinsPanel ()
    {
        // An interstitial is requested before logging; whether one shows depends on MyAdsManager's
        // cooldown and tier flags.
        MyAdsManager._instance.PlayCommonInsert();
        GameAnalytics.NewDesignEvent("PanelShowCount:ShowSkinPanelFromIcon", 1);
        // The flag reads as 0 when missing, so only the first-ever open on this device logs
        // FirstShowSkinPanelCount; after that it stays 1.
        if(PlayerPrefs.GetInt("firstSkinPanelOpen",0) == 0)
        {
            PlayerPrefs.SetInt("firstSkinPanelOpen",1);
            GameAnalytics.NewDesignEvent("PanelShowCount:FirstShowSkinPanelCount",1);
        }
    }

    public static void UnlockPremiumSkin(int id)
    {
        GameAnalytics.NewDesignEvent("Purchase:InGameItem:TotalUnlockedPremiumSkinCount",1);
        // The skin ID becomes the last segment, so id 12 sends UnlockedPremiumSkinsIDs:12
        // alongside the running total event.
        GameAnalytics.NewDesignEvent("Purchase:InGameItem:UnlockedPremiumSkinsIDs:" + id.ToString(), 1);
    }
    public static void UnlockVeteranSkin(int id)
    {
        GameAnalytics.NewDesignEvent("Purchase:InGameItem:TotalUnlockedVeteranSkinCount", 1);
        GameAnalytics.NewDesignEvent("Purchase:InGameItem:UnlockedVeteranSkinsIDs:" + id.ToString(), 1);
    }
    public static void UserLevels(int levelNumber)
    {
        // Each level gets its own event; level 5 sends ReachedLevels:5 with a count of 1.
        GameAnalytics.NewDesignEvent("ReachedLevels:"+levelNumber.ToString(), 1);
    }
}

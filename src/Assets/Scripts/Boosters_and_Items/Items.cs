/*
 * Stores player progress, settings, skin unlocks, currency and booster counts in PlayerPrefs
 * through static properties. Each getter returns a stored value, or a fixed default if the key was
 * never written. Most setters call PlayerPrefs.Save right after writing; bestScore does not. The
 * coin setter also updates the on-screen coin text. The only value not persisted is the plain
 * static field IDs.
 */
using UnityEngine;

public class Items
{
    public static int bestScore
    {
        // Returns 0 until a best score has been stored.
        get { return PlayerPrefs.GetInt("bestScore", 0); }
        set
        {
            // No Save call here, so the value reaches disk only when PlayerPrefs is saved later,
            // by another setter's Save or by Unity on quit.
            PlayerPrefs.SetInt("bestScore", value);
            
        }
    }

    public static bool IsNoAds
    {
        // The flag is stored as an int, and any nonzero value reads as true.
        get { return PlayerPrefs.GetInt("isnoads", 0) == 0 ? false : true; }
        set
        {
            PlayerPrefs.SetInt("isnoads", value == false ? 0 : 1);
            PlayerPrefs.Save();
        }
    }

    public static int currentInterXp
    {
        get { return PlayerPrefs.GetInt("currentInterXp", 0); }
        set
        {
            PlayerPrefs.SetInt("currentInterXp", value);
            PlayerPrefs.Save();
        }
    }
    public static int currentXpLevel
    {
        // The level starts at 1 rather than 0.
        get { return PlayerPrefs.GetInt("currentXpLevel", 1); }
        set
        {
            PlayerPrefs.SetInt("currentXpLevel", value);
            PlayerPrefs.Save();
        }
    }

    public static string unlockedExperienceSkins
    {
        // The unlocked list is kept as a single string, with "0_" as its starting content.
        get { return PlayerPrefs.GetString("unlockedExperienceSkins", "0_"); }
        set
        {
            PlayerPrefs.SetString("unlockedExperienceSkins", value);
            PlayerPrefs.Save();
        }
    }
    /// <summary>
    /// A plain static field, so it returns to 1 on every launch and is never saved.
    /// </summary>
    public static int IDs = 1;
    public static int lastSelectedSkinID
    {
        // Returns -1 until a selection has been stored.
        get { return PlayerPrefs.GetInt("lastSelectedSkin", -1); }
        set
        {
            PlayerPrefs.SetInt("lastSelectedSkin", value);
            PlayerPrefs.Save();
        }
    }
    public static int lastSelectedSkinTypeIndex
    {
        get { return PlayerPrefs.GetInt("lastSelectedSkinTypeIndex", 0); }
        set
        {
            PlayerPrefs.SetInt("lastSelectedSkinTypeIndex", value);
            PlayerPrefs.Save();
        }
    }

    //coin
    public static int coinCountPlayerHas
    {
        // New players start with 50 coins.
        get { return PlayerPrefs.GetInt("coinCountPlayerHas", 50); }
        set
        {
            PlayerPrefs.SetInt("coinCountPlayerHas", value);
            PlayerPrefs.Save();
            // GameManager.instance and its guiManager must already exist before any coin write,
            // because the setter uses them to refresh the displayed count.
            GameManager.instance.guiManager.coinCountTxt.text = value.ToString();
        }
    }
    public static string unlockedPrimativeSkins
    {
        // The default "_0_" has a different shape from the "0_" default used for experience skins.
        get { return PlayerPrefs.GetString("unlockedPrimativeSkins", "_0_"); }
        set
        {
            PlayerPrefs.SetString("unlockedPrimativeSkins", value);
            PlayerPrefs.Save();
        }
    }
    public static int ghostBoosterYouHave
    {
        // Players start with one ghost booster.
        get { return PlayerPrefs.GetInt("ghostBoosterYouHave", 1); }
        set
        {
            PlayerPrefs.SetInt("ghostBoosterYouHave", value);
            PlayerPrefs.Save();
        }
    }

    public static int doubleGrowBoosterYouHave
    {
        // Players start with one double-grow booster.
        get { return PlayerPrefs.GetInt("doubleGrowBoosterYouHave", 1); }
        set
        {
            PlayerPrefs.SetInt("doubleGrowBoosterYouHave", value);
            PlayerPrefs.Save();
        }
    }
}

/*
 * Builds one grid item per skin in Start, primitives first, then veterans, and keeps at most one
 * item marked as selected. Choosing, cancelling and buying go through here and record the choice
 * in Items. primitiveItems[i] matches skinsPrimitive[i], and likewise for veterans, so one id
 * indexes both lists.
 */
using System.Collections.Generic;
using UnityEngine;

public class SkinManager : MonoBehaviour {
    public static SkinManager instance;

    public bool useSkinManager = true;
    public List<Skin> skinsPrimitive;
    public List<Skin> skinsVeteran;
    public int primitiveSkinCost;
    public SkinGridItem gridItemPrefab;
    public Transform gridParent;

    public Skin selectedSkin;
    public int lookAudioTimes;
    public string lookAudioTimesSave = "LookAudioTimesSave";

    List<SkinGridItem> primitiveItems = new List<SkinGridItem>();
    List<SkinGridItem> veteranItems = new List<SkinGridItem>();
    SkinGridItem selectedItem;

    void Awake() {
        instance = this;
    }

    void Start() {
        lookAudioTimes = PlayerPrefs.GetInt(lookAudioTimesSave, 0);

        for (int i = 0; i < skinsPrimitive.Count; i++) {
            // Primitive items cost primitiveSkinCost and carry level 0; veteran items are free and
            // labelled 5, 10, 15 from (i + 1) * 5.
            primitiveItems.Add(AddGridItem(skinsPrimitive[i], SkinType.primitive, i, primitiveSkinCost, "0"));
        }

        for (int i = 0; i < skinsVeteran.Count; i++) {
            veteranItems.Add(AddGridItem(skinsVeteran[i], SkinType.veteran, i, 0, ((i + 1) * 5).ToString()));
        }

        // A saved id of -1 means no choice, and then primitive skin 0 is selected.
        int skinId = Items.lastSelectedSkinID;
        int typeIndex = skinId == -1 ? 0 : Items.lastSelectedSkinTypeIndex;
        SelectItem(skinId == -1 ? 0 : skinId, typeIndex);
    }

    SkinGridItem AddGridItem(Skin skin, SkinType type, int id, int cost, string levelNumber) {
        SkinGridItem item = Instantiate(gridItemPrefab);
        item.transform.SetParent(gridParent);
        item.Fill(skin, type, id, cost, levelNumber);
        return item;
    }

    void SelectItem(int skinId, int typeIndex) {
        // The previous item goes back to its use state before the new one is marked, so only one
        // shows cancel.
        if (selectedItem != null) {
            selectedItem.SetAsUse();
        }

        // Any typeIndex other than primitive reads the veteran lists.
        selectedSkin = typeIndex == (int)SkinType.primitive ? skinsPrimitive[skinId] : skinsVeteran[skinId];
        selectedItem = typeIndex == (int)SkinType.primitive ? primitiveItems[skinId] : veteranItems[skinId];
        selectedItem.SetAsCancel();
        GUiManager.instance.SetSkinButtonUI(selectedSkin);
    }

    public void ChangeMySkin(int skinId, int typeIndex) {
        Items.lastSelectedSkinID = skinId;
        Items.lastSelectedSkinTypeIndex = typeIndex;
        SelectItem(skinId, typeIndex);
    }

    /// <summary>
    /// After a cancel no item is marked, but selectedSkin falls back to primitive skin 0, which
    /// Start will also select next time because the id is now -1.
    /// </summary>
    public void CancelMySkin() {
        Items.lastSelectedSkinID = -1;
        selectedItem.SetAsUse();
        selectedItem = null;
        selectedSkin = skinsPrimitive[0];
        GUiManager.instance.SetSkinButtonUI(selectedSkin);
    }

    public void BuySkin(SkinGridItem item) {
        // An exact balance is enough: 300 coins buy a 300 skin and leave 0. Too few coins opens
        // the coin buy panel and charges nothing.
        if (Items.coinCountPlayerHas >= item.cost) {
            Items.coinCountPlayerHas -= item.cost;
            Items.unlockedPrimativeSkins += item.skinId + "_";
            AnalyticLogManager.UnlockPremiumSkin(item.skinId);
            ChangeMySkin(item.skinId, (int)item.type);
        } else {
            GUiManager.instance.coinBuyPanel.SetActive(true);
        }
    }

    public Skin GetRandomSkin() {
        // Picks evenly over both lists together; an index at or past the primitive count maps into
        // the veterans, so with 16 primitives, 16 gives veteran 0.
        int index = Random.Range(0, skinsPrimitive.Count + skinsVeteran.Count);
        return index < skinsPrimitive.Count ? skinsPrimitive[index] : skinsVeteran[index - skinsPrimitive.Count];
    }
}

/*
 * Counts one round's eaten mass and kills from its start time, turns them into XP when the round
 * ends, and carries level progress in Items. ResetValuesForStart must come before a round.
 * CalculateXPtoAdd must come before CalculateXPlevel, which reuses the earnedXP it stored.
 */
using UnityEngine;

public class XpManager : MonoBehaviour
{
    public static XpManager instance;

    public GUiManager guiManager;

    int eatenMassCount;
    int killCount;
    float startTime;
    int earnedXP;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        PrintXpProgressValues();
    }

    public void ResetValuesForStart()
    {
        eatenMassCount = 0;
        killCount = 0;
        startTime = Time.time;
    }

    public void AddEatableMass()
    {
        eatenMassCount++;
    }

    public void AddKill()
    {
        killCount++;
    }

    public void CalculateXPtoAdd()
    {
        int survivalSeconds = (int)(Time.time - startTime);
        // Survival counts in whole tens of seconds, e.g. 40 mass, 3 kills and 95 seconds give 40 +
        // 30 + 9 = 79 XP.
        earnedXP = eatenMassCount + killCount * 10 + survivalSeconds / 10;

        guiManager.eatenMass.text = eatenMassCount.ToString();
        guiManager.eatenEnemy.text = killCount.ToString();
        guiManager.survivalTime.text = survivalSeconds.ToString();
        guiManager.statisticsPopUp.SetActive(true);

        AnalyticLogManager.ClassicSurviveTime(survivalSeconds);
        AnalyticLogManager.ClassicKillCount(killCount);

        guiManager.SetDoubleXpPopUp(true, earnedXP);
    }

    public void CalculateXPlevel(bool isDouble)
    {
        guiManager.SetDoubleXpPopUp(false);
        guiManager.statisticsPopUp.SetActive(false);

        // Doubling applies to the whole earnedXP from the last CalculateXPtoAdd, so 79 becomes
        // 158.
        int addedXP = isDouble ? earnedXP * 2 : earnedXP;
        Items.currentInterXp += addedXP;
        StartCoroutine(guiManager.PlayEarnedXPAnim(addedXP.ToString()));

        bool levelReached = false;
        bool withNewSkin = false;
        // Level n needs n*100 XP, and the rest carries over. At level 2 with 350 XP, 200 is spent
        // to reach level 3, then 150 < 300 stops the loop.
        while (Items.currentInterXp >= Items.currentXpLevel * 100)
        {
            Items.currentInterXp -= Items.currentXpLevel * 100;
            Items.currentXpLevel++;
            AnalyticLogManager.UserLevels(Items.currentXpLevel);
            levelReached = true;

            // Every fifth level unlocks one veteran skin (level 5 gives id 0, level 10 gives id
            // 1), stored as id_ appended to the string; levels past the list unlock none.
            int veteranSkinId = Items.currentXpLevel / 5 - 1;
            if (Items.currentXpLevel % 5 == 0 && veteranSkinId < SkinManager.instance.skinsVeteran.Count)
            {
                Items.unlockedExperienceSkins += veteranSkinId + "_";
                AnalyticLogManager.UnlockVeteranSkin(veteranSkinId);
                withNewSkin = true;
            }
        }

        if (levelReached)
        {
            guiManager.ShowXpLevelReachedPopUp(Items.currentXpLevel, withNewSkin);
        }
    }

    public void PrintXpProgressValues()
    {
        int need = Items.currentXpLevel * 100;
        guiManager.currentXpLevelText.text = Items.currentXpLevel.ToString();
        guiManager.nextXpLevelText.text = (Items.currentXpLevel + 1).ToString();
        guiManager.currentInterXpText.text = Items.currentInterXp + "/" + need;
        guiManager.currentInterXpProgresImage.fillAmount = (float)Items.currentInterXp / need;
    }
}

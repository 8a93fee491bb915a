/*
 * Provides snake names from a saved player preference or from a fixed list of random names. Start
 * puts the saved name into the input field, and setPlayerName writes the field back to PlayerPrefs
 * under "playerName". getPlayerName falls back to a default name when nothing has been saved.
 * getRandomName and createNameField return the saved name for the player and a random list entry
 * for anyone else.
 */
using UnityEngine;
using UnityEngine.UI;

public class nameScript : MonoBehaviour
{

    string[] textList = {
        "友谊长生不老","捞猴子的月亮","女施主、请留步","老鸡抓小鹰","轰炸男厕所","卖了作业换糖吃","我有辣条怕了吗",
        "霸占女厕所","化蛇添足","走路风骚会闪腰","不交电费发啥光","吃货中的战斗货","老鼠扛刀，满街追猫",
        "大痔若鱼","像大山一样强壮","胸大等等俺","风声雨声放屁声","正在缓冲.99.9%","卖火柴的小红帽",
        "老衲只用飘柔","秋裤男神","长发及腰，那是人妖","奔跑的小猪","偷公鸡的蛋","整天想死的鱼",
        "咸蛋、超人","老鼠想吃猫了","和尚专用洗发水","小姐、你好胸","风骚的毛毛虫","一路拉风带闪电",
        "柠檬味的西瓜","中断灬连接","去打酱油去了","太阳我摸圆的","骑蜗牛追导弹","嘘、别吵","妹子别叫怪蜀黍",
        "中国老花朵","西瓜小战士","先生，请自重","嘿！帅哥跟我走","站在海边等猫的鱼","帅的掉渣",
        "小丫么小二郎","萌面怪兽","该用户身份不明","萌界大人物","皇上您这是喜脉啊","老八贼有样","骑乌龟兜风",
        "哎呦，龙抓手","老衲来阅经了","悟空很性感",
        "楚倾云", "王者孤独", "恶魔尊主", "毁梦少年", "一剑飙血", "嗜血孤狼", "魔界王者", "修|罗", "群战猥琐",
        "冰月灵狐", "顾清颜", "烟栀", "梦散蝶逝", "沐风姑娘", "傲娇到底", "米兰的春天", "柒槿年", "风月佳人",
        "芭比美人鱼", "轻飞曼舞", "静雅", "净雅", "雨诺潇潇", "花葬画沙", "梅芳竹清", "青栀无梦", "红尘烟雨",
        "毛毛蟲", "浅夏星空", "半袖桃花", "若樱落如烟", "浅夏时光", "冰花雪月", "沁晚离殇", "绝代有佳人", "一缕碎光",
        "萌音小软妹", "别扭的可爱", "缇娜小公主", "只会卖萌的乖辅助", "单身菇凉哇咔咔", "養豬仙女", "喵喵唔><", "奶味少女",
        "单纯美妞", "萌妹电量不足", "我才不是软妹！", "傲性小仙女", "樱柚少女", "乖乖长大", "萌音草莓", "塔塔猫", "软声猫へ叫",
        "北城九命猫", "板凳儿喵儿", "背影都可爱", "幼稚园萌小疯", "烟痞萌妹", "软萌嘤嘤嘤", "惯性呆萌"
};
    public InputField nameText;
    string playerDefaultName = "我是贪食蛇";

    // Use this for initialization
    void Start()
    {
        Debug.Log("2020--------nameScript--" + (nameText ? nameText.text : string.Empty));
        if (nameText)
        {
            // The default name is shown as an empty field, so it is never written back as if the
            // user had typed it.
            nameText.text = getPlayerName() == playerDefaultName ? string.Empty : getPlayerName();
        }
        Debug.Log("2020--------nameScript---2-" + (nameText ? nameText.text : string.Empty));
    }

    public string getRandomName(bool isPlayer = false)
    {
        string playerNameRnd = string.Empty;
        if (!isPlayer)
        {
            // The integer overload of Random.Range excludes its upper bound, so the index runs
            // from 0 to Length−1.
            int randomRange = Random.Range(0, textList.Length);

            if (textList[randomRange] != null)
            {
                playerNameRnd = textList[randomRange];
            }
        }
        else
        {
            // The player gets the persisted name, or the default if none is saved.
            playerNameRnd = getPlayerName();
        }
        return playerNameRnd;
    }

    public void setPlayerName()
    {
        if (nameText)
        {
            // An empty field leaves the previously saved name unchanged.
            if (string.IsNullOrEmpty(nameText.text))
                return;

            PlayerPrefs.SetString("playerName", nameText.text);
            // Save flushes the preference to disk immediately instead of waiting for the
            // application to quit.
            PlayerPrefs.Save();
        }
    }




    public string getPlayerName()
    {
        string value = playerDefaultName;
        if (PlayerPrefs.HasKey("playerName"))
        {
            value = PlayerPrefs.GetString("playerName");
        }
        Debug.Log("2020--------nameScript---2-" + (nameText ? nameText.text : string.Empty) + "-------"+value);
        return value;
    }

    public string createNameField(bool isPlayer)
    {
        return getRandomName(isPlayer);
    }

    public void setName(string name)
    {
    }
}

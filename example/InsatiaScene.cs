/*
 * Everything the game expects from its scene is made in code: one object per manager named after
 * its type, panels and templates as named children, and placeholder objects for every object field
 * still empty. Create wires all of it under an inactive root and activates it at the end, and
 * Build then runs one frame. Run reads one command per line and hands it to the public methods.
 * Each of them first checks that its target is active, and otherwise prints a not-there message to
 * Console and returns false.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

// Does Unity's part for the game: builds the scene (objects, prefabs, serialized fields),
// runs the frame loop and passes taps, keys and joystick drags on, read as typed commands.
public class InsatiaScene
{
    public GameObject canvas;
    public GameManager gameManager;
    public GUiManager gui;
    public MyAdsManager ads;
    public adController adControl;
    public AdvertisementManager promotion;
    public AnalyticLogManager analytics;
    public InappController inapp;
    public GameServicesController services;
    public XpManager xp;
    public SkinManager skins;
    public poolManager pool;
    public ParticleManager particles;
    public MoveJoystick moveJoystick;
    public FireJoystick fireJoystick;
    public GameObject skinPanel;

    /// <summary>
    /// Maps a tap name to two things: the object whose activity and Button decide whether the tap
    /// is allowed, and the action run in place of the Button's onClick.
    /// </summary>
    Dictionary<string, (GameObject button, Action click)> buttons = new Dictionary<string, (GameObject, Action)>();
    /// <summary>
    /// Field name to the parent Wire puts that field's placeholder under; Place fills it before the
    /// Wire calls read it.
    /// </summary>
    Dictionary<string, GameObject> placement = new Dictionary<string, GameObject>();

    public static InsatiaScene Build()
    {
        // One frame is run after Create so that start-up work done on the first frame is finished
        // before Build returns. An example is SkinManager.Start, which builds the skin grid that
        // Skin() searches.
        PlayerLoop.LoadScene();
        InsatiaScene scene = new InsatiaScene();
        scene.Create();
        PlayerLoop.RunFrame(1f / 60f);
        return scene;
    }

    void Create()
    {
        // The root stays inactive while it is filled so that, as in Unity, no component Awakes
        // before its fields and links are set; root.SetActive(true) at the end starts them all.
        GameObject root = new GameObject("Scene");
        root.SetActive(false);
        // Templates live under an inactive parent, so they are never activeInHierarchy and never
        // count as reachable, while copies placed elsewhere can be.
        GameObject prefabs = Child(root, "prefabs", false);
        canvas = Child(root, "Canvas");

        // Each manager sits on its own child named after its type, e.g. an object named
        // GameManager holding the GameManager component.
        CollisionSystem collision = Manager<CollisionSystem>(root);
        pool = Manager<poolManager>(root);
        particles = Manager<ParticleManager>(root);
        skins = Manager<SkinManager>(root);
        xp = Manager<XpManager>(root);
        gui = Manager<GUiManager>(root);
        ads = Manager<MyAdsManager>(root);
        adControl = Manager<adController>(root);
        promotion = Manager<AdvertisementManager>(root);
        analytics = Manager<AnalyticLogManager>(root);
        inapp = Manager<InappController>(root);
        services = Manager<GameServicesController>(root);
        LeaderboardManager leaderboard = Manager<LeaderboardManager>(root);
        nameScript names = Manager<nameScript>(root);
        gameManager = Manager<GameManager>(root);
        Manager<EnemyDebugger>(root).xx = true;

        // Panels are assigned into manager fields here so that Wire, which skips fields already
        // set, leaves them alone; those created with false start hidden.
        GameObject mainMenu = gui.mainMenuPanel = Child(canvas, "mainMenuPanel");
        GameObject inGame = gui.InGameMenuPanel = Child(canvas, "InGameMenuPanel");
        GameObject statistics = gui.statisticsPopUp = Child(canvas, "statisticsPopUp");
        GameObject doubleXp = gui.doubleXpPopup = Child(canvas, "doubleXpPopup");
        GameObject levelReached = gui.popUpxpLevelReached = Child(canvas, "popUpxpLevelReached", false);
        GameObject coinInterface = gui.coinInterface = Child(canvas, "coinInterface");
        // One object serves as both gui.earndCoinPopUp and ads.moreVideoPop.
        GameObject earnedCoin = gui.earndCoinPopUp = ads.moreVideoPop = Child(canvas, "earndCoinPopUp");
        GameObject resurgence = gameManager.resurgencePopUp = Child(canvas, "resurgencePopUp", false);
        GameObject coinPanel = inapp.coinPanel = Child(canvas, "coinPanel", false);
        GameObject banner = promotion.parent = Child(canvas, "promotionBanner", false);
        GameObject iconHolder = Child(canvas, "promotionIcon", false);
        skinPanel = Child(canvas, "skinPanel", false);
        gui.coinBuyPanel = Child(canvas, "coinBuyPanel", false);
        gui.loadingPanel = Child(canvas, "loadingPanel", false);
        gui.earnedXpAnimGo = Child(canvas, "earnedXpAnimGo", false);

        // These field names get their placeholders under the given panel instead of under
        // mainMenuPanel, so they show and hide with it; e.g. scoreInGameTxt ends up under
        // InGameMenuPanel.
        Place(inGame, "scoreInGameTxt", "maxScoreInGameTxt", "ghostBoosterCountTxtInGame", "growBoosterCountTxtInGame",
            "ghostBoosterTimeImage", "growBoosterTimeImage", "leaderList");
        Place(statistics, "eatenMass", "eatenEnemy", "survivalTime", "yourScore");
        Place(doubleXp, "earnedXPTxtOnDoublePopup", "yesDoubleXpTxt", "noDoubleXpTxt", "doubleXP_But");
        Place(levelReached, "xpLevelStarImage", "nextSkinGos", "closeBtnLevelReached", "earnedSkinImage", "newxtXpSkinImage",
            "reachedXpLevelText", "rewordForNewXpLevelText", "nextXPSkinText");
        Place(coinInterface, "coinCountTxt");
        Place(gui.earnedXpAnimGo, "earnedXpAnimText");
        Place(coinPanel, "pack1Price", "pack2Price", "pack3Price", "pack4Price", "pack5Price", "pack6Price");
        Place(banner, "image");
        Place(iconHolder, "miniIcon", "iconText");
        Place(resurgence, "no_But");
        // myCamera and playerTransform sit outside the Canvas, so Show, which starts at the
        // Canvas, never lists them.
        Place(root, "myCamera", "playerTransform");
        Place(canvas, "healthHit", "coinParticleNewXpLevel", "coinParticleEarndVideo");

        // Five progress images, newSkinProgresImage0 to newSkinProgresImage4, all under the
        // level-reached popup.
        for (int i = 0; i < 5; i++)
        {
            gui.newSkinProgresImages.Add(Child(levelReached, "newSkinProgresImage" + i).AddComponent<Image>());
        }
        gui.newSkinProgresActiveColor = new Color(1, 0.8f, 0);
        gui.newSkinProgresPassiveColor = new Color(0.3f, 0.3f, 0.3f);

        gameManager.names = names;
        gameManager.leaderboard = leaderboard;
        gameManager.guiManager = gui;
        xp.guiManager = gui;
        gameManager.nameCanvas = Child(root, "nameCanvas").transform;
        // Children added to a template are copied with it, so every copy of snakeHead carries
        // horn1 and horn2.
        gameManager.aiPrefab = Prefab(prefabs, "snakeHead", typeof(SpriteRenderer));
        Prefab(gameManager.aiPrefab, "horn1", typeof(Animation), typeof(SpriteRenderer));
        Prefab(gameManager.aiPrefab, "horn2", typeof(Animation), typeof(SpriteRenderer));
        gameManager.nameTxtPrefab = Prefab(prefabs, "nameTxt", typeof(Text));
        collision.egg1 = Prefab(prefabs, "egg1", typeof(SpriteRenderer));
        collision.egg2 = Prefab(prefabs, "egg2", typeof(SpriteRenderer));
        collision.egg3 = Prefab(prefabs, "egg3", typeof(SpriteRenderer));
        collision.egg4 = Prefab(prefabs, "egg4", typeof(SpriteRenderer));
        pool.bodyPart = Prefab(prefabs, "bodyPart", typeof(SpriteRenderer));
        pool.eatableObject = Prefab(prefabs, "eatableObject", typeof(SpriteRenderer));
        pool.ejectedMass = Prefab(prefabs, "ejectedMass", typeof(SpriteRenderer));
        pool.virus = Prefab(prefabs, "virus", typeof(SpriteRenderer));
        particles.particlePrefab = Prefab(prefabs, "particle", typeof(ParticleSystem));

        // Joystick wires each joystick's own fields under the joystick object; Move and Fire later
        // call its pointer handlers directly.
        moveJoystick = Joystick<MoveJoystick>(inGame, "moveJoystick");
        moveJoystick.movementRange = 100;
        fireJoystick = Joystick<FireJoystick>(inGame, "fireJoystick");
        fireJoystick.movementRange = 100;
        fireJoystick.isJusrPress = true;

        // Runs before the Wire loop so that gridParent and gridItemPrefab are already set and Wire
        // makes no placeholders for them; it also needs skinPanel, created above.
        CreateSkins(prefabs);

        // Only these managers get placeholders, so object fields left empty on collision,
        // particles, analytics or services are not filled here. mainMenu is the parent for every
        // field not named in placement.
        foreach (MonoBehaviour manager in new MonoBehaviour[] { gameManager, gui, ads, adControl, promotion, inapp, leaderboard, names, pool, xp, skins })
        {
            Wire(manager, mainMenu, placement);
        }
        // Comes after the loop because ads.freeCoin_But only has an object once Wire has filled
        // the field.
        ads.freeCoin_But.AddComponent<CanvasGroup>();

        // Each name here is what the tap command takes. The action is called directly and the
        // object only decides reachability, e.g. tap play runs gameManager.StartGame(false) if
        // mainMenuPanel/play is active.
        AddButton("play", Child(mainMenu, "play"), () => gameManager.StartGame(false));
        AddButton("play-video", ads.certainStart_But, adControl.ShowIncentivizedAdForDoubleMass);
        AddButton("coins", ads.freeCoin_But, adControl.OnOPenEarndCoinPopUp);
        AddButton("coins-video", Child(earnedCoin, "coins-video"), adControl.ShowIncentivizedAdForCoin);
        AddButton("video", gui.videoButton, adControl.ShowIncentivizedAd);
        AddButton("buy-ghost", gui.ghostBuyBtn, gui.BuyGhostBooster);
        AddButton("buy-grow", gui.growBuyBtn, gui.BuyDoubleGrowBooster);
        AddButton("ghost-video", gui.lookAudio_GhostBut, gui.OnLookAudioGetGhost);
        AddButton("grow-video", gui.lookAudio_GrowBut, gui.OnLookAudioGetGrow);
        AddButton("ghost", Child(inGame, "ghost"), gui.UseGhostBooster);
        AddButton("grow", Child(inGame, "grow"), gui.UseDoubleGrowBooster);
        AddButton("revive", Child(resurgence, "revive"), gameManager.OnResurgenceDeal);
        AddButton("no-revive", gameManager.no_But, gameManager.OnNoResurgenceDeal);
        AddButton("xp", Child(doubleXp, "xp"), () => xp.CalculateXPlevel(false));
        AddButton("xp-video", ads.doubleXP_But, adControl.ShowIncentivizedAdForDoubleXP);
        AddButton("level-close", gui.closeBtnLevelReached, () => levelReached.SetActive(false));
        AddButton("shop", Child(coinInterface, "shop"), () => { inapp.OpenCoinPanel(); analytics.ShowCoinPanel(); });
        // pack is copied on each turn because a lambda capturing i would share the loop variable,
        // which ends at 7, and every pack button would then buy pack 7. With the copy, pack3 buys
        // 3.
        for (int i = 1; i <= 6; i++)
        {
            int pack = i;
            AddButton("pack" + pack, Child(coinPanel, "pack" + pack), () => inapp.BuyConsumable(pack));
        }
        AddButton("restore", Child(coinPanel, "restore"), inapp.RestorePurchases);
        AddButton("shop-close", Child(coinPanel, "shop-close"), inapp.CloseCoinPanel);
        AddButton("skins", Child(mainMenu, "skins"), () => { skinPanel.SetActive(true); analytics.ShowSkinsPanel(); });
        AddButton("skins-close", Child(skinPanel, "skins-close"), () => skinPanel.SetActive(false));
        AddButton("facebook", Child(mainMenu, "facebook"), gui.OpenFace);
        AddButton("more-games", ads.moreGameBtn, ads.MoreGames);
        AddButton("leaderboards", Child(mainMenu, "leaderboards"), services.ShowLeaderboards);
        AddButton("ad-test", Child(mainMenu, "ad-test"), adControl.TestHeyzap);
        // These promotion buttons run whatever listeners the Button on that image already has,
        // rather than a method named here; AddButton adds a Button only if none is there.
        AddButton("promo", promotion.image.gameObject, () => promotion.image.GetComponent<Button>().onClick.Invoke());
        AddButton("promo-icon", promotion.miniIcon.gameObject, () => promotion.miniIcon.GetComponent<Button>().onClick.Invoke());
        AddButton("promo-show", Child(mainMenu, "promo-show"), promotion.ShowAd);
        AddButton("promo-close", Child(banner, "promo-close"), promotion.CloseAd);
        AddButton("exit-yes", Child(canvas, "exit-yes"), () => ads.SureExitGame(true));

        // Activation runs the deferred Awake calls now that every field is set.
        root.SetActive(true);
    }

    void CreateSkins(GameObject prefabs)
    {
        // Sixteen primitive skins. Ids 13, 14 and 15 are social rewards tied to twitter, facebook
        // and youtube, while ids 0 to 12 also get youtube but with isSocialReward false.
        for (int i = 0; i < 16; i++)
        {
            Skin skin = BlankSkin("primitive" + i);
            skin.isSocialReward = i >= 13;
            skin.socialMedia = i == 13 ? SocialMedias.twitter : i == 14 ? SocialMedias.facebook : SocialMedias.youtube;
            skins.skinsPrimitive.Add(skin);
        }
        // Twenty veteran skins, which SkinManager labels with levels 5, 10 and so on up to 100.
        for (int i = 0; i < 20; i++)
        {
            skins.skinsVeteran.Add(BlankSkin("veteran" + i));
        }
        skins.primitiveSkinCost = 300;
        skins.gridParent = Child(skinPanel, "grid").transform;

        // The grid item template sits under the inactive prefabs object. Passing null placement
        // puts every wired SkinGridItem field under the item itself, where Skin() finds them with
        // Find.
        GameObject item = Child(prefabs, "skinGridItem");
        skins.gridItemPrefab = item.AddComponent<SkinGridItem>();
        Wire(skins.gridItemPrefab, item, null);
        // The seven buttons Skin() can press get a Button and start hidden, so Skin() refuses each
        // one until it is active.
        foreach (GameObject button in new[] { skins.gridItemPrefab.useBtn, skins.gridItemPrefab.cancelBtn, skins.gridItemPrefab.buyBtn,
            skins.gridItemPrefab.buyBtn1, skins.gridItemPrefab.youtube, skins.gridItemPrefab.facebook, skins.gridItemPrefab.twitter })
        {
            button.AddComponent<Button>();
            button.SetActive(false);
        }
    }

    static Skin BlankSkin(string name)
    {
        // Four blank 64x64 sprites, each texture named after the skin and the part, e.g.
        // primitive3_kafa.
        return new Skin { Kafa = BlankSprite(name + "_kafa"), Govde = BlankSprite(name + "_govde"), Boynuz = BlankSprite(name + "_boynuz"), Kuyruk = BlankSprite(name + "_kuyruk") };
    }

    static Sprite BlankSprite(string name)
    {
        return Sprite.Create(new Texture2D(64, 64) { name = name }, new Rect(0, 0, 64, 64), new Vector2(0.5f, 0.5f));
    }

    /// <summary>
    /// active defaults to true; an inactive object also hides everything later put under it.
    /// </summary>
    static GameObject Child(GameObject parent, string name, bool active = true)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent.transform);
        go.SetActive(active);
        return go;
    }

    static T Manager<T>(GameObject root) where T : MonoBehaviour, new()
    {
        return Child(root, typeof(T).Name).AddComponent<T>();
    }

    static GameObject Prefab(GameObject parent, string name, params Type[] components)
    {
        GameObject go = Child(parent, name);
        foreach (Type type in components)
        {
            go.AddComponent(type);
        }
        return go;
    }

    static T Joystick<T>(GameObject parent, string name) where T : MonoBehaviour, new()
    {
        T joystick = Child(parent, name).AddComponent<T>();
        Wire(joystick, joystick.gameObject, null);
        return joystick;
    }

    /// <summary>
    /// A name placed again overwrites its earlier parent, so the last Place call for a field
    /// counts.
    /// </summary>
    void Place(GameObject parent, params string[] fields)
    {
        foreach (string field in fields)
        {
            placement[field] = parent;
        }
    }

    // Gives each unassigned GameObject or component field a placeholder object named after the field.
    static void Wire(MonoBehaviour component, GameObject defaultParent, Dictionary<string, GameObject> placement)
    {
        // Only public instance fields declared on the component's own class are seen; fields
        // inherited from a base class are never filled.
        foreach (FieldInfo field in component.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
        {
            bool isObject = field.FieldType == typeof(GameObject) || typeof(Component).IsAssignableFrom(field.FieldType);
            // Fields already holding an object are skipped, so whatever Create assigned beforehand
            // is kept.
            if (!isObject || field.GetValue(component) != null)
            {
                continue;
            }
            // With no placement, or a name that is not in it, the placeholder goes under
            // defaultParent.
            GameObject parent = placement != null && placement.TryGetValue(field.Name, out GameObject placed) ? placed : defaultParent;
            GameObject go = Child(parent, field.Name);
            if (field.FieldType == typeof(GameObject))
            {
                field.SetValue(component, go);
            }
            else if (typeof(Transform).IsAssignableFrom(field.FieldType))
            {
                field.SetValue(component, go.transform);
            }
            else
            {
                field.SetValue(component, go.AddComponent(field.FieldType));
            }
        }
    }

    void AddButton(string name, GameObject go, Action click)
    {
        // A Button is added only when missing, so Reachable has an enabled flag to check and an
        // existing Button keeps its listeners. Registering the same name again replaces the entry.
        if (go.GetComponent<Button>() == null)
        {
            go.AddComponent<Button>();
        }
        buttons[name] = (go, click);
    }

    public void Frames(int count)
    {
        // Stops early once Application.hasQuit is set; each RunFrame call gets the step 1f/60f.
        for (int i = 0; i < count && !Application.hasQuit; i++)
        {
            PlayerLoop.RunFrame(1f / 60f);
        }
    }

    static bool Reachable(GameObject go)
    {
        // False for null, for anything inactive in the hierarchy and for a disabled Button; an
        // active object without a Button counts as reachable.
        return go != null && go.activeInHierarchy && (go.GetComponent<Button>() == null || go.GetComponent<Button>().enabled);
    }

    public bool Tap(string name)
    {
        // An unknown name and an unreachable button give the same message, and the action is not
        // run.
        if (!buttons.TryGetValue(name, out (GameObject button, Action click) entry) || !Reachable(entry.button))
        {
            Console.WriteLine("button " + name + " is not there");
            return false;
        }
        entry.click();
        return true;
    }

    public bool Skin(string type, int id, string action)
    {
        SkinGridItem item = null;
        // Looks through every grid item under gridParent, and if several match, the last one wins.
        // type is compared with the enum name, so it must be primitive or veteran.
        foreach (Transform child in Children(skins.gridParent))
        {
            SkinGridItem candidate = child.GetComponent<SkinGridItem>();
            if (candidate.type.ToString() == type && candidate.skinId == id)
            {
                item = candidate;
            }
        }
        // select, cancel and buy map to the useBtn, cancelBtn and buyBtn children. Any other
        // action is used as the child name itself, e.g. youtube looks for a child named youtube.
        string buttonName = action == "select" ? "useBtn" : action == "cancel" ? "cancelBtn" : action == "buy" ? "buyBtn" : action;
        GameObject button = item == null ? null : Find(item.transform, buttonName);
        // A missing item and an inactive or disabled button both end here without calling the
        // item.
        if (!Reachable(button))
        {
            Console.WriteLine("skin button " + type + " " + id + " " + action + " is not there");
            return false;
        }
        // Once its button is reachable, the item's method is called directly; the Button's onClick
        // is not used.
        if (action == "select") item.Select();
        else if (action == "cancel") item.Cancel();
        else if (action == "buy") item.Buy();
        else if (action == "youtube") item.OpenYoutube();
        else if (action == "facebook") item.OpenFacebook();
        else if (action == "twitter") item.OpenTwitter();
        return true;
    }

    public bool Move(float x, float y)
    {
        if (!moveJoystick.gameObject.activeInHierarchy)
        {
            Console.WriteLine("the move joystick is not there");
            return false;
        }
        // The pointer is placed x, y from buttonBack, e.g. move 50 0 puts it 50 to the right. Each
        // Move is a fresh press followed by one drag to that same point, with no release.
        PointerEventData data = new PointerEventData { position = (Vector2)moveJoystick.buttonBack.position + new Vector2(x, y) };
        moveJoystick.OnPointerDown(data);
        moveJoystick.OnDrag(data);
        return true;
    }

    public bool Fire(bool down)
    {
        if (!fireJoystick.gameObject.activeInHierarchy)
        {
            Console.WriteLine("the fire button is not there");
            return false;
        }
        // down presses and false releases; Run passes true only for the exact word down.
        if (down)
        {
            fireJoystick.OnPointerDown(new PointerEventData());
        }
        else
        {
            fireJoystick.OnPointerUp(new PointerEventData());
        }
        return true;
    }

    public bool TypeName(string text)
    {
        if (!gameManager.names.nameText.gameObject.activeInHierarchy)
        {
            Console.WriteLine("the name field is not there");
            return false;
        }
        // Writes the text straight into nameText; no input events are raised.
        gameManager.names.nameText.text = text;
        return true;
    }

    public string Show(string objectName = null)
    {
        // With no name it shows the whole Canvas, otherwise the first object with that name found
        // depth-first under it. A missing or inactive object gives an empty string.
        GameObject top = objectName == null ? canvas : Find(canvas.transform, objectName);
        StringBuilder sb = new StringBuilder();
        if (top != null && top.activeInHierarchy)
        {
            Describe(top.transform, 0, sb);
        }
        return sb.ToString();
    }

    public string World()
    {
        StringBuilder sb = new StringBuilder();
        // One line per player, giving id, name, head position as x,y, part count, score and dead
        // flag, then one line per entry in Gizmos.drawnLines.
        foreach (Player p in gameManager.allPlayers)
        {
            sb.AppendLine(p.playerID + " " + p.name + " " + (Vector2)p.head.Position + " parts=" + p.bodyParts.Count + " score=" + p.score + " dead=" + p.isDead);
        }
        foreach ((Vector3 from, Vector3 to) line in Gizmos.drawnLines)
        {
            sb.AppendLine("gizmo " + (Vector2)line.from + " -> " + (Vector2)line.to);
        }
        return sb.ToString();
    }

    static void Describe(Transform t, int depth, StringBuilder sb)
    {
        Text text = t.GetComponent<Text>();
        // Two spaces of indent per level. An enabled Text adds its content after a colon, with
        // line breaks turned into spaces so each object stays on one line.
        sb.Append(' ', depth * 2).Append(t.gameObject.name);
        sb.AppendLine(text != null && text.enabled ? ": " + text.text.Replace("\n", " ") : "");
        foreach (Transform child in Children(t))
        {
            // Only children that are active themselves are listed, along with their subtrees; the
            // caller has already checked that the top is active in the hierarchy.
            if (child.gameObject.activeSelf)
            {
                Describe(child, depth + 1, sb);
            }
        }
    }

    static GameObject Find(Transform t, string name)
    {
        // Checks a node before its children, in child order, and returns the first match, so a
        // duplicated name finds the earlier one.
        if (t.gameObject.name == name)
        {
            return t.gameObject;
        }
        foreach (Transform child in Children(t))
        {
            GameObject found = Find(child, name);
            if (found != null)
            {
                return found;
            }
        }
        return null;
    }

    static List<Transform> Children(Transform t)
    {
        // Copies the children into a list so that callers can foreach over a Transform's children.
        List<Transform> children = new List<Transform>();
        for (int i = 0; i < t.childCount; i++)
        {
            children.Add(t.GetChild(i));
        }
        return children;
    }

    public void Run(TextReader input, TextWriter output)
    {
        string line;
        while (!Application.hasQuit && (line = input.ReadLine()) != null)
        {
            // Only the first space splits the command from the rest, which is then trimmed. args
            // drops empty pieces, so move 10   -5 gives args 10 and -5.
            string[] words = line.Trim().Split(' ', 2);
            string rest = words.Length > 1 ? words[1].Trim() : "";
            string[] args = rest.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            try
            {
                // skin and move read their args by position, so too few args throws, and the catch
                // below reports it. key needs an exact KeyCode name such as Space.
                switch (words[0])
                {
                    case "frames": Frames(int.Parse(rest)); break;
                    case "tap": Tap(rest); break;
                    case "skin": Skin(args[0], int.Parse(args[1]), args[2]); break;
                    case "move": Move(float.Parse(args[0]), float.Parse(args[1])); break;
                    case "fire": Fire(rest == "down"); break;
                    case "key": PlayerLoop.PressKey(Enum.Parse<KeyCode>(rest)); break;
                    case "name": TypeName(rest); break;
                    case "show": output.Write(Show(rest == "" ? null : rest)); break;
                    case "world": output.Write(World()); break;
                    case "": break;
                    default: output.WriteLine("unknown command: " + words[0]); break;
                }
            }
            catch (Exception e)
            {
                // Any exception from parsing or from game code is written after the command line,
                // and the loop goes on with the next line.
                output.WriteLine(line + ": " + e.Message);
            }
        }
        // Runs when input ends or the game quits, so PlayerPrefs changes made during the run are
        // written.
        PlayerPrefs.Save();
    }
}

/*
 * Drives the game end to end from a freshly built scene. Each test taps named controls, presses
 * keys through PlayerLoop and steps frames, then checks game state, GUI text, the static Items
 * counters, PlayerPrefs and lines in the captured log. Restart rebuilds the scene over the same
 * PlayerPrefs file, so tests can check what survives a relaunch. The promotion tests put a local
 * HTTP server behind HttpClient.DefaultProxy.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

// One test a job of shared/jobs.md, each from the start's scene.
public class JobTests : GameTest
{
    List<Player> Players
    {
        get { return GameManager.instance.allPlayers; }
    }

    /// <summary>
    /// Pressing Q and running one frame ends the player's snake, as the debug-key test confirms
    /// through Me.isDead.
    /// </summary>
    void Die()
    {
        PlayerLoop.PressKey(KeyCode.Q);
        scene.Frames(1);
    }

    /// <summary>
    /// The 1.6 s wait is needed because no-revive cannot be tapped right after death, as the revive
    /// test asserts. The last 1.1 s lets the game reach MainMenu.
    /// </summary>
    void GameOver()
    {
        Die();
        Seconds(1.6f);
        Tap("no-revive");
        Seconds(1.1f);
    }

    [Fact]
    public void PlayStartsTheGameWithTheNamedSkinnedSnake()
    {
        Tap("play");

        Assert.Equal(GameState.InGame, GameManager.instance.gameState);
        // This is the name shown when none has been typed; the AI test checks that the first
        // computer snake does not use it.
        Assert.Equal("我是贪食蛇", Me.nameTxt.text);
        Assert.Same(SkinManager.instance.selectedSkin, Me.skin);
        Assert.Same(Me.skin.Kafa, Me.head.Sprite.sprite);
        Assert.Equal(9, Me.bodyParts.Count);
        Assert.True(scene.gui.InGameMenuPanel.activeSelf);
        Assert.False(scene.gui.mainMenuPanel.activeSelf);
        // Design events are logged as GameAnalytics, then the name and the value, so counting the
        // name counts the events.
        Assert.Equal(1, Count("GameAnalytics ClassicMode:StartTime"));
    }

    [Fact]
    public void TheJoystickSteersTheSnakeAndTheBodyAndCameraFollow()
    {
        Tap("play");
        Vector3 start = Me.head.Position;

        // After Move(40, 0), travel along +x must read as a forward angle of 270.
        Assert.True(scene.Move(40, 0));
        Seconds(1);

        Assert.True(Me.head.Position.x > start.x + 3);
        Assert.Equal(270f, Me.ForwardAngle, 1);
        Assert.True((Me.bodyParts[1].Position - Me.head.Position).magnitude < 1);
        Assert.Equal(Me.head.Position + new Vector3(0, 0, -10), GameManager.instance.myCamera.transform.position);
    }

    [Fact]
    public void EatingAnEggGrowsTheScore()
    {
        Tap("play");
        Vector3 ahead = Me.head.Position + Me.direction.normalized * 0.3f;
        GameObject egg = UnityEngine.Object.Instantiate(CollisionSystem.instance.egg1, ahead, Quaternion.identity);
        // Instantiate only creates the egg, so the test also files it in the collision grid. A
        // cell index is (int)y * 100 + (int)x, so a point at (12.7, 3.4) lands in cell 3 * 100 +
        // 12 = 312.
        CollisionSystem.instance.map[(int)ahead.y * 100 + (int)ahead.x].Add(new ColInfo(0.5f, egg));

        scene.Frames(1);

        Assert.False(egg.activeSelf);
        Assert.True(Me.score >= 83);
        Assert.Equal(Me.score.ToString(), scene.gui.scoreInGameTxt.text);
        Assert.Equal(Me.maxScore.ToString(), scene.gui.maxScoreInGameTxt.text);
        // This is called directly to write the eaten counters to the GUI; one egg shows as 1.
        scene.xp.CalculateXPtoAdd();
        Assert.Equal("1", scene.gui.eatenMass.text);
    }

    [Fact]
    public void FireBoostsAtTheCostOfTheTail()
    {
        Tap("play");
        int parts = Me.bodyParts.Count;

        // Fire acts without a frame: the speed scale jumps to 35 and one tail part is spent. Two
        // seconds after release, the speed scale is back between 0.9 and 1.
        Assert.True(scene.Fire(true));
        Assert.Equal(35f, Me.speedScale);
        Assert.Equal(parts - 1, Me.bodyParts.Count);
        scene.Fire(false);
        Seconds(2);

        Assert.False(Me.isOnAttack);
        Assert.InRange(Me.speedScale, 0.9f, 1f);
    }

    [Fact]
    public void HornsCutASnakeIntoFoodAndCountTheKill()
    {
        Tap("play");
        Player victim = Players[0];
        int parts = victim.bodyParts.Count;
        int food = DeadBodies();
        Vector3 part = victim.bodyParts[2].Position;
        // The hit is staged by hand. The enlarged head sits 0.2 left of the victim's third part
        // and faces right. A 3 by 3 block of victim entries, one unit apart, fills that part's
        // grid cell and its neighbours.
        Me.head.Position = part - new Vector3(0.2f, 0, 0);
        Me._direction = Vector3.right;
        Me.head.Scale = 1.5f;
        for (int dx = -1; dx <= 1; dx++)
        {
            for (int dy = -1; dy <= 1; dy++)
            {
                CollisionSystem.instance.AddBodyPart(victim.playerID, 1, 2, part + new Vector3(dx, dy));
            }
        }

        // Collision runs once without a frame, and each victim part becomes one dead-body entry,
        // so a victim of 9 parts adds 9.
        CollisionSystem.instance.CheckPlayerCollisions(Players);

        Assert.True(victim.isDead);
        Assert.Empty(victim.bodyParts);
        Assert.Equal(food + parts, DeadBodies());
        scene.xp.CalculateXPtoAdd();
        Assert.Equal("1", scene.gui.eatenEnemy.text);
    }

    [Fact]
    public void TwentyComputerSnakesMoveAndRespawn()
    {
        // The list already holds 20 computer snakes before play is tapped.
        Assert.Equal(20, Players.Count);
        Player ai = Players[0];
        Assert.NotEqual("我是贪食蛇", ai.name);
        Assert.Contains(ai.skin, scene.skins.skinsPrimitive.Concat(scene.skins.skinsVeteran));
        Vector3 before = ai.head.Position;

        Seconds(1);
        Assert.NotEqual(before, ai.head.Position);
        // One frame after Loose(0), the dead snake has left the list and a new one keeps the count
        // at 20.
        ai.Loose(0);
        scene.Frames(1);

        Assert.DoesNotContain(ai, Players);
        Assert.Equal(20, Players.Count);
    }

    [Fact]
    public void TheLeaderboardListsTheTopFiveWithThePlayerInColour()
    {
        Tap("play");
        // A score of 100000 puts the player first. The 1.1 s wait gives the board time to refresh,
        // and each other line's score is its last space-separated word.
        Me.score = 100000;

        Seconds(1.1f);

        string[] lines = scene.gameManager.leaderboard.leaderList.text.Split('\n', StringSplitOptions.RemoveEmptyEntries);
        Assert.Equal(5, lines.Length);
        Assert.Equal("<color=#DE4D4EFF>我是贪食蛇</color>", lines[0].Trim());
        int[] scores = lines.Skip(1).Select(l => int.Parse(l.Trim().Split(' ').Last())).ToArray();
        Assert.Equal(scores.OrderByDescending(s => s), scores);
    }

    [Fact]
    public void BoostersRunOnTimersAndAreUsedUp()
    {
        // Both boosters start at one and are used up. At 15 s the ghost timer is about half full,
        // and by 31 s both have ended and the alpha is back to 1.
        Tap("play", "ghost", "grow");

        Assert.True(Me.isUsingGhostBooster);
        Assert.True(Me.isUsingDoubleGrowBooster);
        Assert.Equal(0, Items.ghostBoosterYouHave);
        Assert.Equal(0, Items.doubleGrowBoosterYouHave);
        Assert.Equal("0", scene.gui.ghostBoosterCountTxtInGame.text);
        Assert.Equal(0.35f, Me.bodyParts[1].Sprite.color.a, 2);
        Seconds(15);
        Assert.Equal(0.5f, scene.gui.ghostBoosterTimeImage.fillAmount, 1);
        Seconds(16);

        Assert.False(Me.isUsingGhostBooster);
        Assert.False(Me.isUsingDoubleGrowBooster);
        Assert.Equal(1f, Me.bodyParts[1].Sprite.color.a);
        Assert.Equal(0f, scene.gui.growBoosterTimeImage.fillAmount);
    }

    [Fact]
    public void BoostersCostFiftyCoinsAndShortOfCoinsAToast()
    {
        // The starting 50 coins buy exactly one ghost booster. The grow purchase then fails and
        // logs one toast call on the Android activity.
        Tap("buy-ghost");
        Assert.Equal(0, Items.coinCountPlayerHas);
        Assert.Equal(2, Items.ghostBoosterYouHave);
        Assert.Equal("2", scene.gui.ghostBoosterCountTxtInMain.text);

        Tap("buy-grow");
        Assert.Equal(1, Items.doubleGrowBoosterYouHave);
        Assert.Equal(1, Count("currentActivity.showToast(0)"));
    }

    [Fact]
    public void ThreeBoosterVideosADayEvenAcrossARestart()
    {
        // The counter is reset before each tap so that every video adds one. The daily count stays
        // in PlayerPrefs, so the refusal outlasts Restart.
        for (int i = 0; i < 3; i++)
        {
            Items.ghostBoosterYouHave = 0;
            Tap("ghost-video");
        }

        Assert.Equal(1, Items.ghostBoosterYouHave);
        Assert.Equal(3, PlayerPrefs.GetInt("GetTimes_GhostSave"));
        Assert.StartsWith("明天再来", scene.gui.lookAudio_BoosterDec.text);
        Assert.False(scene.Tap("ghost-video"));
        Restart();
        Assert.False(scene.Tap("ghost-video"));
    }

    [Fact]
    public void ReviveKeepsTheFinalLengthOnceThenDeathEndsTheGame()
    {
        Tap("play");
        // The max score set before death becomes the length kept by the revive, which is allowed
        // only once per game.
        Me.maxScore = 150;
        Die();

        Assert.True(scene.gameManager.resurgencePopUp.activeSelf);
        Assert.False(scene.Tap("no-revive"));
        Seconds(1.6f);
        Tap("revive");

        int finalLength = scene.gameManager.finalLength;
        Assert.True(finalLength >= 150);
        Assert.Equal(finalLength, (int)Me.length);
        Assert.Equal(finalLength.ToString(), scene.gui.scoreInGameTxt.text);
        Assert.False(scene.gameManager.resurgencePopUp.activeSelf);
        Die();
        Assert.False(scene.gameManager.resurgencePopUp.activeSelf);
        Assert.Equal(GameState.GameOver, GameManager.instance.gameState);
    }

    [Fact]
    public void GameOverShowsTheScoreAndKeepsTheBest()
    {
        Tap("play");
        // A second game that never raises the score leaves the stored best unchanged.
        Me.maxScore = 120;
        GameOver();

        int best = Me.maxScore;
        Assert.Equal(GameState.MainMenu, GameManager.instance.gameState);
        Assert.True(scene.gui.mainMenuPanel.activeSelf);
        Assert.Equal(best.ToString(), scene.gui.yourScore.text);
        Assert.Equal(best, Items.bestScore);
        Assert.Equal(best.ToString(), scene.gui.higheScoreEndGameTxt.text);
        Assert.True(scene.gui.statisticsPopUp.activeSelf);
        Assert.True(scene.gui.doubleXpPopup.activeSelf);

        Tap("xp", "play");
        GameOver();
        Assert.Equal(best, Items.bestScore);
    }

    [Fact]
    public void DoubledXpReachesALevelWithCoinsAVeteranSkinAndALongerStart()
    {
        // Level 4 with 399 xp needs 400. Doubling the earned N xp carries 399 + 2N - 400 into
        // level 5, so N = 10 leaves 19. Veteran skin 0 is unlocked, and the next snake starts at
        // length 90.
        Items.currentXpLevel = 4;
        Items.currentInterXp = 399;
        Tap("play");
        GameOver();
        int earned = int.Parse(scene.gui.noDoubleXpTxt.text.TrimStart('+'));

        Tap("xp-video");

        Assert.Equal(5, Items.currentXpLevel);
        Assert.Equal(399 + 2 * earned - 400, Items.currentInterXp);
        Assert.Equal("0_0_", Items.unlockedExperienceSkins);
        Assert.True(scene.gui.popUpxpLevelReached.activeSelf);
        Assert.Equal("5", scene.gui.reachedXpLevelText.text);
        Assert.Equal(100, Items.coinCountPlayerHas);
        Seconds(4);
        Assert.Equal("5", scene.gui.currentXpLevelText.text);
        Tap("level-close", "play");
        Assert.Equal(90f, Me.length);
        // After a restart the veteran skin can be selected, which the skins test shows is refused
        // at first.
        Restart();
        Tap("skins");
        Assert.True(scene.Skin("veteran", 0, "select"));
    }

    [Fact]
    public void TheStartVideoStartsLonger()
    {
        // The start video begins at length 160 and raises the video count saved under
        // SkinManager's key to 1.
        Tap("play-video");

        Assert.Equal(GameState.InGame, GameManager.instance.gameState);
        Assert.Equal(160f, Me.length);
        Assert.Equal(1, Count("ClassicMode:RewardedStartTime"));
        Assert.Equal(1, PlayerPrefs.GetInt(SkinManager.instance.lookAudioTimesSave));
    }

    [Fact]
    public void SkinsAreBoughtSelectedAndCancelled()
    {
        List<Skin> skins = scene.skins.skinsPrimitive;
        Tap("skins");
        Assert.False(scene.Skin("primitive", 0, "select"));
        Assert.False(scene.Skin("veteran", 0, "select"));

        // With 50 coins the buy opens the coin panel and spends nothing. With 400 coins the skin
        // costs 300, leaving 100, and it is selected.
        Assert.True(scene.Skin("primitive", 1, "buy"));
        Assert.True(scene.gui.coinBuyPanel.activeSelf);
        Assert.Equal(50, Items.coinCountPlayerHas);
        Items.coinCountPlayerHas = 400;
        Assert.True(scene.Skin("primitive", 1, "buy"));
        Assert.Equal(100, Items.coinCountPlayerHas);
        Assert.Same(skins[1], scene.skins.selectedSkin);
        Assert.Same(skins[1].Kafa, scene.gui.kafaUI.sprite);

        // Cancel returns to the first primitive skin and saves -1 as the last selected ID. The
        // skin stays owned, so select works again.
        Assert.True(scene.Skin("primitive", 1, "cancel"));
        Assert.Same(skins[0], scene.skins.selectedSkin);
        Assert.Equal(-1, Items.lastSelectedSkinID);
        Assert.True(scene.Skin("primitive", 1, "select"));
        Tap("skins-close", "play");
        Assert.Same(skins[1], Me.skin);
    }

    [Fact]
    public void FiveVideosUnlockTheYoutubeSkin()
    {
        // After five videos and one frame, skin 15 is unlocked and selected, its ID appears as
        // _15_ in the unlocked list, and the button refuses further taps.
        Tap("skins");
        for (int i = 0; i < 5; i++)
        {
            Assert.True(scene.Skin("primitive", 15, "youtube"));
        }

        scene.Frames(1);

        Assert.Same(scene.skins.skinsPrimitive[15], scene.skins.selectedSkin);
        Assert.Contains("_15_", Items.unlockedPrimativeSkins);
        Assert.False(scene.Skin("primitive", 15, "youtube"));
    }

    [Fact]
    public void FreeCoinsByVideoThenATwoMinuteWait()
    {
        // With rewardWatched false the reward call reports the video as unfinished, so nothing is
        // paid; a watched video adds 25. The 119 shown after 1.05 s points to a 120 s wait, and
        // after 122 s more the tap works again.
        Tap("coins");
        Assert.True(scene.gui.earndCoinPopUp.activeSelf);
        AndroidJavaObject.rewardWatched = false;
        Tap("coins-video");
        Assert.Equal(50, Items.coinCountPlayerHas);
        AndroidJavaObject.rewardWatched = true;
        Tap("coins-video");

        Assert.Equal(75, Items.coinCountPlayerHas);
        Assert.False(scene.Tap("coins"));
        Seconds(1.05f);
        Assert.Equal("领取时间剩余：\n119秒", scene.ads.freeCashTime_Text.text);
        Assert.False(scene.gui.earndCoinPopUp.activeSelf);
        Seconds(122);
        Tap("coins");
    }

    [Fact]
    public void TheCoinShopShowsStoreLabelsAndPurchasesGoUnpaid()
    {
        // Pack2 adds 1000 coins, taking 50 to 1050, without payment. Restore only logs that it is
        // unsupported, and pack3, bought through the private method, logs a failure and adds
        // nothing.
        Assert.Equal("视频获取", scene.inapp.pack1Price.text);
        Assert.Equal("暂未开启", scene.inapp.pack6Price.text);
        Tap("shop");
        Assert.True(scene.inapp.coinPanel.activeSelf);

        Tap("pack2", "restore");
        Assert.Equal(1050, Items.coinCountPlayerHas);
        Assert.Equal(1, Count("RestorePurchases FAIL. Not supported on this platform"));
        typeof(InappController).GetMethod("BuyProductID", BindingFlags.NonPublic | BindingFlags.Instance)
            .Invoke(scene.inapp, new object[] { "com.lanbenex.insatiaio.pack3" });
        Assert.Equal(1, Count("OnPurchaseFailed: FAIL"));
        Assert.Equal(1050, Items.coinCountPlayerHas);

        Tap("shop-close");
        Assert.False(scene.inapp.coinPanel.activeSelf);
    }

    [Fact]
    public void ThePlayerNameIsSavedAndShownOverTheSnake()
    {
        // The typed name is saved under playerName. After a restart it fills the name field and is
        // returned by a new nameScript.
        Assert.True(scene.TypeName("Snake"));
        Tap("play");

        Assert.Equal("Snake", Me.nameTxt.text);
        Assert.Equal("Snake", PlayerPrefs.GetString("playerName"));
        Restart();
        Assert.Equal("Snake", scene.gameManager.names.nameText.text);
        Assert.Equal("Snake", new GameObject().AddComponent<nameScript>().getPlayerName());
    }

    [Fact]
    public void InterstitialsWaitOutTheirCoolDownAndRewardedAdsPlay()
    {
        // The counts fit an interstitial cool-down of about 5 s. There is none on the first open,
        // one for the close and reopen made 5.1 s later, and another on the close after a further
        // 5.1 s.
        Tap("shop");
        Assert.Equal(0, Count("ShowAdsGG"));
        Seconds(5.1f);
        Tap("shop-close", "shop");
        Assert.Equal(1, Count("ShowAdsGG"));
        Seconds(5.1f);
        Tap("shop-close");
        Assert.Equal(2, Count("ShowAdsGG"));

        // Playing the rewarded ad uses it up, and it is not ready again at once.
        Assert.True(scene.adControl.isIncentivizedAvailable());
        Tap("video");
        Assert.False(scene.adControl.isIncentivizedAvailable());
        Tap("more-games", "ad-test");
        Assert.Equal(1, Count("currentActivity.MoreGame()"));
        Assert.Equal(1, Count("Heyzap mediation test suite"));
    }

    [Fact]
    public void EscapeOnTheMainMenuAsksToExitAndYesQuits()
    {
        // The 5.1 s wait lets the cool-down pass, so Escape both shows an interstitial and asks
        // the Android activity for the exit dialog.
        Seconds(5.1f);
        PlayerLoop.PressKey(KeyCode.Escape);
        scene.Frames(1);
        Assert.Equal(1, Count("currentActivity.ShowAdsGG()"));
        Assert.Equal(1, Count("currentActivity.ExitGame()"));

        Tap("exit-yes");

        Assert.True(Application.hasQuit);
        Assert.Contains("gameOpenCount", File.ReadAllText(Environment.GetEnvironmentVariable("INSATIA_PLAYERPREFS")));
    }

    [Fact]
    public void AnUnreachablePromotionServerShowsNothing()
    {
        // The promotion arrives over HTTP, so frames run for up to 15 real seconds. With the proxy
        // unreachable, it ends with the panel hidden and no banner image.
        for (DateTime end = DateTime.Now.AddSeconds(15); !scene.promotion.isShown && DateTime.Now < end;)
        {
            scene.Frames(1);
        }

        Assert.True(scene.promotion.isShown);
        Assert.False(scene.promotion.parent.activeSelf);
        Assert.Null(scene.promotion.image.sprite);
    }

    [Fact]
    public void AServedPromotionShowsItsBannerAndIcon()
    {
        // Port 0 lets the system pick a free port, which is read back from LocalEndpoint. The
        // proxy then routes the rebuilt scene's HTTP requests to this server.
        TcpListener server = new TcpListener(IPAddress.Loopback, 0);
        server.Start();
        Task serving = Serve(server);
        HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:" + ((IPEndPoint)server.LocalEndpoint).Port);
        Restart();

        for (DateTime end = DateTime.Now.AddSeconds(15); !scene.promotion.miniIcon.gameObject.activeInHierarchy && DateTime.Now < end;)
        {
            scene.Frames(1);
        }
        server.Stop();

        Assert.True(scene.promotion.parent.activeSelf);
        // The served banner is 200 by 50 and is shown 100 wide, so its height scales to 50 * 100 /
        // 200 = 25.
        Assert.Equal(200f, scene.promotion.image.sprite.rect.width);
        Assert.Equal(new Vector2(100, 25), scene.promotion.image.GetComponent<RectTransform>().sizeDelta);
        Assert.Equal("Play Snake", scene.promotion.iconText.text);
        Tap("promo");
        Assert.False(scene.promotion.parent.activeSelf);
        Tap("promo-icon", "promo-show");
        Assert.Equal(2, Count("Application.OpenURL http://game.example/play"));
        Assert.True(scene.promotion.parent.activeSelf);
        Tap("promo-close");
        Assert.False(scene.promotion.parent.activeSelf);
    }

    /// <summary>
    /// The server answers one request per connection. It reads the request line, skips headers up
    /// to the blank line and replies 200 with Connection: close. Proxied request lines carry the
    /// full URL, so image paths get a PNG header: 200 wide for b.png, 64 otherwise, 50 high.
    /// Anything else gets the JSON. Only Stop ends the loop.
    /// </summary>
    static async Task Serve(TcpListener server)
    {
        byte[] json = Encoding.UTF8.GetBytes("{\"yayinDurum\":\"true\",\"banner\":\"b.png\",\"icon\":\"i.png\",\"url\":\"http://game.example/play\",\"yazi\":\"Snake\"}");
        while (true)
        {
            using (TcpClient client = await server.AcceptTcpClientAsync())
            {
                NetworkStream stream = client.GetStream();
                StreamReader reader = new StreamReader(stream);
                string request = reader.ReadLine();
                while (reader.ReadLine() != "")
                {
                }
                byte[] body = request.Contains("/upload/reklamlar/") ? Png(request.Contains("b.png") ? 200 : 64, 50) : json;
                byte[] head = Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n");
                await stream.WriteAsync(head.Concat(body).ToArray());
            }
        }
    }

    static byte[] Png(int width, int height)
    {
        // The PNG is only 24 bytes: the signature and the IHDR length and type, then width and
        // height big-endian at offsets 16 and 20, with no pixel data.
        byte[] png = new byte[24];
        new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G', 13, 10, 26, 10, 0, 0, 0, 13, (byte)'I', (byte)'H', (byte)'D', (byte)'R' }.CopyTo(png, 0);
        System.Buffers.Binary.BinaryPrimitives.WriteInt32BigEndian(png.AsSpan(16), width);
        System.Buffers.Binary.BinaryPrimitives.WriteInt32BigEndian(png.AsSpan(20), height);
        return png;
    }

    [Fact]
    public void DesignEventsReachAnalytics()
    {
        // Opening the skins panel twice logs two icon events but the first-show event once.
        Tap("skins", "skins-close", "skins");

        Assert.Equal(1, Count("GameAnalytics SessionCount 1"));
        Assert.Equal(2, Count("PanelShowCount:ShowSkinPanelFromIcon"));
        Assert.Equal(1, Count("PanelShowCount:FirstShowSkinPanelCount"));
    }

    [Fact]
    public void OpensAreCountedAndOnlyABetterScoreIsPosted()
    {
        // Each scene build counts one open, and Restart keeps the file, so the second build reads
        // 2. A lower posted score leaves the best score at 500.
        Assert.Equal(1, PlayerPrefs.GetInt("gameOpenCount"));
        Restart();
        Assert.Equal(2, PlayerPrefs.GetInt("gameOpenCount"));

        GameServicesController.PostScoreToLeaderboard(500);
        GameServicesController.PostScoreToLeaderboard(100);
        Assert.Equal(500, Items.bestScore);
    }

    [Fact]
    public void FacebookOpensThePage()
    {
        Tap("facebook");

        Assert.Equal(1, Count("Application.OpenURL https://www.facebook.com/sample-page-000/"));
    }

    [Fact]
    public void DebugKeysCutPlayerZeroBoostAndKillTheSnake()
    {
        Tap("play");
        Player first = Players[0];
        int parts = Me.bodyParts.Count;

        // Both keys are pressed before a single frame. Together they kill Players[0], which leaves
        // the list, and start the player's attack at the cost of one part.
        PlayerLoop.PressKey(KeyCode.M);
        PlayerLoop.PressKey(KeyCode.H);
        scene.Frames(1);
        Assert.True(first.isDead);
        Assert.DoesNotContain(first, Players);
        Assert.True(Me.isOnAttack);
        Assert.Equal(parts - 1, Me.bodyParts.Count);

        Die();
        Assert.True(Me.isDead);
        Assert.True(scene.gameManager.resurgencePopUp.activeSelf);
    }

    [Fact]
    public void TheGizmoDrawsThePlayersHeading()
    {
        Tap("play");
        scene.Move(40, 0);

        Seconds(1.1f);

        (Vector3 from, Vector3 to) line = Assert.Single(Gizmos.drawnLines);
        Assert.Equal(5f, (line.to - line.from).magnitude, 3);
        Assert.True(line.to.x - line.from.x > 4.9f);
    }

    [Fact]
    public void PoolsAndParticlesAreReused()
    {
        Assert.Equal(1000, scene.pool.bodyParts.Count);
        Assert.Equal(750, scene.pool.eatableObjects.Count);
        // Deactivating a spawned part returns it to the pool: the next spawn hands back the same
        // object, moved to the new position.
        GameObject part = scene.pool.SpawnBodyPart(Vector3.one);
        part.SetActive(false);
        Assert.Same(part, scene.pool.SpawnBodyPart(Vector3.zero));
        Assert.Equal(Vector3.zero, part.transform.position);

        // The private particles stack holds the idle systems. After 4.1 s the played system is
        // back on top, stopped, and the next play reuses it at the new position.
        Stack<ParticleSystem> ready = (Stack<ParticleSystem>)typeof(ParticleManager)
            .GetField("particles", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(scene.particles);
        scene.particles.PlayParticle(Vector3.one);
        Seconds(4.1f);
        ParticleSystem reused = ready.Peek();
        Assert.False(reused.isPlaying);
        scene.particles.PlayParticle(new Vector3(3, 4));
        Assert.True(reused.isPlaying);
        Assert.Equal(new Vector3(3, 4), reused.transform.position);
    }

    [Fact]
    public void TheLoadingPanelShowsAfterThreeSecondsForThree()
    {
        // The loading panel appears between 2.9 s and 3.1 s and hides 3 s later, while the hit
        // overlay stays off.
        Seconds(2.9f);
        Assert.False(scene.gui.loadingPanel.activeSelf);
        Seconds(0.2f);
        Assert.True(scene.gui.loadingPanel.activeSelf);
        Assert.False(scene.gui.healthHit.activeSelf);
        Seconds(3);
        Assert.False(scene.gui.loadingPanel.activeSelf);
    }
}

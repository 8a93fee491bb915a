/*
 * xUnit facts that run on the GameTest fixture and check the game rules behind each job. They
 * cover losing and earning body length, collision ray casts and eating, path points, daily video
 * limits, paid packs, XP levels and skin grid buttons. Most tests first call Tap("play") to start
 * a round. They then call members of Me, GameManager, CollisionSystem or the scene managers
 * directly and assert on the state that results.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

// The rules the jobs rest on.
public class RuleTests : GameTest
{
    [Fact]
    public void LoosingBelowPartFourKillsAndEveryLostPartBecomesFood()
    {
        Tap("play");
        int food = DeadBodies();

        // Six parts remain, with length 50 and the skin's Kuyruk sprite on the last one. A later
        // Loose(20) leaves the count at 6, so a request that large does not take parts. Across all
        // three calls the dead-body count rises by exactly 9.
        Me.Loose(6);
        Assert.False(Me.isDead);
        Assert.Equal(6, Me.bodyParts.Count);
        Assert.Equal(50f, Me.length);
        Assert.Same(Me.skin.Kuyruk, Me.bodyParts[5].Sprite.sprite);
        Me.Loose(20);
        Assert.Equal(6, Me.bodyParts.Count);

        Me.Loose(3);
        Assert.True(Me.isDead);
        Assert.Empty(Me.bodyParts);
        Assert.Equal(food + 9, DeadBodies());
    }

    [Fact]
    public void EarningIsDoubledByDoubleGrowNotByGhostAndGrowsTheBody()
    {
        Tap("play");
        Player ai = GameManager.instance.allPlayers[0];
        float aiLength = ai.length;

        // Worked lengths: +10 gives 90 and 9 parts. With double grow the same +10 adds 20, giving
        // 110, 10 parts and bodySize 1 + 110/800. With ghost alone it adds only 8.625.
        Me.Earn(10);
        Assert.Equal(90f, Me.length);
        Assert.Equal(9, Me.bodyParts.Count);
        Me.UseDoubleGrowBooster();
        Me.Earn(10);
        Assert.Equal(110f, Me.length);
        Assert.Equal(10, Me.bodyParts.Count);
        Assert.Equal(1 + 110 / 800f, Me.bodySize, 4);
        Assert.Equal("110", scene.gui.scoreInGameTxt.text);
        Me.isUsingDoubleGrowBooster = false;
        Me.UseGhostBooster();
        Me.Earn(10);
        Assert.Equal(118.625f, Me.length);

        // The AI player gets 15 for Earn(10), one and a half times the amount.
        ai.Earn(10);
        Assert.Equal(aiLength + 15, ai.length);
    }

    [Fact]
    public void RayCastsSkipTheOwnBodyStopAtTheBorderAndEatingNeedsABigHead()
    {
        CollisionSystem collision = CollisionSystem.instance;
        Player a = GameManager.instance.allPlayers[0];
        Player b = GameManager.instance.allPlayers[1];
        // Clears the map cells at row 50, x 50..55, so no earlier content sits on the ray. Index =
        // y * 100 + x, a row-major grid 100 wide.
        for (int x = 50; x < 56; x++)
        {
            collision.map[50 * 100 + x].Clear();
        }
        collision.AddBodyPart(a.playerID, 1, 3, new Vector2(52, 50));

        // A ray from (50,50) going right over 4 units misses a's own part and returns -1, but b's
        // ray finds a. Started at x 99.4, the ray passes the border and returns 0.
        Assert.Equal(-1, collision.RayCastForPlayers(new Vector2(50, 50), Vector3.right, 4, a).playerID);
        Assert.Equal(a.playerID, collision.RayCastForPlayers(new Vector2(50, 50), Vector3.right, 4, b).playerID);
        Assert.Equal(0, collision.RayCastForPlayers(new Vector2(99.4f, 50), Vector3.right, 4, b).playerID);
        // b's own part in the same cell is skipped, so b's ray still reports a.
        collision.AddBodyPart(b.playerID, 1, 3, new Vector2(52, 50));
        Assert.Equal(a.playerID, collision.RayCastForPlayers(new Vector2(50, 50), Vector3.right, 4, b).playerID);

        Tap("play");
        // Puts the egg just ahead of the head, one fifth of the unit direction away. With head
        // scale 0.4 it stays active, and with scale 1 it is eaten and deactivated.
        GameObject egg = UnityEngine.Object.Instantiate(collision.egg2, Me.head.Position + Me.direction.normalized / 5f, Quaternion.identity);
        collision.AddDeadBody(new BodyPart { Transform = egg.transform, Position = egg.transform.position, Scale = 0.5f });
        List<Player> me = new List<Player> { Me };
        Me.head.Scale = 0.4f;
        collision.PlayersToStaticCollision(me);
        Assert.True(egg.activeSelf);
        Me.head.Scale = 1f;
        collision.PlayersToStaticCollision(me);
        Assert.False(egg.activeSelf);
    }

    [Fact]
    public void PathsSkipClosePointsAndReuseDeletedOnes()
    {
        PathInsatia path = new PathInsatia();
        // A point 0.5 away from the head only moves it and links no next point. A point 1 away
        // makes a new head, with the old point as its next.
        path.addPointToHead(Vector3.zero);
        path.addPointToHead(new Vector3(0.5f, 0));
        Assert.Null(path.head.nextPoint);

        path.addPointToHead(new Vector3(1, 0));
        Point first = path.head.nextPoint;
        Assert.Equal(Vector3.zero, first.position);
        // Deleting the head and then adding a point gives back the same Point object as the new
        // head.
        path.deletePoint(path.head);
        Assert.Null(path.head.nextPoint);
        path.addPointToHead(new Vector3(2, 0));
        Assert.Same(first, path.head);
    }

    [Fact]
    public void EachDailyVideoCountResetsOnANewDay()
    {
        GUiManager gui = scene.gui;
        for (int i = 0; i < 3; i++)
        {
            // Sets the held boosters to 0 before each tap.
            Items.doubleGrowBoosterYouHave = 0;
            Tap("grow-video");
        }
        Assert.Equal(3, gui.getTime_Grow);
        Assert.StartsWith("明天再来", gui.lookAudio_GrowDec.text);

        // Sets the private today field to tomorrow through reflection. SetBoostersBtn then sees a
        // new day and resets the counter, the saved pref and the label.
        typeof(GUiManager).GetField("today", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(gui, DateTime.Now.AddDays(1));
        gui.SetBoostersBtn();
        Assert.Equal(0, gui.getTime_Grow);
        Assert.Equal(0, PlayerPrefs.GetInt(gui.getTimes_GrowSave));
        Assert.Equal("剩余（3/3)", gui.lookAudioTimes_Grow.text);
    }

    [Fact]
    public void PaidPropsGiveTheirPacksCoins()
    {
        // Coins start at 0 here. Pack "0" adds 650, pack "5" adds 56000 and pack "6" adds nothing.
        scene.ads.GivePayProp("0");
        Assert.Equal(650, Items.coinCountPlayerHas);
        scene.ads.GivePayProp("5");
        Assert.Equal(56650, Items.coinCountPlayerHas);
        scene.ads.GivePayProp("6");
        Assert.Equal(56650, Items.coinCountPlayerHas);
    }

    [Fact]
    public void ALevelNeedsAHundredTimesItsNumber()
    {
        XpManager xp = scene.xp;
        xp.ResetValuesForStart();
        for (int i = 0; i < 10; i++)
        {
            xp.AddEatableMass();
        }
        xp.CalculateXPtoAdd();
        Assert.Equal("+10 经验", scene.gui.earnedXPTxtOnDoublePopup.text);

        // Level 1 needs 100 XP. 89 + 10 = 99 stays on level 1, while 90 + 10 = 100 moves to level
        // 2 with 0 XP and opens the popup.
        Items.currentInterXp = 89;
        xp.CalculateXPlevel(false);
        Assert.Equal(1, Items.currentXpLevel);
        Assert.Equal(99, Items.currentInterXp);
        Assert.False(scene.gui.popUpxpLevelReached.activeSelf);

        Items.currentInterXp = 90;
        xp.CalculateXPlevel(false);
        Assert.Equal(2, Items.currentXpLevel);
        Assert.Equal(0, Items.currentInterXp);
        Assert.True(scene.gui.popUpxpLevelReached.activeSelf);
    }

    [Fact]
    public void GridItemsShowTheButtonOfTheirState()
    {
        SkinGridItem selected = Item(SkinType.primitive, 0);
        SkinGridItem forSale = Item(SkinType.primitive, 2);
        SkinGridItem veteran = Item(SkinType.veteran, 0);
        SkinGridItem youtube = Item(SkinType.primitive, 15);

        Assert.True(selected.cancelBtn.activeSelf);
        Assert.True(forSale.buyBtn.activeSelf);
        Assert.False(forSale.useBtn.activeSelf);
        Assert.True(veteran.lockedBtn.activeSelf);
        Assert.Same(youtube.youtube, youtube.buyBtn);
        Assert.True(youtube.youtube.activeSelf);
        Assert.True(scene.skins.gridParent.GetChild(0).GetComponent<SkinGridItem>().skin.isSocialReward);

        // Marking this skin as unlocked and filling it again switches it from the locked button to
        // the use button.
        Items.unlockedExperienceSkins = "0_0_";
        veteran.Fill(veteran.skin, SkinType.veteran, 0, 0, "5");
        Assert.True(veteran.useBtn.activeSelf);
        Assert.False(veteran.lockedBtn.activeSelf);
    }

    /// <summary>
    /// Looks at each child of the grid in order and returns the first item whose type and id both
    /// match, or null when none do.
    /// </summary>
    SkinGridItem Item(SkinType type, int id)
    {
        for (int i = 0; i < scene.skins.gridParent.childCount; i++)
        {
            SkinGridItem item = scene.skins.gridParent.GetChild(i).GetComponent<SkinGridItem>();
            if (item.type == type && item.skinId == id)
            {
                return item;
            }
        }
        return null;
    }
}

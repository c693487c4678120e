/*
 * Checks single rules and edge cases of the game scene through the same SceneTest helpers. The
 * rules cover the saved top-ten board, lives and healing, harmful contacts, level rises, weighted
 * platform kinds, bag limits, quicksand, default settings, per-metre scoring, input filtering, and
 * ground effects on jumps and slides. OnlyKind and Create pick a platform's kind and height
 * directly. Touch and SendMessage deliver contacts without waiting for physics.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The rules, branches and error paths that the jobs rest on.</summary>
public class RuleTests : SceneTest
{
    /// <summary>
    /// Reads board slot i (1 to 10) back as its score, name and icon keys.
    /// </summary>
    private static (int, string, int) Slot(int i) =>
        (PlayerPrefs.GetInt("BestScore_" + i), PlayerPrefs.GetString("BestScore_" + i + "_Name"), PlayerPrefs.GetInt("BestScore_" + i + "_Icon"));

    [Fact]
    public void TheBoardPutsATieAboveShiftsTheLowerSlotsTogetherAndSavesOnce()
    {
        // Fills the board with 100, 90, … 10 (110 − 10·i), all with icon 1.
        for (int i = 1; i <= 10; i++)
        {
            PlayerPrefs.SetInt("BestScore_" + i, 110 - 10 * i);
            PlayerPrefs.SetString("BestScore_" + i + "_Name", "n" + i);
            PlayerPrefs.SetInt("BestScore_" + i + "_Icon", 1);
        }
        Play();
        gm.Coin = 3;
        gm.Score = 70;
        // Calling EndGame twice must record the run only once. Score 70 ties slot 4 and goes above
        // it, slots below shift down with name and icon together, and 10 falls off.
        gm.EndGame();
        gm.EndGame();
        var expected = new[] { (100, "n1", 1), (90, "n2", 1), (80, "n3", 1), (70, "Luke", 0), (70, "n4", 1), (60, "n5", 1), (50, "n6", 1), (40, "n7", 1), (30, "n8", 1), (20, "n9", 1) };
        Assert.Equal(expected, Enumerable.Range(1, 10).Select(Slot));
        // The coin key starts empty, so the saved total is just the run's 3.
        Assert.Equal((3, 70), (PlayerPrefs.GetInt("Coin"), PlayerPrefs.GetInt("BestScore")));

        Play();
        gm.Score = 25;
        gm.EndGame();
        // A later run scoring 25 takes slot 10 from the 20, while the best score stays 70.
        Assert.Equal(expected.Take(9).Append((25, "Luke", 0)), Enumerable.Range(1, 10).Select(Slot));
        Assert.Equal(70, PlayerPrefs.GetInt("BestScore"));
    }

    [Fact]
    public void OnlyALossWithLivesLeftStartsTheReviveAndHealCapsAt3()
    {
        Start();
        gm.Hp = 2;
        // Lowering Hp from 3 to 2 sets Die and a 2 s revive counter. Both are reset before each
        // heal so that only the heal's effect is checked.
        Assert.True(gm.Die);
        Assert.Equal(2f, gm.reviveCounter);
        gm.Die = false;
        gm.reviveCounter = 0f;
        // Healing 5 from 2 stops at 3, while healing 1 from 1 gives 2.
        gm.Heal(5);
        Assert.Equal(3, gm.Hp);
        gm.Hp = 1;
        gm.Die = false;
        gm.reviveCounter = 0f;
        gm.Heal(1);
        Assert.Equal(2, gm.Hp);
        // Dropping to 0 lives must not start a revive.
        gm.Hp = 0;
        Assert.False(gm.Die);
        Assert.Equal(0f, gm.reviveCounter);
    }

    [Fact]
    public void FloorAndEnemyAreHarmlessDuringAMultiJumpAndLavaEndsTheRunAtOnce()
    {
        Play();
        GameObject enemy = gm.GetInactiveObject(ObjectType.Enemy);
        enemy.SetActive(true);
        // During a multi-jump, touching the floor or an enemy costs nothing.
        gm.IsNjumping = true;
        Touch(s.floor);
        Touch(enemy);
        Assert.Equal(3, gm.Hp);
        gm.IsNjumping = false;
        Touch(enemy);
        Assert.Equal(2, gm.Hp);
        // Lava takes every remaining life at once and ends the run.
        Touch(Host.SceneObjects().Single(go => go.tag == "Lava"));
        Assert.Equal((0, GameState.GAMEOVER, true), (gm.Hp, gm.gameState, s.player.IsDead));
    }

    [Fact]
    public void TheStartPlatformCostsALifeAndTheLastLifeEndsTheRun()
    {
        Play();
        s.Step();
        // After Play the player already stands on the first platform, so landing on the start
        // platform counts as a fall. It costs a life and puts the player 1 unit above the current
        // tile.
        var landing = new Collision2D(s.startTile.GetComponent<Collider2D>());
        s.player.gameObject.SendMessage("OnCollisionEnter2D", landing);
        Assert.Equal(2, gm.Hp);
        Assert.Equal(gm.CurrentTile.transform.position.y + 1f, s.player.transform.position.y, 3);
        gm.Hp = 1;
        s.player.gameObject.SendMessage("OnCollisionEnter2D", landing);
        Assert.Equal((0, GameState.GAMEOVER), (gm.Hp, gm.gameState));
    }

    [Fact]
    public void TheLevelRises100mAfterTheLastRiseAndStopsAt12()
    {
        Start();
        gm.Advance.coinProbability = gm.Advance.itemProbability = 0f;
        // A level rises only 100 m after the last rise. At 99.9 m it stays 1, at 130 m it becomes
        // 2 (the rise is at 130), at 200 m it is only 70 above, and at 230 m it reaches 3.
        foreach ((float height, int level) in new[] { (99.9f, 1), (130f, 2), (200f, 2), (230f, 3) })
        {
            Create(height);
            Assert.Equal(level, gm.Level);
        }
        // Twelve more heights from 330 to 1430 m would lift the level to 15, but it stops at 12.
        for (float height = 330f; height <= 1500f; height += 100f)
            Create(height);
        Assert.Equal(12, gm.Level);
    }

    [Fact]
    public void EachLevelDrawsOnlyItsOwnKindsAndEnemiesComeFromLevel11()
    {
        int[][] families =
        {
            new[] { 3, 4, 5 }, new[] { 6, 7, 8 }, new[] { 9, 10, 11, 12, 21, 22 }, new[] { 13, 14, 15, 16, 23, 24 },
            new[] { 17, 18, 19, 20, 25, 26 }, new[] { 27, 28, 29 }, new[] { 30, 31, 32 }, new[] { 33, 34, 35 }
        };
        Start();
        gm.Advance.coinProbability = gm.Advance.itemProbability = 0f;
        for (int level = 2; level <= 11; level++)
        {
            // Thirty platforms at the height where the level rises: level 2 at 100 m, level 3 at
            // 200 m and so on.
            int[] kinds = Enumerable.Range(0, 30).Select(i => Kind(Create(level * 100f - 100f))).ToArray();
            Assert.Equal(level, gm.Level);
            if (level <= 9)
                Assert.All(kinds, k => Assert.Contains(k, families[level - 2]));
            // The enemy pool is untouched until level 11 first draws an enemy.
            Assert.Equal(level == 11, gm.enemyPool.Count < 10);
        }
    }

    [Fact]
    public void AKindWithWeight0IsNeverDrawnEvenBetweenOthers()
    {
        Start();
        OnlyKind("grassL");
        gm.Advance.grassS.weight = 10f;
        // Only grassL and grassS have weight, so 60 draws may yield only tile types 0 and 2.
        Assert.All(Enumerable.Range(0, 60).Select(i => Kind(Create(0f))), k => Assert.True(k == 0 || k == 2));
    }

    [Fact]
    public void TheBagStacksAKindHoldsAtMostFiveKindsAndDropsAnEmptySlot()
    {
        Start();
        gm.GetItem(0);
        gm.GetItem(0);
        // A second pickup of a kind stacks into its slot as "x2".
        Assert.Equal("x2", Assert.Single(s.Bag()).numText.text);
        for (int kind = 1; kind <= 4; kind++)
            gm.GetItem(kind);
        // With five kinds held, a sixth kind is refused.
        gm.GetItem(5);
        Assert.Equal(new[] { 0, 1, 2, 3, 4 }, s.Bag().Select(i => i.ItemType));
        // The first use takes the stack from 2 to 1, and the second empties it and removes the
        // slot.
        s.Bag()[0].OnItemBtn();
        Assert.Equal(5, s.Bag().Length);
        s.Bag()[0].OnItemBtn();
        Assert.Equal(new[] { 1, 2, 3, 4 }, s.Bag().Select(i => i.ItemType));
    }

    [Fact]
    public void QuicksandGoesBackOnceWhetherLeftOrTimedOutAndTheReviveTakesTheNextTile()
    {
        Play();
        Climb();
        OnlyKind("quicksandL");
        Climb();
        GameObject left = gm.NextTile;
        // A long quicksandTime keeps this platform from sinking, so it is recycled only by being
        // left behind.
        left.GetComponent<Tile>().quicksandTime = 5f;
        OnlyKind("grassL");
        Climb();
        Climb();
        Assert.False(left.activeSelf);
        // A platform pooled twice would appear as a duplicate in the pool.
        Assert.Equal(gm.tilePool.Count, gm.tilePool.Distinct().Count());

        OnlyKind("quicksandL");
        Climb();
        GameObject timedOut = gm.NextTile;
        OnlyKind("grassL");
        Climb();
        GameObject next = gm.NextTile;
        // Standing past the quicksand time sinks the platform. It must be pooled exactly once, and
        // the player must lose its footing.
        s.StepFor(1.6f);
        s.Step();
        Assert.False(timedOut.activeSelf || s.player.IsOnTile);
        Assert.Equal(1, gm.tilePool.Count(t => t == timedOut));
        Assert.Equal(gm.tilePool.Count, gm.tilePool.Distinct().Count());
        // The fall costs a life, and the revive lands on the next platform, not on the sunk one.
        s.StepFor(5f, () => s.player.IsOnTile);
        Assert.Equal(2, gm.Hp);
        Assert.Same(next, gm.CurrentTile);
    }

    [Fact]
    public void MissingSettingsReadAsOnAndAreWrittenAs1()
    {
        Start();
        Assert.True(gm.IsMusicOn && gm.IsSoundEffectsOn);
        // With no saved settings, both read as on and are written back as 1.
        Assert.Equal((1, 1), (PlayerPrefs.GetInt("IsMusicOn"), PlayerPrefs.GetInt("IsSoundEffectsOn")));
    }

    [Fact]
    public void EachMetreScoresOnceEvenSeveralInAFrameOrAfterAFall()
    {
        Play();
        // Without gravity the placed player stays at each height. At 3.2 m three metres score in
        // one frame, dropping to 1 m keeps 3, and 4.1 m adds only the fourth metre.
        s.body.gravityScale = 0f;
        foreach ((float up, int score) in new[] { (3.2f, 3), (1f, 3), (4.1f, 4) })
        {
            s.player.transform.position = new Vector3(0f, gm.PlayerInitHeight + up, 0f);
            s.Step();
            Assert.Equal(score, gm.Score);
        }
    }

    [Fact]
    public void NoAimOverTheUIADragOffTheScreenJumpsAndNoJumpAfterGameOver()
    {
        Play();
        // With the skill button shown, a press at (900, 100) counts as over the UI, so it starts
        // no aim and no jump.
        s.inGame.skillBtn.SetActive(true);
        Input.SetMouse(true, new Vector2(900f, 100f));
        s.StepFor(0.2f);
        Input.SetMouse(false, new Vector2(900f, 100f));
        s.Step();
        Assert.False(s.player.particle.activeSelf);
        Assert.Equal(0f, s.body.velocity.y);

        Input.SetMouse(true, new Vector2(540f, 960f));
        s.StepFor(0.2f);
        // Dragging off the left edge of the screen launches at once, up and to the left, while the
        // press is still held.
        Input.SetMouse(true, new Vector2(-10f, 960f));
        s.Step();
        Assert.True(s.body.velocity.y > 0f && s.body.velocity.x < 0f);
        Input.SetMouse(false, new Vector2(-10f, 960f));
        s.StepFor(3f, () => s.player.IsOnTile);

        // After game over a full drag neither aims nor jumps.
        gm.gameState = GameState.GAMEOVER;
        s.Drag(0f, 0.5f);
        Assert.False(s.player.particle.activeSelf);
        Assert.Equal(0f, s.body.velocity.y);
    }

    [Fact]
    public void GroundKindsSetTheJumpPowerAndShowTheirTipOnce()
    {
        Play();
        Climb();
        LandOn("sandM");
        Assert.Equal("Tip: 沙地上的弹跳能力减半！", s.tips.tipsText.text);
        // The tip is cleared so the check can show it does not come back on the second landing on
        // sand.
        s.tips.tipsText.text = "";
        Climb();
        Assert.Equal("", s.tips.tipsText.text);
        s.Drag(0f, 0.4f);
        // Sand halves the jump: 0.4 s held × 15 × 0.5 / mass.
        Assert.Equal(0.4f * 15f * 0.5f / s.body.mass, s.body.velocity.y, 1);
    }

    [Fact]
    public void SnowAndIceKeepASlideWhileOtherGroundStops()
    {
        Play();
        Climb();
        // Snow keeps a slide (x 1 becomes 2) and ice keeps a faster one (x 3 becomes 7/√2 ≈ 4.95),
        // while rock stops the player at once. Every landing zeroes the vertical speed.
        foreach ((string kind, Vector2 landing, Vector2 after) in new[]
        {
            ("snowL", new Vector2(1f, -3f), new Vector2(2f, 0f)),
            ("iceL", new Vector2(3f, -3f), new Vector2(7f / Mathf.Sqrt(2f), 0f)),
            ("rockL", new Vector2(1f, -3f), Vector2.zero)
        })
        {
            OnlyKind(kind);
            GameObject tile = Create(0f);
            Bounds top = tile.GetComponent<BoxCollider2D>().bounds;
            // Puts the player's collider bottom on the platform top: top edge + (player y −
            // collider bottom).
            s.player.transform.position = new Vector3(top.center.x, top.max.y + s.player.transform.position.y - s.box.bounds.min.y, 0f);
            s.body.velocity = landing;
            s.player.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D(tile.GetComponent<Collider2D>()));
            Assert.Equal(after.x, s.body.velocity.x, 3);
            Assert.Equal(0f, s.body.velocity.y);

            s.StepFor(0.2f);
            Assert.Equal(after.x != 0f, s.player.transform.position.x != top.center.x);
            // The slide must end within 2 s with the player still on the same platform.
            s.StepFor(2f, () => s.body.velocity.x == 0f);
            Assert.Equal(0f, s.body.velocity.x);
            Assert.Same(tile, gm.CurrentTile);
            Assert.True(s.player.IsOnTile);
        }
    }

    [Fact]
    public void MovingKindsMoveAndThePlayerRidesThem()
    {
        Play();
        OnlyKind("grassL_MovingVertically");
        GameObject tile = Create(0f);
        s.player.transform.position = tile.transform.position + new Vector3(0f, 1.5f, 0f);
        s.StepFor(2f, () => s.player.IsOnTile);
        Assert.Same(tile.transform, s.player.transform.parent);
        // The player rides the vertical platform as its child, keeping the same height above it
        // within 0.01.
        float above = s.player.transform.position.y - tile.transform.position.y, y = tile.transform.position.y;
        s.StepFor(0.5f);
        Assert.NotEqual(y, tile.transform.position.y);
        Assert.Equal(above, s.player.transform.position.y - tile.transform.position.y, 2);

        OnlyKind("sandM_MovingHorizontally");
        // Creating at the current height keeps the level unchanged. The horizontal kind must
        // change x only.
        tile = Create(gm.Height);
        Vector3 placed = tile.transform.position;
        s.StepFor(0.5f);
        Assert.NotEqual(placed.x, tile.transform.position.x);
        Assert.Equal(placed.y, tile.transform.position.y);
    }
}

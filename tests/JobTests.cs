/*
 * Drives a freshly built game scene through whole player jobs and asserts on GameManager state,
 * pools, UI texts and PlayerPrefs. Each test begins with the SceneTest helpers: Start builds the
 * scene and runs one frame, and Play also presses play and waits for the first landing.
 * Input.SetMouse with s.Step or s.StepFor stands in for a finger and the passing frames. Climb,
 * Create and PlaceAndTouch move the run forward without aiming by hand.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>One short test for each job, played through the example's scene.</summary>
public class JobTests : SceneTest
{
    [Fact]
    public void StartPlacesTwoPlatformsFillsThePoolsAndPlayGameRuns()
    {
        Start();
        // After Start only the start platform and one next platform exist, in child order, so
        // index 1 must be the upcoming platform and must sit higher.
        GameObject[] tiles = gm.transform.GetComponentsInChildren<Tile>().Select(t => t.gameObject).ToArray();
        Assert.Equal(2, tiles.Length);
        Assert.Same(gm.NextTile, tiles[1]);
        Assert.True(tiles[1].transform.position.y > tiles[0].transform.position.y);
        // Pool sizes right after Start: three spare tiles, and ten each of items, coins and
        // enemies with none yet drawn.
        Assert.Equal((3, 10, 10, 10), (gm.tilePool.Count, gm.itemPool.Count, gm.coinPool.Count, gm.enemyPool.Count));
        Assert.Equal(5.625f, gm.RightBorder, 3);
        Assert.Equal(-5.625f, gm.LeftBorder, 3);
        // PlayerPrefs is empty here, so no skin has been selected and the player must show skin
        // 0's first idle frame.
        Assert.Same(SkinManager.Instance.Skins[0].characterIdle0, s.player.GetComponent<SpriteRenderer>().sprite);
        Assert.True(s.settings.musicToggle.isOn && s.settings.soundToggle.isOn);
        Assert.False(s.player.gameObject.activeSelf);
        gm.PlayGame();
        Assert.True(s.player.gameObject.activeSelf);
        Assert.Equal(GameState.RUNNING, gm.gameState);
    }

    [Fact]
    public void PressDragAndReleaseJumpsWithTheHeldPower()
    {
        Play();
        Vector2 press = new Vector2(540f, 960f);
        Input.SetMouse(true, press);
        s.Step();
        float pressTime = Time.time;
        // The arrow is the player's child: Unity draws its rotation mirrored by the player's facing.
        void ArrowPointsAlong(Vector2 aim)
        {
            // Converts the arrow's z rotation from degrees to radians so that cos and sin give its
            // drawn direction.
            double angle = s.player.jumpDir.transform.rotation.eulerAngles.z * System.Math.PI / 180.0;
            // Multiplying by the player's x scale undoes the mirroring named above before
            // comparing with the aim's x.
            Assert.Equal(aim.normalized.x, s.player.transform.localScale.x * System.Math.Cos(angle), 3);
            Assert.Equal(aim.normalized.y, System.Math.Sin(angle), 3);
        }
        // A drag of 2 × 96 pixels to the left must aim along (-0.2, 1.5): x follows the side of
        // the drag and y stays 1.5.
        Input.SetMouse(true, press - new Vector2(2f * 96f, 0f));
        s.Step();
        ArrowPointsAlong(new Vector2(-0.2f, 1.5f));
        Input.SetMouse(true, press + new Vector2(2f * 96f, 0f));
        // Holding for 45 frames gives the spring and skill bars a measurable fill, and pushes the
        // aiming time past the 0.7 s checked below.
        for (int i = 0; i < 45; i++)
            s.Step();
        ArrowPointsAlong(new Vector2(0.2f, 1.5f));
        Assert.True(s.player.particle.activeSelf && s.player.jumpDir.activeSelf);
        // The spring bar fills over 1.5 s of holding, so 0.75 s held reads 0.5. The skill bar
        // fills over 20 s of total aiming time.
        Assert.Equal((Time.time - pressTime) / 1.5f, s.inGame.springFG.fillAmount, 3);
        Assert.Equal(s.player.SkillingTime / 20f, s.inGame.skillFG.fillAmount, 3);
        Assert.True(s.player.SkillingTime > 0.7f);
        Input.SetMouse(false, press);
        s.Step();
        // Launch speed is held seconds × 15 / mass along the normalised aim. For example, 0.8 s
        // held with a mass of 1 gives a speed of 12.
        Vector2 expected = new Vector2(0.2f, 1.5f).normalized * ((Time.time - pressTime) * 15f / s.body.mass);
        Assert.Equal(expected.x, s.body.velocity.x, 2);
        Assert.Equal(expected.y, s.body.velocity.y, 2);
        Assert.False(s.player.particle.activeSelf);
    }

    [Fact]
    public void LandingRecyclesThePreviousPlatformAndMakesTheNext()
    {
        Play();
        Assert.Equal("Level 1", s.tips.levelText.text);
        Assert.True(s.player.GetComponent<FrameAnimator>().enabled);
        Assert.Equal(s.player.transform.position.y, gm.PlayerInitHeight);
        GameObject first = gm.CurrentTile;
        // Landing must make the target the current tile, deactivate and pool the previous one,
        // show a new next tile and parent the player to the platform it stands on.
        GameObject target = Climb();
        Assert.Same(target, gm.CurrentTile);
        Assert.False(first.activeSelf);
        Assert.Contains(first, gm.tilePool);
        Assert.True(gm.NextTile.activeSelf && gm.NextTile != target);
        Assert.Same(target.transform, s.player.transform.parent);
    }

    [Fact]
    public void HeightAndScoreFollowTheClimb()
    {
        Play();
        Climb();
        Climb();
        // Height is kept to hundredths: 3.456 m becomes 3.46, the score is its floor (3), and the
        // height label reads "3.46m".
        float height = Mathf.Round((s.player.transform.position.y - gm.PlayerInitHeight) * 100f) / 100f;
        Assert.Equal(height, gm.Height);
        Assert.Equal((int)Mathf.Floor(height), gm.Score);
        Assert.Equal(gm.Score.ToString(), s.inGame.scoreText.text);
        Assert.Equal(gm.Score.ToString(), gm.ui_Pause.scoreText.text);
        Assert.Equal(height.ToString("0.00") + "m", s.inGame.heightText.text);
    }

    [Fact]
    public void PlatformsGoUpInsideTheBordersWithCoinsFrom10mAndItemsFrom100m()
    {
        Start();
        // Probability 1 makes every allowed coin and item appear, so the pool counts isolate the
        // thresholds: 9 and 99 m draw nothing, while 10 and 100 m draw one each.
        gm.Advance.coinProbability = 1f;
        gm.Advance.itemProbability = 1f;
        float y = gm.NextTile.transform.position.y;
        foreach (float height in new[] { 0f, 9f, 10f, 99f, 100f })
        {
            int coins = gm.coinPool.Count, items = gm.itemPool.Count;
            Vector3 p = Create(height).transform.position;
            Assert.InRange(p.y - y, 1.5f, 2.5f);
            Assert.InRange(p.x, gm.LeftBorder, gm.RightBorder);
            Assert.Equal(height >= 10f ? 1 : 0, coins - gm.coinPool.Count);
            Assert.Equal(height >= 100f ? 1 : 0, items - gm.itemPool.Count);
            y = p.y;
        }
        // Reaching 100 m has raised the level once, from 1 to 2.
        Assert.Equal(2, gm.Level);
    }

    [Fact]
    public void LeavingTheBordersCostsALifeAndRevivesOnTheCurrentTileBlinking()
    {
        Play();
        // Half a unit past the right border counts as leaving the play area.
        s.player.transform.position = new Vector3(gm.RightBorder + 0.5f, s.player.transform.position.y, 0f);
        s.Step();
        Assert.Equal(2, gm.Hp);
        Assert.False(gm.floor.activeSelf);
        Assert.Equal(gm.CurrentTile.transform.position.x, s.player.transform.position.x, 3);
        // The revive counter starts at 2 s, so after 0.5 s it is still above 1 and the sprite is
        // blinking with alpha below 1. Two seconds later the blink has ended at full alpha.
        s.StepFor(0.5f);
        Assert.True(gm.reviveCounter > 1f && s.player.GetComponent<SpriteRenderer>().color.a < 1f);
        s.StepFor(2f);
        Assert.Equal(1f, s.player.GetComponent<SpriteRenderer>().color.a);
        Assert.True(s.player.IsOnTile);
    }

    [Fact]
    public void EndGameShakesFlashesRecordsTheBoardAndOpensTheGameOverPanel()
    {
        Play();
        // Five saved coins plus two from the run must be stored as 7. Score 12 becomes the best
        // score and fills board slot 1 with the default name and icon 0.
        PlayerPrefs.SetInt("Coin", 5);
        gm.Coin = 2;
        gm.Score = 12;
        Vector3 camera = s.camera.transform.position;
        gm.EndGame();
        Assert.Equal(GameState.GAMEOVER, gm.gameState);
        Assert.True(s.inGame.flash.activeSelf && s.audio.isGameOver);
        // One frame after EndGame the shake has already moved the camera.
        s.Step();
        Assert.NotEqual(camera, s.camera.transform.position);
        Assert.Equal((12, 12, 0, "Luke", 7), (PlayerPrefs.GetInt("BestScore"), PlayerPrefs.GetInt("BestScore_1"),
            PlayerPrefs.GetInt("BestScore_1_Icon"), PlayerPrefs.GetString("BestScore_1_Name"), PlayerPrefs.GetInt("Coin")));
        Assert.Equal("12 Luke", s.scores.scoreTexts[0].text);
        // The game over panel (panels[3]) must open between 0.6 and 0.8 s after EndGame. By then
        // the camera is back in place and the flash is hidden.
        s.StepFor(0.6f);
        Assert.False(s.uiManager.panels[3].activeSelf);
        s.StepFor(0.2f);
        Assert.True(s.uiManager.panels[3].activeSelf);
        Assert.Equal(camera, s.camera.transform.position);
        Assert.False(s.inGame.flash.activeSelf);
    }

    [Fact]
    public void TouchingACoinCountsItAndSendsItBack()
    {
        Play();
        gm.Advance.coinProbability = 1f;
        // Coins start at 10 m, and with probability 1 the new platform surely carries one.
        GameObject coin = PlaceAndTouch<Coin>(10f);
        Assert.Equal(1, gm.Coin);
        Assert.Equal("1", s.inGame.coinText.text);
        Assert.Equal("1", gm.ui_Pause.coinText.text);
        Assert.False(coin.activeSelf);
        Assert.Contains(coin, gm.coinPool);
    }

    [Fact]
    public void TouchingAnItemPutsItInTheBagAndSendsItBack()
    {
        Play();
        gm.Advance.itemProbability = 1f;
        GameObject item = PlaceAndTouch<Item>(100f);
        UI_Item slot = Assert.Single(s.Bag());
        // The item's object name is its type number, and the first pickup shows a count of 1 as
        // "x1".
        Assert.Equal((int.Parse(item.name), 1, "x1", "UI_Item"), (slot.ItemType, slot.Num, slot.numText.text, slot.gameObject.tag));
        Assert.Contains(item, gm.itemPool);
    }

    [Fact]
    public void BagItemsHealMultiJumpAndRaiseLuck()
    {
        Play();
        // Healing from 2 lives gives 3, and a slot whose count reaches 0 leaves the bag.
        gm.Hp = 2;
        gm.GetItem(0);
        s.Bag()[0].OnItemBtn();
        Assert.Equal(3, gm.Hp);
        Assert.Empty(s.Bag());

        // Item 4 raises the item probability from 0.2 to 0.33 for 20 s and shows the skill tip.
        gm.GetItem(4);
        s.Bag()[0].OnItemBtn();
        Assert.Equal(0.33f, gm.Advance.itemProbability);
        Assert.True(s.tips.skill.activeSelf);
        s.StepFor(20.1f);
        Assert.Equal(0.2f, gm.Advance.itemProbability);
        Assert.False(s.tips.skill.activeSelf);
        // The second item 4 is used 10 s after the first. At 20.1 s after the first the boost
        // still holds, and it ends only 20.1 s after the second, so each use restarts the 20 s
        // instead of adding to it.
        gm.GetItem(4);
        gm.GetItem(4);
        s.Bag()[0].OnItemBtn();
        s.StepFor(10f);
        s.Bag()[0].OnItemBtn();
        s.StepFor(10.1f);
        Assert.Equal(0.33f, gm.Advance.itemProbability);
        s.StepFor(10f);
        Assert.Equal(0.2f, gm.Advance.itemProbability);

        Climb();
        // Item 1 gives a three-hop multi-jump, each hop landing on the platform it aimed at,
        // without showing the skill tip.
        gm.GetItem(1);
        s.Bag()[0].OnItemBtn();
        Assert.Equal(3, Hops());
        Assert.False(s.tips.skill.activeSelf);
    }

    [Fact]
    public void TheSkillButtonShowsAfter20sOfAimingAndUsesTheCharacterSkill()
    {
        Play();
        // Starting 0.1 s short of 20 s, a 0.3 s drag crosses the threshold that shows the skill
        // button.
        s.player.SkillingTime = 19.9f;
        s.Drag(0f, 0.3f);
        Assert.True(s.inGame.skillBtn.activeSelf);
        s.StepFor(2f, () => s.player.IsOnTile);
        s.inGame.OnSkillBtn();
        // Skin 0's skill gives the same 0.33 item probability that item 4 gives. Using it clears
        // the aiming time and the skill and hides the button.
        Assert.Equal(0.33f, gm.Advance.itemProbability);
        Assert.True(s.tips.skill.activeSelf);
        Assert.Equal((0f, 0f, false), (s.player.SkillingTime, gm.Skill, s.inGame.skillBtn.activeSelf));
    }

    [Fact]
    public void PercysSkillIsATripleJump()
    {
        // Selecting skin 1 gives skill type 1, whose skill is checked here as three hops.
        PlayerPrefs.SetInt("selectSkin", 1);
        Play();
        Assert.Equal(1, gm.SkillType);
        Assert.Contains(SkinManager.Instance.Skins[1].characterIdle0, s.player.GetComponent<FrameAnimator>().Frames);
        Climb();
        s.inGame.OnSkillBtn();
        Assert.True(s.tips.skill.activeSelf);
        Assert.Equal(3, Hops());
    }

    [Fact]
    public void SettingsSwitchesAreSavedReadBackAndObeyed()
    {
        Start();
        // With both switches off, music stops and a UI clip is not played.
        s.settings.musicToggle.isOn = false;
        s.settings.OnMusicToggle();
        s.settings.soundToggle.isOn = false;
        s.settings.OnSoundToggle();
        s.Step();
        Assert.False(s.audio.bgmSource.isPlaying);
        AudioManager.Instance.PlayUIAudio(GameScene.ClipNames[0]);
        Assert.False(s.audio.uiSource.isPlaying);

        // Rebuilding the scene with the same prefs file must read both switches back as off.
        Start();
        Assert.False(gm.IsMusicOn || gm.IsSoundEffectsOn || s.settings.musicToggle.isOn || s.settings.soundToggle.isOn);
        s.settings.musicToggle.isOn = s.settings.soundToggle.isOn = true;
        s.settings.OnMusicToggle();
        s.settings.OnSoundToggle();
        s.Step();
        Assert.True(s.audio.bgmSource.isPlaying);
        AudioManager.Instance.PlayUIAudio(GameScene.ClipNames[0]);
        Assert.Equal(GameScene.ClipNames[0], s.audio.uiSource.clip.name);
        // The game over flag must silence the music even while music is switched on.
        s.audio.isGameOver = true;
        s.Step();
        Assert.False(s.audio.bgmSource.isPlaying);
    }

    [Fact]
    public void TheCharacterShowsIdleJumpAndDeadFrames()
    {
        Play();
        Skin skin = SkinManager.Instance.Skins[0];
        // The idle animation shows two frames, so after 0.25 s more a different sprite must be
        // shown.
        s.StepFor(0.3f);
        Assert.Equal(new[] { skin.characterIdle0, skin.characterIdle1 }, s.player.GetComponent<FrameAnimator>().Frames);
        Sprite shown = s.player.Sp.sprite;
        s.StepFor(0.25f);
        Assert.NotSame(shown, s.player.Sp.sprite);
        s.Drag(0f, 0.5f);
        s.StepFor(0.1f);
        Assert.Same(skin.characterJump, s.player.Sp.sprite);
        s.player.IsDead = true;
        s.StepFor(0.05f);
        Assert.Same(skin.characterDead, s.player.Sp.sprite);
    }

    [Fact]
    public void ClimbingSendsBackWhatThePlayerPassedSoNoPoolRunsDry()
    {
        Play();
        // Lowering the start height adds 100 m to every reading, so items may spawn from the first
        // platform.
        gm.PlayerInitHeight -= 100f;
        gm.Advance.coinProbability = 1f;
        gm.Advance.itemProbability = 1f;
        // Thirty climbs with every coin and item spawned would empty the ten-slot coin and item
        // pools unless objects below the player were sent back.
        for (int i = 0; i < 30; i++)
            Climb();
        float floor = gm.CurrentTile.transform.position.y;
        // No pooled object may remain below the current tile, and some coin or item must still be
        // free.
        Assert.All(gm.parent.GetComponentsInChildren<PoolObject>(), o => Assert.True(o.transform.position.y >= floor));
        Assert.True(gm.coinPool.Count + gm.itemPool.Count > 0);
    }
}

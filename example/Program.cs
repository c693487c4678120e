// The start: plays one short run on the stand-in host as a player would (press, drag, release),
// prints what the game did, then starts a second time to read the saved settings back.
using System;
using System.Linq;
using UnityEngine;

// A fixed seed makes the random choices repeat from run to run.
UnityEngine.Random.InitState(7);
GameScene s = GameScene.Build();
GameManager gm = s.gm;
s.Step();
Console.WriteLine($"Start: borders {gm.LeftBorder:F2} .. {gm.RightBorder:F2}; pools: {gm.tilePool.Count} tiles, {gm.itemPool.Count} items, {gm.coinPool.Count} coins, {gm.enemyPool.Count} enemies left");
Console.WriteLine($"Platforms at {string.Join(" and ", gm.transform.GetComponentsInChildren<Tile>().Select(t => t.transform.position))}; music {gm.IsMusicOn}, sound {gm.IsSoundEffectsOn}");

// Last values seen; AfterFrame prints only when the game's value differs, updating each copy
// inside its own condition or string.
int coin = 0, level = 1, hp = 3;
string bag = "";
bool skillShown = false;
s.AfterFrame = () =>
{
    // The copy is updated on every change, but only the first three coins are printed.
    if (gm.Coin != coin && (coin = gm.Coin) <= 3)
        Console.WriteLine($"  coin picked up: Coin {coin} (in game '{s.inGame.coinText.text}')");
    if (gm.Level != level)
        Console.WriteLine($"  level change: Level {level = gm.Level} at {gm.Height:F2} m, '{s.tips.levelText.text}'");
    // The old value prints before the assignment in the string takes the new one, as in lives 3 ->
    // 2.
    if (gm.Hp != hp)
        Console.WriteLine($"  lives {hp} -> {hp = gm.Hp}" + (gm.Hp > 0 ? $", revived at {s.player.transform.position}, blinking {gm.reviveCounter:F1} s" : ""));
    // The bag is compared as one joined string, so a count change in any slot counts as a change.
    string nowBag = string.Join(", ", s.Bag().Select(i => $"kind {i.ItemType} {i.numText.text}"));
    if (nowBag != bag)
        Console.WriteLine($"  bag: [{bag = nowBag}]");
    if (s.tips.skill.activeSelf != skillShown)
        Console.WriteLine($"  skill display {((skillShown = s.tips.skill.activeSelf) ? "shown" : "closed")} at {Time.time:F1} s");
};

gm.PlayGame();
// Stops at the first landing or after 3 s.
s.StepFor(3f, () => s.player.IsOnTile);
Console.WriteLine($"First landing on platform at {gm.CurrentTile.transform.position}: '{s.tips.levelText.text}', start height {gm.PlayerInitHeight:F2}");

// first is kept to check later whether leaving it made it inactive.
GameObject first = gm.CurrentTile, target = gm.NextTile;
s.JumpTo(target);
Console.WriteLine($"Press, drag and release: jump impulse gave velocity {s.body.velocity}");
s.StepFor(5f, () => s.player.IsOnTile);
Console.WriteLine($"Landed on the second platform: {gm.CurrentTile == target}; first one back in the pool: {!first.activeSelf}; new platform at {gm.NextTile.transform.position}; height {gm.Height:F2}, score {gm.Score}");

Console.WriteLine("A jump that misses:");
// Drags 6 units away from the next platform's side, so the jump misses.
s.Drag(gm.NextTile.transform.position.x > s.player.transform.position.x ? -6f : 6f, 0.35f);
// Waits until the player is back on a tile and the revive counter has run out.
s.StepFor(5f, () => s.player.IsOnTile && gm.reviveCounter <= 0);

Console.WriteLine("Climbing:");
int platforms = 0, above10 = 0;
bool skillUsed = false, multiJumped = false;
// Stops after 200 jumps, or once level 2, a multi-jump and 30 jumps ending above 10 m have all
// happened.
while (platforms < 200 && !(gm.Level >= 2 && multiJumped && above10 >= 30))
{
    if (s.inGame.skillBtn.activeSelf && !skillUsed)
    {
        Console.WriteLine($"  skill button shown after 20 s of aiming; pressed: skill type {gm.SkillType} ({SkinManager.Instance.Skins[gm.SkillType].characterName})");
        s.inGame.OnSkillBtn();
        Console.WriteLine($"  item chance now {gm.Advance.itemProbability}; skill bar {s.inGame.skillFG.fillAmount}, button shown {s.inGame.skillBtn.activeSelf}");
        skillUsed = true;
    }
    // The first bag item of kind 1 to 3 is used for the multi-jump, once.
    UI_Item jumpItem = s.Bag().FirstOrDefault(i => i.ItemType >= 1 && i.ItemType <= 3);
    if (jumpItem != null && !multiJumped)
    {
        Console.WriteLine($"  bag item kind {jumpItem.ItemType} pressed: multi-jump");
        jumpItem.OnItemBtn();
        GameObject aim = null, landed = gm.CurrentTile;
        // Each hop's target is taken when IsNjumping_n first shows, and each change of CurrentTile
        // counts as a landed platform; waits until the multi-jump ends on a tile.
        s.StepFor(30f, () =>
        {
            if (gm.IsNjumping_n && aim == null)
                aim = gm.NextTile;
            if (gm.CurrentTile != landed)
            {
                Console.WriteLine($"    hop landed on platform at {gm.CurrentTile.transform.position}, the one it aimed at: {gm.CurrentTile == aim}");
                landed = gm.CurrentTile;
                aim = null;
                platforms++;
            }
            return !gm.IsNjumping && s.player.IsOnTile;
        });
        multiJumped = true;
        // Skips the ordinary jump for this pass.
        continue;
    }
    // A pooled item within 0.1 units of the current platform's x that sits higher is taken by
    // jumping straight up 1.5 units.
    GameObject item = gm.parent.GetComponentsInChildren<Item>().Select(i => i.gameObject).FirstOrDefault(i => Mathf.Abs(i.transform.position.x - gm.CurrentTile.transform.position.x) < 0.1f);
    if (item != null && item.transform.position.y > gm.CurrentTile.transform.position.y)
    {
        Console.WriteLine($"  an item of kind {item.name} floats above: jump up to take it");
        s.JumpUp(1.5f);
        s.StepFor(5f, () => s.player.IsOnTile);
    }
    target = gm.NextTile;
    s.JumpTo(target);
    s.StepFor(5f, () => s.player.IsOnTile);
    if (gm.CurrentTile != target)
        Console.WriteLine($"  missed the platform at {target.transform.position}");
    platforms++;
    if (gm.Height > 10f)
        above10++;
}
Console.WriteLine($"Climbed {platforms} platforms ({above10} above 10 m): height {gm.Height:F2}, score {gm.Score} ('{s.inGame.scoreText.text}'), coins {gm.Coin}, level {gm.Level}");
Console.WriteLine($"Pools now: {gm.tilePool.Count} tiles, {gm.itemPool.Count} items, {gm.coinPool.Count} coins, {gm.enemyPool.Count} enemies");

// Sets the switch and then calls its handler, as a click would.
s.settings.musicToggle.isOn = false;
s.settings.OnMusicToggle();
s.Step();
Console.WriteLine($"Music switch off: music {gm.IsMusicOn}, background music playing {s.audio.bgmSource.isPlaying}");

Console.WriteLine("Jumping off the screen until the last life:");
while (gm.gameState == GameState.RUNNING)
{
    // Drags 10 units toward the side the player is already on, each round until the game ends.
    s.Drag(s.player.transform.position.x > 0 ? 10f : -10f, 0.8f);
    s.StepFor(5f, () => gm.gameState == GameState.GAMEOVER || (s.player.IsOnTile && gm.reviveCounter <= 0));
}
// One more second passes before the results are read.
s.StepFor(1f);
Console.WriteLine($"Game over: score {gm.Score}, best {PlayerPrefs.GetInt("BestScore")}, stored coins {PlayerPrefs.GetInt("Coin")}, game-over panel open {s.uiManager.panels[3].activeSelf}");
Console.WriteLine("Leaderboard:");
for (int i = 0; i < 10; i++)
    Console.WriteLine($"  {i + 1,2}. {s.scores.scoreTexts[i].text}");

Console.WriteLine("Second start (a new scene):");
// A second scene with fresh objects; the music setting comes back from what the first run saved.
s = GameScene.Build();
s.Step();
Console.WriteLine($"  music read back: {s.gm.IsMusicOn} (switch shows {s.settings.musicToggle.isOn}); sound {s.gm.IsSoundEffectsOn}");
s.settings.musicToggle.isOn = true;
s.settings.OnMusicToggle();
s.Step();
Console.WriteLine($"  music switched on again: background music playing {s.audio.bgmSource.isPlaying}");

// The host's part, which Unity plays in the real game: builds in code what Unity would load from the
// scene and the prefabs (blank placeholder art and clips), steps frames, feeds the mouse as a player
// would, and stands in for Unity's 2D physics in the plainest form: gravity, landing on the top of
// solid boxes with friction, and trigger overlaps, delivered as the engine's collision messages.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class GameScene
{
    /// <summary>
    /// One frame at 60 frames per second; Step uses it by default and StepFor advances its clock by
    /// it, so StepFor(3f) runs about 180 steps.
    /// </summary>
    public const float Frame = 1f / 60f;
    public const float Gravity = 9.81f;
    /// <summary>Player's ground factor by tile kind (g 1, s 0.5, r 1.5), as its tips tell a player.</summary>
    private const string GroundFactors = "gggsssrrrggggssssrrrrggssrrsssgggrrr";
    /// <summary>Tile sizes by kind: L, M, S.</summary>
    private const string TileSizes = "LMSLMSLMSLMLMLMLMLMLMSSSSSSLMSLMSLMS";
    /// <summary>
    /// Names for the blank effect clips; PlayUIAudio looks a clip up by its exact name among these.
    /// </summary>
    public static readonly string[] ClipNames =
    {
        "Retro_Game_Classic_Power_Up_1", "Retro_Game_Weapon_-Slinky_Laser_4", "Retro_Game_Weapon_-Slinky_Laser_8",
        "Retro_Game_Small_Hit", "Retro_Game_Small_Damage"
    };

    public GameManager gm;
    public Player player;
    public Rigidbody2D body;
    public BoxCollider2D box;
    public Camera camera;
    public UI_InGame inGame;
    public UI_Tips tips;
    public UI_Scores scores;
    public UI_Settings settings;
    public AudioManager audio;
    public UIManager uiManager;
    public GameObject floor;
    public GameObject startTile;
    /// <summary>Runs after every frame: the example prints what changed.</summary>
    public Action AfterFrame;
    /// <summary>
    /// Solid colliders the player rested on after the previous physics step; comparing them with
    /// this step's set chooses Enter, Stay or Exit and decides whether friction applies.
    /// </summary>
    private HashSet<Collider2D> touching = new HashSet<Collider2D>();
    /// <summary>
    /// Triggers overlapped after the previous step; only colliders not in this set get
    /// OnTriggerEnter2D, so staying inside a trigger sends nothing more.
    /// </summary>
    private HashSet<Collider2D> overlapping = new HashSet<Collider2D>();

    /// <summary>
    /// Builds in dependency order: camera, prefabs, panels, platforms and triggers, player, skins
    /// and audio, then GameManager, whose fields point at everything made before it.
    /// </summary>
    public static GameScene Build()
    {
        Host.NewScene();
        GameScene s = new GameScene();
        // With orthographicSize 10 the 1920-pixel height covers 20 world units, so Drag converts
        // at 96 pixels per unit.
        Screen.width = 1080;
        Screen.height = 1920;
        GameObject cam = Make("Main Camera", null, "MainCamera", new Vector3(0f, 0f, -10f));
        s.camera = cam.AddComponent<Camera>();
        s.camera.orthographicSize = 10f;
        Make("EventSystem", null).AddComponent<EventSystem>();

        // One sprite per tile type, sized by the letter at that index: L 3, M 2, S 1.2 units wide,
        // all 0.5 high, so type 0 gets a 3 by 0.5 sprite.
        Sprite[] tileSprites = TileSizes.Select(c => Blank(c == 'L' ? 3f : c == 'M' ? 2f : 1.2f, 0.5f)).ToArray();
        GameObject tilePrefab = Host.Asset("Tile");
        tilePrefab.tag = "Tile";
        tilePrefab.AddComponent<SpriteRenderer>();
        // The prefab's name Tile does not parse as a number, so Tile.OnEnable returns early for
        // it.
        tilePrefab.AddComponent<Tile>().sprites = tileSprites;

        // Screens: 0 in game, 1 pause, 2 leaderboard, 3 game over.
        Transform canvas = Make("Canvas", null).transform;
        GameObject inGamePanel = Make("UI_InGame", canvas);
        s.inGame = inGamePanel.AddComponent<UI_InGame>();
        s.inGame.coinText = Ui<Text>("Coin", inGamePanel.transform);
        s.inGame.scoreText = Ui<Text>("Score", inGamePanel.transform);
        s.inGame.heightText = Ui<Text>("Height", inGamePanel.transform);
        s.inGame.hpText = Ui<Text>("HP", inGamePanel.transform);
        s.inGame.springFG = Ui<Image>("SpringFG", inGamePanel.transform);
        s.inGame.skillFG = Ui<Image>("SkillFG", inGamePanel.transform);
        Image skillBtn = Ui<Image>("SkillBtn", inGamePanel.transform);
        skillBtn.screenRect = new Rect(880f, 40f, 160f, 160f);
        s.inGame.skillBtn = skillBtn.gameObject;
        s.inGame.skillBtn.SetActive(false);
        s.inGame.flash = Ui<Image>("Flash", inGamePanel.transform).gameObject;
        s.inGame.flash.SetActive(false);
        Make("Items", inGamePanel.transform);

        GameObject pausePanel = Make("UI_Pause", canvas);
        UI_Pause pause = pausePanel.AddComponent<UI_Pause>();
        pause.coinText = Ui<Text>("Coin", pausePanel.transform);
        pause.scoreText = Ui<Text>("Score", pausePanel.transform);
        pause.hpText = Ui<Text>("HP", pausePanel.transform);
        pausePanel.SetActive(false);

        GameObject tipsPanel = Make("UI_Tips", canvas);
        s.tips = tipsPanel.AddComponent<UI_Tips>();
        s.tips.levelText = Ui<Text>("Level", tipsPanel.transform);
        s.tips.tipsText = Ui<Text>("Tips", tipsPanel.transform);
        s.tips.skill = Ui<Image>("Skill", tipsPanel.transform).gameObject;
        s.tips.skill.SetActive(false);

        GameObject scoresPanel = Make("UI_Scores", canvas);
        s.scores = scoresPanel.AddComponent<UI_Scores>();
        // Ten leaderboard rows named Score1 to Score10 and Icon1 to Icon10, kept in that order.
        s.scores.scoreTexts = Enumerable.Range(1, 10).Select(i => Ui<Text>("Score" + i, scoresPanel.transform)).ToArray();
        s.scores.icons = Enumerable.Range(1, 10).Select(i => Ui<Image>("Icon" + i, scoresPanel.transform)).ToArray();
        scoresPanel.SetActive(false);

        GameObject settingsPanel = Make("UI_Settings", canvas);
        s.settings = settingsPanel.AddComponent<UI_Settings>();
        s.settings.musicToggle = Make("Music", settingsPanel.transform).AddComponent<Toggle>();
        s.settings.soundToggle = Make("Sound", settingsPanel.transform).AddComponent<Toggle>();
        settingsPanel.SetActive(false);

        GameObject gameOverPanel = Make("UI_GameOver", canvas);
        gameOverPanel.SetActive(false);

        GameObject bagItem = Host.Asset("Item");
        bagItem.tag = "UI_Item";
        bagItem.AddComponent<Image>().screenRect = new Rect(40f, 40f, 120f, 120f);
        bagItem.AddComponent<UI_Item>().numText = Ui<Text>("Num", bagItem.transform);
        Resources.Register("ResPrefabs/Item", bagItem);

        // Kept inactive while components are added, so Tile.OnEnable first runs at SetActive(true)
        // with sprites already set; the name 0 makes it type 0.
        s.startTile = Make("0", null, "Platform", new Vector3(0f, -12.5f, 0f));
        s.startTile.SetActive(false);
        s.startTile.AddComponent<SpriteRenderer>();
        s.startTile.AddComponent<Tile>().sprites = tileSprites;
        s.startTile.SetActive(true);
        // The floor trigger lies 2.5 units below the start platform's centre, and the lava 10
        // units below the floor.
        s.floor = Make("Floor", null, "Floor", new Vector3(0f, -15f, 0f));
        Trigger(s.floor, 20f);
        Trigger(Make("Lava", null, "Lava", new Vector3(0f, -25f, 0f)), 20f);

        // Inactive while its components are added, as with the start tile; Physics moves nothing
        // until it is active.
        GameObject playerObject = Make("Player", null, "Player", new Vector3(0f, -8.5f, 0f));
        playerObject.SetActive(false);
        playerObject.AddComponent<SpriteRenderer>().sprite = Blank(0.8f, 1f);
        s.body = playerObject.AddComponent<Rigidbody2D>();
        // Mass 0.5 scales Aim's hold time; gravityScale 5 gives the 49.05 units/s² fall that
        // Physics, JumpTo and JumpUp use.
        s.body.mass = 0.5f;
        s.body.gravityScale = 5f;
        s.box = playerObject.AddComponent<BoxCollider2D>();
        playerObject.AddComponent<FrameAnimator>().enabled = false;
        s.player = playerObject.AddComponent<Player>();
        s.player.particle = Make("Particle", playerObject.transform);
        s.player.particle.SetActive(false);
        s.player.jumpDir = Make("JumpDir", playerObject.transform);
        s.player.jumpDir.AddComponent<SpriteRenderer>();
        s.player.jumpDir.SetActive(false);

        SkinManager skins = Make("SkinManager", null).AddComponent<SkinManager>();
        foreach (Skin skin in skins.Skins)
        {
            skin.characterIdle0 = Blank(0.8f, 1f);
            skin.characterIdle1 = Blank(0.8f, 1f);
            skin.characterJump = Blank(0.8f, 1f);
            skin.characterDead = Blank(0.8f, 1f);
        }
        GameObject audioObject = Make("AudioManager", null);
        s.audio = audioObject.AddComponent<AudioManager>();
        s.audio.bgmSource = audioObject.AddComponent<AudioSource>();
        // 44100 samples at 44100 Hz in one channel make a one-second looping track; each effect
        // clip below is 4410 samples, a tenth of a second.
        s.audio.bgmSource.clip = AudioClip.Create("BGM", 44100, 1, 44100, false);
        s.audio.bgmSource.loop = true;
        s.audio.uiSource = audioObject.AddComponent<AudioSource>();
        s.audio.uiClips = ClipNames.Select(n => AudioClip.Create(n, 4410, 1, 44100, false)).ToArray();
        s.uiManager = Make("UIManager", null).AddComponent<UIManager>();
        s.uiManager.panels = new[] { inGamePanel, pausePanel, scoresPanel, gameOverPanel };

        s.gm = Make("GameManager", null).AddComponent<GameManager>();
        s.gm.tilePrefab = tilePrefab;
        s.gm.coinPrefab = PoolPrefab<Coin>("Coin", Blank(0.5f, 0.5f));
        // Five item sprites for types 0 to 4 and three enemy sprites for types 0 to 2, chosen by
        // the number in the object's name.
        s.gm.itemPrefab = PoolPrefab<Item>("Item", Enumerable.Range(0, 5).Select(i => Blank(0.6f, 0.6f)).ToArray());
        s.gm.enemyPrefab = PoolPrefab<Enemy>("Enemy", Enumerable.Range(0, 3).Select(i => Blank(0.8f, 0.8f)).ToArray());
        s.gm.floor = s.floor;
        s.gm.parent = Make("Pools", null).transform;
        s.gm.player = playerObject;
        s.gm.ui_InGame = s.inGame;
        s.gm.ui_Pause = pause;
        s.gm.ui_Tips = s.tips;
        s.gm.ui_Scores = s.scores;
        s.gm.ui_Setttings = s.settings;
        s.gm.tile = s.startTile;
        return s;
    }

    /// <summary>
    /// SetParent with worldPositionStays false makes position local to the parent; with a null
    /// parent it is a world position.
    /// </summary>
    private static GameObject Make(string name, Transform parent, string tag = "Untagged", Vector3 position = default)
    {
        GameObject go = new GameObject(name) { tag = tag };
        go.transform.SetParent(parent, false);
        go.transform.localPosition = position;
        return go;
    }

    private static T Ui<T>(string name, Transform parent) where T : Graphic, new() => Make(name, parent).AddComponent<T>();

    /// <summary>
    /// Textures are 100 pixels per unit, so the sprite measures width by height in world units
    /// around a centred pivot; Blank(0.8f, 1f) is an 80 by 100 texture.
    /// </summary>
    private static Sprite Blank(float width, float height) =>
        Sprite.Create(new Texture2D((int)(width * 100), (int)(height * 100)), new Rect(0f, 0f, width * 100f, height * 100f), new Vector2(0.5f, 0.5f), 100f);

    private static void Trigger(GameObject go, float width)
    {
        BoxCollider2D trigger = go.AddComponent<BoxCollider2D>();
        trigger.size = new Vector2(width, 1f);
        trigger.isTrigger = true;
    }

    private static GameObject PoolPrefab<T>(string name, params Sprite[] sprites) where T : PoolObject, new()
    {
        GameObject prefab = Host.Asset(name);
        prefab.tag = name;
        prefab.AddComponent<SpriteRenderer>();
        prefab.AddComponent<T>().sprites = sprites;
        return prefab;
    }

    /// <summary>
    /// Hands Physics to Host.Step for this step, then calls AfterFrame so observers see the
    /// finished frame.
    /// </summary>
    public void Step(float dt = Frame)
    {
        Host.Step(dt, Physics);
        AfterFrame?.Invoke();
    }

    /// <summary>Steps frames for up to that many seconds, stopping early once until holds.</summary>
    public void StepFor(float seconds, Func<bool> until = null)
    {
        // The condition is checked only after a step, so one frame runs even if it already holds.
        for (float t = 0f; t < seconds; t += Frame)
        {
            Step();
            if (until != null && until())
                return;
        }
    }

    /// <summary>
    /// The physics stand-in: moves the player's body under gravity, sets it on the top of a solid
    /// box it falls onto, slows it there by friction, and sends the collision and trigger messages to both sides.
    /// </summary>
    private void Physics()
    {
        // While the player is inactive nothing moves and the touching and overlapping sets keep
        // their old contents.
        if (!player.gameObject.activeSelf)
            return;
        // Integrates over Time.fixedDeltaTime, not over the dt handed to Step.
        float dt = Time.fixedDeltaTime;
        float g = -Gravity * body.gravityScale;
        // Feet height before this step's move: a landing needs them no lower than 0.05 below a
        // box's top, so a body already below that top is not lifted onto it.
        float bottom = box.bounds.min.y;
        Vector2 v = body.velocity;
        // Constant-acceleration step: from rest with dt 1/60 the body drops 0.5 × 49.05 / 3600,
        // about 0.0068 units, and its velocity falls by about 0.82 units/s.
        player.transform.position += new Vector3(v.x * dt, v.y * dt + 0.5f * g * dt * dt, 0f);
        body.velocity = new Vector2(v.x, v.y + g * dt);
        HashSet<Collider2D> nowTouching = new HashSet<Collider2D>(), nowOverlapping = new HashSet<Collider2D>();
        // Only the player moves, and each active object with a Collider2D is tested against it
        // alone, never against each other.
        foreach (Collider2D other in Host.SceneObjects().Where(go => go.activeInHierarchy && go != player.gameObject).Select(go => go.GetComponent<Collider2D>()).Where(c => c != null))
        {
            Bounds a = box.bounds, b = other.bounds;
            if (a.min.x >= b.max.x || a.max.x <= b.min.x)
                continue;
            if (other.isTrigger && a.min.y < b.max.y && a.max.y > b.min.y)
                nowOverlapping.Add(other);
            else if (!other.isTrigger && body.velocity.y <= 0f && a.min.y <= b.max.y && bottom >= b.max.y - 0.05f)
            {
                player.transform.position += new Vector3(0f, b.max.y - a.min.y, 0f);
                body.velocity = new Vector2(body.velocity.x, 0f);
                nowTouching.Add(other);
            }
        }
        // Unity's default friction (0.4) slows a body resting on a box, from the frame after it lands.
        float slow = 0.4f * Gravity * body.gravityScale * dt;
        // At dt 1/60 sideways speed drops by about 0.33 units/s per frame, and anything smaller
        // becomes 0 so it never reverses: 1.0 goes 0.67, 0.35, 0.02, 0.
        if (nowTouching.Overlaps(touching))
            body.velocity = new Vector2(Mathf.Abs(body.velocity.x) <= slow ? 0f : body.velocity.x - Math.Sign(body.velocity.x) * slow, body.velocity.y);
        // Both sides receive the enter message, each given the other's collider; leaving a trigger
        // sends nothing.
        foreach (Collider2D other in nowOverlapping.Where(c => !overlapping.Contains(c)))
        {
            player.gameObject.SendMessage("OnTriggerEnter2D", other);
            other.gameObject.SendMessage("OnTriggerEnter2D", box);
        }
        // Collision messages go to the player only: Exit for boxes left since the last step, then
        // Stay for boxes still touched and Enter for new ones.
        foreach (Collider2D other in touching.Where(c => !nowTouching.Contains(c)))
            player.gameObject.SendMessage("OnCollisionExit2D", new Collision2D(other));
        foreach (Collider2D other in nowTouching)
            player.gameObject.SendMessage(touching.Contains(other) ? "OnCollisionStay2D" : "OnCollisionEnter2D", new Collision2D(other));
        touching = nowTouching;
        overlapping = nowOverlapping;
    }

    /// <summary>Press the mouse, drag it sideways by drag world units, hold for hold seconds, release.</summary>
    public void Drag(float drag, float hold)
    {
        float pixelsPerUnit = Screen.height / (2f * camera.orthographicSize);
        // The drag is centred on the screen: drag 6 spans 576 pixels, from x 252 to 828 at y 960;
        // a negative drag moves left.
        Vector2 start = new Vector2(Screen.width / 2f - drag * pixelsPerUnit / 2f, Screen.height / 2f);
        Vector2 end = start + new Vector2(drag * pixelsPerUnit, 0f);
        // At least two steps, so even a zero hold presses, moves and releases in separate frames.
        int frames = Mathf.Max(2, Mathf.CeilToInt(hold / Frame));
        // One full frame pressed at the start, then frames−1 held steps and one released step of
        // hold/frames each, so hold seconds pass after the move.
        Input.SetMouse(true, start);
        Step();
        Input.SetMouse(true, end);
        for (int i = 1; i < frames; i++)
            Step(hold / frames);
        Input.SetMouse(false, end);
        Step(hold / frames);
    }

    /// <summary>Aims with that drag and holds as long as a take-off speed needs on the current ground.</summary>
    public void Aim(float drag, float speed)
    {
        // The current tile's name is its type and picks the ground letter: type 4 gives s, factor
        // 0.5.
        char ground = GroundFactors[int.Parse(gm.CurrentTile.name)];
        // Hold time grows with speed and mass and shrinks with the factor: speed 10 on grass holds
        // 10 × 0.5 / 15 ≈ 0.33 s, on sand twice that.
        Drag(drag, speed * body.mass / (15f * (ground == 's' ? 0.5f : ground == 'r' ? 1.5f : 1f)));
    }

    /// <summary>Jumps as a practised player would, to land on the middle of that platform's top.</summary>
    public void JumpTo(GameObject tile)
    {
        Bounds target = tile.GetComponent<BoxCollider2D>().bounds;
        // dx runs from the player to the target's centre, dy from the player's feet up to the
        // target's top.
        float dx = target.center.x - player.transform.position.x;
        float dy = target.max.y - box.bounds.min.y;
        float g = Gravity * body.gravityScale;
        // u is the launch direction used in the solve; it tilts further sideways as dx grows.
        Vector2 u = new Vector2(0.2f * dx, 1.5f).normalized;
        // The speed whose path along u passes dx across and dy up: dx 2, dy 3 gives u ≈ (0.26,
        // 0.97) and about 18.1; under 0.05 across it rises dy + 0.5 straight up; if dy is not
        // below dx·uy/ux the root has no real value.
        Aim(2f * dx, Mathf.Abs(dx) < 0.05f ? Mathf.Sqrt(2f * g * (dy + 0.5f)) : Mathf.Sqrt(g * dx * dx / (2f * u.x * u.x * (dx * u.y / u.x - dy))));
    }

    /// <summary>Jumps straight up by that height and back onto the same platform.</summary>
    public void JumpUp(float height) => Aim(0f, Mathf.Sqrt(2f * Gravity * body.gravityScale * height));

    /// <summary>The bag's slots under UI_InGame/Items.</summary>
    public UI_Item[] Bag() => inGame.transform.Find("Items").GetComponentsInChildren<UI_Item>();
}

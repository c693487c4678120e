/*
 * Runs one session of a climbing game in which tiles are spawned one at a time above the last, and
 * it tracks the player's height, score, coins and health. Start fills four object pools, rolls the
 * first two tiles and loads the skin and audio settings. Update turns height into score, and
 * CreateTile raises the level by height, reweights the tile types in Advance and spawns a tile
 * plus optional coin, item and enemy from the pools. Item effects (heal, multi-jump, luck) change
 * health, move the player or change the item chance for a while. EndGame runs once, then saves
 * best score, top-ten table and coins to PlayerPrefs before the game-over panel opens.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using System.Linq;
using UnityEngine.UI;

/// <summary>
/// Most run state sits in private fields behind properties whose setters also refresh the UI
/// panels, so code that wants the display to follow must assign the property, not the backing
/// field.
/// </summary>
public class GameManager : MonoSingleton<GameManager>
{
    public GameObject tilePrefab;
    public GameObject itemPrefab;
    public GameObject coinPrefab;
    public GameObject enemyPrefab;
    /// <summary>
    /// CreateTile and EndGame do nothing once this is GAMEOVER, and PlayGame switches it to
    /// RUNNING.
    /// </summary>
    public GameState gameState;
    public GameObject floor;
    /// <summary>
    /// Supplies every tile weight, the vertical gap range and the item, coin and enemy chances.
    /// SetDifficulty and IELukUp write into it during a run, so its values drift away from what it
    /// started with.
    /// </summary>
    public GameSettings Advance;
    public Transform parent;
    public GameObject player;
    public UI_InGame ui_InGame;
    public UI_Pause ui_Pause;
	public UI_Tips ui_Tips;
    public UI_Scores ui_Scores;
    public UI_Settings ui_Setttings;

    private int coin;
    /// <summary>
    /// The four pools are filled once in Start. GetInactiveObject takes from the front and
    /// AddInActiveObjectToPool puts back at the end, and nothing here creates extra objects past
    /// the initial counts.
    /// </summary>
    public Queue<GameObject> tilePool = new Queue<GameObject>();
    public Queue<GameObject> itemPool = new Queue<GameObject>();
    public Queue<GameObject> coinPool = new Queue<GameObject>();
    public Queue<GameObject> enemyPool = new Queue<GameObject>();
    [HideInInspector]
    public List<GameObject> items;
    /// <summary>
    /// Starts at 3, which is also the cap that Heal clamps to.
    /// </summary>
    private int hp = 3;
    private int score;
    private float height;
    /// <summary>
    /// Counts the whole height units already turned into score, so that falling and climbing back
    /// to the same height adds nothing.
    /// </summary>
    private float heightScore;
    /// <summary>
    /// Height at which the last level-up happened; SetDifficulty measures the next 100 units from
    /// here.
    /// </summary>
    private float tempH;          //用于判断难度变化        
    private float playerInitHeight;
    /// <summary>
    /// Floor of the height at the last score award; Update's loop starts counting from this value.
    /// </summary>
    private int tempHeight;
    private bool die;
    private int initialSize_Tile = 5;           //地砖的对象池中初始对象个数
    private int initialSize_Coin = 10;          //coin的对象池中初始对象个数
    private int initialSize_Item = 10;          //item的对象池中初始对象个数
    private int initialSize_Enemy = 10;         //enemy的对象池中初始对象个数
    private int level = 1;
    private int maxLevel = 12;
    public float reviveCounter;                 //给中场休息时(复活时)的倒数计时器
    private float spring;                       //跳跃蓄力值
    private float skill;                        //技能蓄力值
    private int skillType;                      //角色技能类型
    /// <summary>
    /// GenerateTile compares currentY with this value to tell the very first tile apart from later
    /// ones, and Start copies it into currentY.
    /// </summary>
    private float currentY0 = -10f;             //记录当前第一个层砖的Y坐标 
    private float leftBorder;                   //屏幕左边坐标
    private float rightBorder;                  //屏幕右边坐标
    /// <summary>
    /// GetAllWeight recomputes this before every tile roll, so a weight changed by SetDifficulty
    /// takes effect on the same tile.
    /// </summary>
    private float totalSum;                     //权重总和
    private float currentY;                     //记录当前生成的层砖的Y坐标 
    private float currentX;                     //记录当前生成的层砖的X坐标
    private Vector2 currentTilePos;             //记录当前生成的层砖的坐标
    /// <summary>
    /// Only the sign of x is read by this class. The field starts as (1, 1), and every
    /// RandomDirection call replaces it with (1, 0) or (-1, 0).
    /// </summary>
    private Vector2 tileGenerateDir = new Vector2(1f, 1f);      //记录瓷砖生成方向(若瓷砖重叠时，会先生成斜方向瓷砖，再生成横向瓷砖)
    public GameObject tile;                     //记录第一张层砖
    /// <summary>
    /// Set to the first tile in Start; nothing in this class moves it forward when a new tile is
    /// made, so later values come only through the CurrentTile property.
    /// </summary>
    private GameObject currentTile;             //当前的层砖(相当于上一个层砖)
    private GameObject nextTile;                //下一个生成的层砖    
    private Collider2D lastCollisionCollider;   //用于存储上一个碰撞的箱体
    private int lastTileType;                   //用于判断上个层砖是岩砖(1--->不可遗忘层砖)
    private bool dirLock;                       //用于判定是否锁定前进方向(1--->锁定层砖生成方向)

    /// <summary>
    /// 关卡引导项变量
    /// </summary>
    [HideInInspector]
    public bool tipsSandTile;
    [HideInInspector]
    public bool tipsRockTile;
    [HideInInspector]
    public bool tipsQuicksandTile;
    [HideInInspector]
    public bool tipsSnowTile;
    [HideInInspector]
    public bool tipsIceTile;
    [HideInInspector]
    public bool tipsHealDrug;
    [HideInInspector]
    public bool tipsNJump_3;
    [HideInInspector]
    public bool tipsNJump_5;
    [HideInInspector]
    public bool tipsNJump_10;
    [HideInInspector]
    public bool tipsEnemy;

    private float Velocity0_X;
    private float Velocity0_Y;
    private Vector3 startJumpingPos;                              //玩家Njump的起始位置
    private Vector3 endJumpingPos;                                 //玩家Njump的最终位置
    /// <summary>
    /// Recomputed at the start of every multi-jump segment before IsNjumping_n turns on, so
    /// FixedUpdate never uses a value set from outside.
    /// </summary>
    public float g;                                               //玩家Njump中下降过程中的重力加速度  
    private float NJumpingTime = 0.35f;                           //设置每段Njump的跳跃时间为0.35s
    private Vector3 Velocity;                                     //玩家Njump的速度
    private float dTime;                                          //玩家每次Njump开始后的经过的时间
    private bool isNjumping;                                      //判断是否在Njump
    private bool isNjumping_n;                                    //判断是否在进行单次Njump
    private int lukUpCount;                                       //正在生效的幸运加成个数
    private float tempP;                                          //幸运加成前的道具生成概率
    private bool isMusicOn = true;
    private bool isSoundEffectsOn = true;

    /// <summary>
    /// Setting pushes the value to both the in-game and pause panels. EndGame adds the backing
    /// field to the saved coin total.
    /// </summary>
    public int Coin
    {
        set
        {
            coin = value;
            ui_InGame.UpdateCoin(value);
            ui_Pause.UpdateCoin(value);
        }
        get
        {
            return coin;
        }
    }
    /// <summary>
    /// Setting refreshes both panels. Update adds one per new whole height unit, and EndGame ranks
    /// the backing field.
    /// </summary>
    public int Score
    {
        set
        {
            score = value;
            ui_InGame.UpdateScore(value);
            ui_Pause.UpdateScore(value);
        }
        get
        {
            return score;
        }
    }
    /// <summary>
    /// Update overwrites this every frame from the player's position, so a value written elsewhere
    /// lasts at most until the next frame.
    /// </summary>
    public float Height
    {
        set
        {
            height = value;
            ui_InGame.UpdateHeight(value);
        }
        get
        {
            return height;
        }
    }
    /// <summary>
    /// Height is measured from this value, so it must be set to the player's start y before the
    /// climb counts.
    /// </summary>
    public float PlayerInitHeight
    {
        set { playerInitHeight = value; }
        get { return playerInitHeight; }
    }
    public int Level
    {
        set { level = value; }
        get { return level; }
    }
    public int MaxLevel
    {
        set { maxLevel = value; }
        get { return maxLevel; }
    }
    /// <summary>
    /// The setter redraws the spring bar with whatever value it gets and does not clamp it.
    /// </summary>
    public float Spring
    {
        set
        {
            spring = value;
            ui_InGame.UpdateSpringFG(value);
        }
        get { return spring; }
    }
    /// <summary>
    /// The setter redraws the skill bar with whatever value it gets and does not clamp it.
    /// </summary>
    public float Skill
    {
        set
        {
            skill = value;
            ui_InGame.UpdateSkillFG(value);
        }
        get { return skill; }
    }
    public int SkillType
    {
        set { skillType = value; }
        get { return skillType; }
    }
    /// <summary>
    /// The setter stores the new value first, then compares it with the old one. Die is set only
    /// when health drops but stays above zero: 3 to 2 sets it, 1 to 0 does not, and a heal from 2
    /// to 3 does not. Both panels are refreshed in every case.
    /// </summary>
    public int Hp
    {
        set
        {
            int tempHp = hp;
            hp = value;
            ui_InGame.UpdateHP(value);
            ui_Pause.UpdateHP(value);
            if (value > 0 && hp < tempHp)
                Die = true;
        }
        get { return hp; }
    }
    public Vector2 TileGenerateDir
    {
        set { tileGenerateDir = value; }
        get { return tileGenerateDir; }
    }
    public bool DirLock
    {
        set { dirLock = value; }
        get { return dirLock; }
    }
    public GameObject CurrentTile
    {
        set { currentTile = value; }
        get { return currentTile; }
    }
    public GameObject NextTile
    {
        set { nextTile = value; }
        get { return nextTile; }
    }
    public Collider2D LastCollisionCollider
    {
        set { lastCollisionCollider = value; }
        get { return lastCollisionCollider; }
    }
    public int LastTileType
    {
        set { lastTileType = value; }
        get { return lastTileType; }
    }
    /// <summary>
    /// Written once in Start from the camera, then read by GenerateTile's border check.
    /// </summary>
    public float LeftBorder
    {
        set { leftBorder = value; }
        get { return leftBorder; }
    }
    public float RightBorder
    {
        set { rightBorder = value; }
        get { return rightBorder; }
    }
    /// <summary>
    /// Each time this becomes true, reviveCounter is reset to 2. Setting it false leaves the
    /// counter alone.
    /// </summary>
    public bool Die
    {
        set
        {
            die = value;
            if (value)
            {
                reviveCounter = 2;
            }
        }
        get { return die; }
    }
    /// <summary>
    /// True for the whole multi-jump sequence, including the short falls between segments.
    /// </summary>
    public bool IsNjumping
    {
        set { isNjumping = value; }
        get { return isNjumping; }
    }
    /// <summary>
    /// True only while one segment's scripted flight is running; FixedUpdate moves the player only
    /// then.
    /// </summary>
    public bool IsNjumping_n
    {
        set { isNjumping_n = value; }
        get { return isNjumping_n; }
    }
    public bool IsMusicOn
    {
        set { isMusicOn = value; }
        get { return isMusicOn; }
    }
    public bool IsSoundEffectsOn
    {
        set { isSoundEffectsOn = value; }
        get { return isSoundEffectsOn; }
    }

    /// <summary>
    /// The order of steps matters. The borders and currentY must exist before the first tile is
    /// placed, the pools must be filled before CreateTile dequeues from them, and InitSettings
    /// comes last so the settings panel reads the loaded flags.
    /// </summary>
    void Start()
    {
        // Maps the top-right viewport corner, at the camera's distance from the z = 0 plane, into
        // world space; its x is the right screen edge. The left edge is taken as the mirror of it
        // around x = 0.
        Vector3 temp = Camera.main.ViewportToWorldPoint(new Vector3(1f, 1f, Mathf.Abs(-Camera.main.transform.position.z)));
        LeftBorder = -temp.x;
        RightBorder = temp.x;

        // Makes the first GenerateTile take its first-tile branch.
        currentY = currentY0;
        CurrentTile = tile;
        // Seeds the last touched collider with the starting tile's collider, so the first
        // comparison against it has a real value.
        LastCollisionCollider = CurrentTile.GetComponent<Collider2D>();
        // Gives totalSum a value before any tile is rolled; GenerateTile computes it again each
        // time anyway.
        GetAllWeight();
        GenerateTilePool();                    //初始化地砖池
        GenerateItemPool();                    //初始化道具池
        GenerateCoinPool();                    //初始化金币池
        GenerateEnemyPool();                   //初始化敌人池
        // The first call places a tile 0.01 above currentY0 at x = 0. The second rolls a real gap
        // and sideways step, and leaves nextTile pointing at that second tile.
        for (int i = 0; i < 2; i++)
        {
            CreateTile();                          //初始化地砖
        }
        // SelectSkin must run before anything reads SkillType or SkinIDSelected, which includes
        // EndGame's ranking.
        SelectSkin();                          //选择皮肤
        InitSettings();
    }
    void Update()
    {
        // Rounds to two decimals by scaling. For example, player y 7.456 with start height 2 gives
        // 5.456 × 100 = 545.6, which rounds to 546, so Height is 5.46.
        Height = Mathf.Round((player.transform.position.y - PlayerInitHeight) * 100f) / 100f;    //最终结果是保留两位小数
        // Awards one point per whole unit between the last awarded floor and the current floor.
        // Example: tempHeight 3, heightScore 3, Height 5.4. Then 3 ≤ 4.4, the loop runs for i = 3
        // and 4 and adds 2 points, and both heightScore and tempHeight become 5. A fall lowers
        // Height but never removes points.
        if (heightScore <= Height - 1)
        {
            for (int i = tempHeight; i < (int)Mathf.Floor(Height); i++)
            {
                heightScore += 1;
                Score += 1;
            }
            tempHeight = (int)Mathf.Floor(Height);
        }
    }
    void FixedUpdate()
    {
        //Njump跳跃
        if (IsNjumping_n)
        {
            // Vertical speed follows v = v0y − g·t. dTime is increased before it is used, so the
            // first physics step already uses t = Δt.
            Velocity = new Vector3(Velocity0_X, Velocity0_Y - g * (dTime += Time.fixedDeltaTime), 0);//速度和位移分别叠加
            // Moves the transform directly instead of the rigidbody's velocity, which is why
            // IENJump switches the body's gravity off during a segment.
            player.transform.position += Velocity * Time.fixedDeltaTime;
        }
    }

    /// <summary>
    /// 进入游戏
    /// </summary>
    public void PlayGame()
    {
        // Only turns the player on and marks the run as running; the tiles are already laid out by
        // Start.
        player.SetActive(true);
        gameState = GameState.RUNNING;
    }

    /// <summary>
    /// 初始化各项设置
    /// </summary>
    private void InitSettings()
    {
        // A stored value of 1 means on and any other value means off. With no key, 1 is written
        // and the field keeps its default of true, so a first launch starts with music on.
        if (PlayerPrefs.HasKey("IsMusicOn"))
        {
            int music = PlayerPrefs.GetInt("IsMusicOn", 1);
            if (music == 1)
            {
                IsMusicOn = true;
            }
            else
            {
                IsMusicOn = false;
            }
        }
        else
        {
            PlayerPrefs.SetInt("IsMusicOn", 1);
        }
        if (PlayerPrefs.HasKey("IsSoundEffectsOn"))
        {
            int SE = PlayerPrefs.GetInt("IsSoundEffectsOn", 1);
            if (SE == 1)
            {
                IsSoundEffectsOn = true;
            }
            else
            {
                IsSoundEffectsOn = false;
            }
        }
        else
        {
            PlayerPrefs.SetInt("IsSoundEffectsOn", 1);
        }

        ui_Setttings.Init();    //UI界面初始化，因为此时各项功能已经初始化完毕
    }

    /// <summary>
    /// 保存各项设置
    /// </summary>
    public void SaveSettings()
    {
        // Writes 1 or 0, the same encoding InitSettings reads back.
        if (IsMusicOn)
        {
            PlayerPrefs.SetInt("IsMusicOn", 1);
        }
        else
        {
            PlayerPrefs.SetInt("IsMusicOn", 0);
        }
        if (IsSoundEffectsOn)
        {
            PlayerPrefs.SetInt("IsSoundEffectsOn", 1);
        }
        else
        {
            PlayerPrefs.SetInt("IsSoundEffectsOn", 0);
        }
    }

    //初始化对象池
    //层砖对象池
    private void GenerateTilePool()
    {
        // Tiles and enemies are parented to this object, items and coins to parent. The index
        // names given here are only temporary, because SetTileName and the Generate methods rename
        // each object when it is used.
        for (int i = 0; i < initialSize_Tile; i++)
        {
            GameObject go = Instantiate(tilePrefab, transform);     //设置父对象为GameManager
            go.SetActive(false);
            go.name = i.ToString();                                 //命名为“0”、“1”、“2”……
            tilePool.Enqueue(go);
        }
    }
    //道具对象池
    private void GenerateItemPool()
    {
        for (int i = 0; i < initialSize_Item; i++)
        {
            GameObject go = Instantiate(itemPrefab, parent);        //设置父对象为他的初始位置
            go.SetActive(false);
            go.name = i.ToString();                                 //命名为“0”、“1”、“2”……
            itemPool.Enqueue(go);
        }
    }
    //金币对象池
    private void GenerateCoinPool()
    {
        for (int i = 0; i < initialSize_Coin; i++)
        {
            GameObject go = Instantiate(coinPrefab, parent);        //设置父对象为他的初始位置
            go.SetActive(false);
            go.name = i.ToString();                                 //命名为“0”、“1”、“2”……
            coinPool.Enqueue(go);
        }
    }
    //敌人对象池
    private void GenerateEnemyPool()
    {
        for (int i = 0; i < initialSize_Enemy; i++)
        {
            GameObject go = Instantiate(enemyPrefab, transform);    //设置父对象为GameManager
            go.SetActive(false);
            go.name = i.ToString();                                 //命名为“0”、“1”、“2”……
            enemyPool.Enqueue(go);
        }
    }

    /// <summary>
    /// 生成地砖(向上额向左右偏移生成)
    /// </summary>
    private void GenerateTile()
    {
        // Dequeue on an empty queue throws InvalidOperationException. Only initialSize_Tile tiles
        // exist, so tiles have to be returned with AddInActiveObjectToPool before the pool runs
        // out.
        GameObject go = GetInactiveObject(ObjectType.Tile);     //从对象池中获得一个非活动对象

        // Runs after SetDifficulty in CreateTile, so the roll below already reflects this tile's
        // level weights.
        GetAllWeight();                                         //计算总权重

        // Picks a point on the line from 0 to the summed weight; SetTileByRandomNumber maps it to
        // the type whose slice contains it.
        float rand = Random.Range(0f, totalSum);                //根据权重获得随机数
        int n = SetTileByRandomNumber(rand);                    //设置地砖类型

        if (currentY != currentY0)                              //相等不再生成
        {
            /**若不是第一个层砖就随机生成Y和X坐标*/
            /**生成随机Y坐标*/
            float distanceY = Random.Range(Advance.grassL.minHeight, Advance.grassL.maxHeight);   //[最小Y距离，最大Y距离)(注意最后一个数是取不到的)
            // The gap always comes from the grassL range whatever type was rolled, and the same
            // gap also serves as the base sideways step below.
            currentY += distanceY;

            /**生成随机X坐标*/
            int rand1 = Random.Range(-2, 2);        //层砖间横向距离偏移值

            /**层砖方向随机(左右各占50%概率)*/
            RandomDirection();

            //当层砖从左向右生成时X+、（从右向左生成时，X-）。
            //通过TileGenerateDir对生成时层砖的横坐标进行修改，+1代表从左向右生成，-1为从右向左生成。

            /**若下一个生成的层砖会导致超出边界后，就改变层砖的生成方向*/
            while (currentX + distanceY * TileGenerateDir.x < LeftBorder + 2f ||                        //不能小于左边界 + 物体宽度2
                    currentX + distanceY * TileGenerateDir.x > RightBorder - 2f)                        //不能大于右边界 - 物体宽度2
            {
                // Re-rolls the direction until the predicted x (current x plus the gap in that
                // direction) stays at least 2 units inside both edges. Example: currentX 3, right
                // edge 5.6, gap 1.5. Going right gives 4.5, which is past 3.6, so it re-rolls
                // until left is chosen and gives 1.5.
                RandomDirection();
            }

            // The real step adds the offset from -2 to 1 to the gap, so it can differ from the
            // checked one. Example: gap 1.5, offset -1, direction -1 moves x by (1.5 − 1) × −1 =
            // −0.5.
            currentX += (distanceY + rand1) * TileGenerateDir.x;  //当层砖从左向右生成时X+、反之X-
        }
        else   /**第一个层砖，直接+0.01生成(使其微动一下)*/
        {
            // The first tile only nudges up 0.01, so it keeps x = 0 and sits almost on currentY0.
            currentY += 0.01f;
        }

        // Kept so that GenerateCoin and GenerateItem can place their objects above this tile.
        currentTilePos = new Vector2(currentX, currentY);
        go.transform.position = currentTilePos;
        // The type number is written into the name before the tile becomes active, so it already
        // carries its type when it appears.
        SetTileName(go, n);                     //重命名对象，区分地砖类型
        go.SetActive(true);                     //显示出来
        // Only nextTile is updated here; IENJump reads it as its landing target.
        nextTile = go;

    }
    //随机生成方向(层砖左右生成方向(左右各50%概率))
    private void RandomDirection()
    {
        // Integer Random.Range excludes its upper bound, so this gives 0 or 1 with equal chance.
        // The y of the new direction is always 0.
        int tileDirection = Random.Range(0, 2);                 //整数-->[0,2)
        if (tileDirection == 0)                   //向右
        {
            TileGenerateDir = new Vector2(1f, 0f);
        }
        else                                      //向左
        {
            TileGenerateDir = new Vector2(-1f, 0f);
        }
        // Every call clears the direction lock, including each re-roll inside GenerateTile's
        // border loop.
        dirLock = false;
    }
    //根据层砖类型重命名地砖对象(在生成卡片时)
    private void SetTileName(GameObject go, int randNumber)
    {
        // Each type number from 0 to 35 becomes its own decimal string. For -1 or any other value
        // the name stays as it was, which can be a pool index or a type from an earlier use.
        switch (randNumber)
        {
            case 0:
                go.name = "0";
                break;
            case 1:
                go.name = "1";
                break;
            case 2:
                go.name = "2";
                break;
            case 3:
                go.name = "3";
                break;
            case 4:
                go.name = "4";
                break;
            case 5:
                go.name = "5";
                break;
            case 6:
                go.name = "6";
                break;
            case 7:
                go.name = "7";
                break;
            case 8:
                go.name = "8";
                break;
            case 9:
                go.name = "9";
                break;
            case 10:
                go.name = "10";
                break;
            case 11:
                go.name = "11";
                break;
            case 12:
                go.name = "12";
                break;
            case 13:
                go.name = "13";
                break;
            case 14:
                go.name = "14";
                break;
            case 15:
                go.name = "15";
                break;
            case 16:
                go.name = "16";
                break;
            case 17:
                go.name = "17";
                break;
            case 18:
                go.name = "18";
                break;
            case 19:
                go.name = "19";
                break;
            case 20:
                go.name = "20";
                break;
            case 21:
                go.name = "21";
                break;
            case 22:
                go.name = "22";
                break;
            case 23:
                go.name = "23";
                break;
            case 24:
                go.name = "24";
                break;
            case 25:
                go.name = "25";
                break;
            case 26:
                go.name = "26";
                break;
            case 27:
                go.name = "27";
                break;
            case 28:
                go.name = "28";
                break;
            case 29:
                go.name = "29";
                break;
            case 30:
                go.name = "30";
                break;
            case 31:
                go.name = "31";
                break;
            case 32:
                go.name = "32";
                break;
            case 33:
                go.name = "33";
                break;
            case 34:
                go.name = "34";
                break;
            case 35:
                go.name = "35";
                break;
            default:
                break;
        }
    }
    //根据随机数设置地砖类型
    private int SetTileByRandomNumber(float number)
    {
        // Builds running totals in the same order that GetAllWeight adds the weights, so the last
        // total equals totalSum. Example with only sandL 10, sandM 20 and sandS 5 non-zero: the
        // totals are 10, 30 and 35 at indices 3 to 5, and a roll of 12 passes 10 and stops at 30,
        // returning 4.
        float probability0 = Advance.grassL.weight;
        float probability1 = probability0 + Advance.grassM.weight;
        float probability2 = probability1 + Advance.grassS.weight;
        float probability3 = probability2 + Advance.sandL.weight;
        float probability4 = probability3 + Advance.sandM.weight;
        float probability5 = probability4 + Advance.sandS.weight;
        float probability6 = probability5 + Advance.rockL.weight;
        float probability7 = probability6 + Advance.rockM.weight;
        float probability8 = probability7 + Advance.rockS.weight;
        float probability9 = probability8 + Advance.grassL_MovingVertically.weight;
        float probability10 = probability9 + Advance.grassM_MovingVertically.weight;
        float probability11 = probability10 + Advance.grassL_MovingHorizontally.weight;
        float probability12 = probability11 + Advance.grassM_MovingHorizontally.weight;
        float probability13 = probability12 + Advance.sandL_MovingVertically.weight;
        float probability14 = probability13 + Advance.sandM_MovingVertically.weight;
        float probability15 = probability14 + Advance.sandL_MovingHorizontally.weight;
        float probability16 = probability15 + Advance.sandM_MovingHorizontally.weight;
        float probability17 = probability16 + Advance.rockL_MovingVertically.weight;
        float probability18 = probability17 + Advance.rockM_MovingVertically.weight;
        float probability19 = probability18 + Advance.rockL_MovingHorizontally.weight;
        float probability20 = probability19 + Advance.rockM_MovingHorizontally.weight;
        float probability21 = probability20 + Advance.grassS_MovingVertically.weight;
        float probability22 = probability21 + Advance.grassS_MovingHorizontally.weight;
        float probability23 = probability22 + Advance.sandS_MovingVertically.weight;
        float probability24 = probability23 + Advance.sandS_MovingHorizontally.weight;
        float probability25 = probability24 + Advance.rockS_MovingVertically.weight;
        float probability26 = probability25 + Advance.rockS_MovingHorizontally.weight;
        float probability27 = probability26 + Advance.quicksandL.weight;
        float probability28 = probability27 + Advance.quicksandM.weight;
        float probability29 = probability28 + Advance.quicksandS.weight;
        float probability30 = probability29 + Advance.snowL.weight;
        float probability31 = probability30 + Advance.snowM.weight;
        float probability32 = probability31 + Advance.snowS.weight;
        float probability33 = probability32 + Advance.iceL.weight;
        float probability34 = probability33 + Advance.iceM.weight;
        float probability35 = probability34 + Advance.iceS.weight;

        // The first total that is at least the roll wins. A zero-weight type has the same total as
        // the one before it, so any roll above that total skips it.
        if (number <= probability0)
        {
            return 0;
        }
        else if (number <= probability1)
        {
            return 1;
        }
        else if (number <= probability2)
        {
            return 2;
        }
        else if (number <= probability3)
        {
            return 3;
        }
        else if (number <= probability4)
        {
            return 4;
        }
        else if (number <= probability5)
        {
            return 5;
        }
        else if (number <= probability6)
        {
            return 6;
        }
        else if (number <= probability7)
        {
            return 7;
        }
        else if (number <= probability8)
        {
            return 8;
        }
        else if (number <= probability9)
        {
            return 9;
        }
        else if (number <= probability10)
        {
            return 10;
        }
        else if (number <= probability11)
        {
            return 11;
        }
        else if (number <= probability12)
        {
            return 12;
        }
        else if (number <= probability13)
        {
            return 13;
        }
        else if (number <= probability14)
        {
            return 14;
        }
        else if (number <= probability15)
        {
            return 15;
        }
        else if (number <= probability16)
        {
            return 16;
        }
        else if (number <= probability17)
        {
            return 17;
        }
        else if (number <= probability18)
        {
            return 18;
        }
        else if (number <= probability19)
        {
            return 19;
        }
        else if (number <= probability20)
        {
            return 20;
        }
        else if (number <= probability21)
        {
            return 21;
        }
        else if (number <= probability22)
        {
            return 22;
        }
        else if (number <= probability23)
        {
            return 23;
        }
        else if (number <= probability24)
        {
            return 24;
        }
        else if (number <= probability25)
        {
            return 25;
        }
        else if (number <= probability26)
        {
            return 26;
        }
        else if (number <= probability27)
        {
            return 27;
        }
        else if (number <= probability28)
        {
            return 28;
        }
        else if (number <= probability29)
        {
            return 29;
        }
        else if (number <= probability30)
        {
            return 30;
        }
        else if (number <= probability31)
        {
            return 31;
        }
        else if (number <= probability32)
        {
            return 32;
        }
        else if (number <= probability33)
        {
            return 33;
        }
        else if (number <= probability34)
        {
            return 34;
        }
        else if (number <= probability35)
        {
            return 35;
        }
        else
        {
            // Reached only when the roll is above every total. SetTileName then leaves the tile's
            // name unchanged.
            return -1;
        }
    }

    /// <summary>
    /// 生成道具
    /// </summary>
    private void GenerateItem()
    {
        // The item type is carried in the name as 0 to 4, and the item appears 2 units above the
        // new tile.
        float rand = Random.Range(0f, 1f);                                      //[0f ~ 1)
        if (rand < Advance.itemProbability)                                     //按道具概率生成道具
        {
            GameObject go = GetInactiveObject(ObjectType.Item);
            go.name = Random.Range(0, 5).ToString();
            go.transform.position = currentTilePos + new Vector2(0f, 2f);
            go.SetActive(true);
        }
    }
    /// <summary>
    /// 生成敌人
    /// </summary>
    private void GenerateEnemy()
    {
        float rand = Random.Range(0f, 1f);                                      //[0f ~ 1)
        if (rand < Advance.enemyProbability)                                    //按敌人概率生成敌人
        {
            // The x position is a random spot between -4 and 4, not tied to the tile; the height
            // is 2.5 above the new tile's y.
            Vector2 position = new Vector2(Random.Range(-4f, 4f), currentY + 2.5f);
            GameObject go = GetInactiveObject(ObjectType.Enemy);
            // The enemy variant is carried in the name as 0, 1 or 2.
            go.name = Random.Range(0, 3).ToString();
            go.transform.position = position;
            go.SetActive(true);
            // The flag makes the warning tip show only for the first enemy of the session.
            if (!tipsEnemy)
            {
                ui_Tips.SetTipsText("鸟类会攻击人类！请躲避！");
                tipsEnemy = true;
            }
        }
    }
    /// <summary>
    /// 生成金币
    /// </summary>
    private void GenerateCoin()
    {
        float rand = Random.Range(0f, 1f);                                      //[0f ~ 1)
        if (rand < Advance.coinProbability)                                     //按金币概率生成金币
        {
            GameObject go = GetInactiveObject(ObjectType.Coin);
            // Every coin gets the same name, and it is placed 1 unit above the new tile.
            go.name = "Coin";
            go.transform.position = currentTilePos + new Vector2(0f, 1f);
            go.SetActive(true);
        }
    }
    /// <summary>
    /// 创造地砖
    /// </summary>
    public void CreateTile()
    {
        // After game over no tile is created, so later calls from elsewhere do nothing.
        if (gameState != GameState.GAMEOVER)
        {
            // Runs before the tile roll so that a level-up takes effect on this very tile.
            SetDifficulty(Height);                    //根据高度选择当前关卡难度
            GenerateTile();                           //生成地砖
            // Coins start at height 10, items at height 100, and enemies only from level 11 on.
            if (Height >= 10)
                GenerateCoin();                       //生成金币
            if (Height >= 100)
                GenerateItem();                       //生成道具
            if (Level >= 11)
                GenerateEnemy();                      //生成敌人
        }
    }

    private void SetDifficulty(float h)
    {
        /**游戏过程中难度不断变化*/
        if (h - tempH >= 100f && Level < MaxLevel)
        {
            // A level-up needs 100 units of height since the last one. Example: with tempH 0,
            // reaching 100.2 makes level 2 and sets tempH to 100.2, so level 3 comes at 200.2.
            // Levels never pass MaxLevel.
            Level += 1;
            tempH = h;
            ui_Tips.SetLevelText("Level " + Level.ToString());
        }
        // The level blocks run on every call while the level matches, so they keep writing the
        // same weights. Each one zeroes the tile families that come before it in the weight order
        // and gives its own family 10, 20 and 5 for L, M and S. Families after it keep the weights
        // they already had.
        if (Level == 2)   //更换地砖类型
        {
            Advance.grassL.weight = 0;
            Advance.grassM.weight = 0;
            Advance.grassS.weight = 0;
            Advance.sandL.weight = 10f;
            Advance.sandM.weight = 20f;
            Advance.sandS.weight = 5f;
        }
        if (Level == 3)
        {
            Advance.grassL.weight = 0;
            Advance.grassM.weight = 0;
            Advance.grassS.weight = 0;
            Advance.sandL.weight = 0;
            Advance.sandM.weight = 0;
            Advance.sandS.weight = 0;
            Advance.rockL.weight = 10f;
            Advance.rockM.weight = 20f;
            Advance.rockS.weight = 5f;
        }
        if (Level == 4)
        {
            Advance.grassL.weight = 0;
            Advance.grassM.weight = 0;
            Advance.grassS.weight = 0;
            Advance.sandL.weight = 0;
            Advance.sandM.weight = 0;
            Advance.sandS.weight = 0;
            Advance.rockL.weight = 0;
            Advance.rockM.weight = 0;
            Advance.rockS.weight = 0;
            Advance.grassL_MovingVertically.weight = 10f;
            Advance.grassM_MovingVertically.weight = 20f;
            Advance.grassS_MovingVertically.weight = 5f;
            Advance.grassL_MovingHorizontally.weight = 10f;
            Advance.grassM_MovingHorizontally.weight = 20f;
            Advance.grassS_MovingHorizontally.weight = 5f;
        }
        if (Level == 5)
        {
            Advance.grassL.weight = 0;
            Advance.grassM.weight = 0;
            Advance.grassS.weight = 0;
            Advance.sandL.weight = 0;
            Advance.sandM.weight = 0;
            Advance.sandS.weight = 0;
            Advance.rockL.weight = 0;
            Advance.rockM.weight = 0;
            Advance.rockS.weight = 0;
            Advance.grassL_MovingVertically.weight = 0;
            Advance.grassM_MovingVertically.weight = 0;
            Advance.grassS_MovingVertically.weight = 0;
            Advance.grassL_MovingHorizontally.weight = 0;
            Advance.grassM_MovingHorizontally.weight = 0;
            Advance.grassS_MovingHorizontally.weight = 0;
            Advance.sandL_MovingVertically.weight = 10f;
            Advance.sandM_MovingVertically.weight = 20f;
            Advance.sandS_MovingVertically.weight = 5f;
            Advance.sandL_MovingHorizontally.weight = 10f;
            Advance.sandM_MovingHorizontally.weight = 20f;
            Advance.sandS_MovingHorizontally.weight = 5f;
        }
        if (Level == 6)
        {
            Advance.grassL.weight = 0;
            Advance.grassM.weight = 0;
            Advance.grassS.weight = 0;
            Advance.sandL.weight = 0;
            Advance.sandM.weight = 0;
            Advance.sandS.weight = 0;
            Advance.rockL.weight = 0;
            Advance.rockM.weight = 0;
            Advance.rockS.weight = 0;
            Advance.grassL_MovingVertically.weight = 0;
            Advance.grassM_MovingVertically.weight = 0;
            Advance.grassS_MovingVertically.weight = 0;
            Advance.grassL_MovingHorizontally.weight = 0;
            Advance.grassM_MovingHorizontally.weight = 0;
            Advance.grassS_MovingHorizontally.weight = 0;
            Advance.sandL_MovingVertically.weight = 0;
            Advance.sandM_MovingVertically.weight = 0;
            Advance.sandS_MovingVertically.weight = 0;
            Advance.sandL_MovingHorizontally.weight = 0;
            Advance.sandM_MovingHorizontally.weight = 0;
            Advance.sandS_MovingHorizontally.weight = 0;
            Advance.rockL_MovingVertically.weight = 10f;
            Advance.rockM_MovingVertically.weight = 20f;
            Advance.rockS_MovingVertically.weight = 5f;
            Advance.rockL_MovingHorizontally.weight = 10f;
            Advance.rockM_MovingHorizontally.weight = 20f;
            Advance.rockS_MovingHorizontally.weight = 5f;
        }
        if (Level == 7)
        {
            Advance.grassL.weight = 0;
            Advance.grassM.weight = 0;
            Advance.grassS.weight = 0;
            Advance.sandL.weight = 0;
            Advance.sandM.weight = 0;
            Advance.sandS.weight = 0;
            Advance.rockL.weight = 0;
            Advance.rockM.weight = 0;
            Advance.rockS.weight = 0;
            Advance.grassL_MovingVertically.weight = 0;
            Advance.grassM_MovingVertically.weight = 0;
            Advance.grassS_MovingVertically.weight = 0;
            Advance.grassL_MovingHorizontally.weight = 0;
            Advance.grassM_MovingHorizontally.weight = 0;
            Advance.grassS_MovingHorizontally.weight = 0;
            Advance.sandL_MovingVertically.weight = 0;
            Advance.sandM_MovingVertically.weight = 0;
            Advance.sandS_MovingVertically.weight = 0;
            Advance.sandL_MovingHorizontally.weight = 0;
            Advance.sandM_MovingHorizontally.weight = 0;
            Advance.sandS_MovingHorizontally.weight = 0;
            Advance.rockL_MovingVertically.weight = 0;
            Advance.rockM_MovingVertically.weight = 0;
            Advance.rockS_MovingVertically.weight = 0;
            Advance.rockL_MovingHorizontally.weight = 0;
            Advance.rockM_MovingHorizontally.weight = 0;
            Advance.rockS_MovingHorizontally.weight = 0;
            Advance.quicksandL.weight = 10f;
            Advance.quicksandM.weight = 20f;
            Advance.quicksandS.weight = 5f;
        }
        if (Level == 8)
        {
            Advance.grassL.weight = 0;
            Advance.grassM.weight = 0;
            Advance.grassS.weight = 0;
            Advance.sandL.weight = 0;
            Advance.sandM.weight = 0;
            Advance.sandS.weight = 0;
            Advance.rockL.weight = 0;
            Advance.rockM.weight = 0;
            Advance.rockS.weight = 0;
            Advance.grassL_MovingVertically.weight = 0;
            Advance.grassM_MovingVertically.weight = 0;
            Advance.grassS_MovingVertically.weight = 0;
            Advance.grassL_MovingHorizontally.weight = 0;
            Advance.grassM_MovingHorizontally.weight = 0;
            Advance.grassS_MovingHorizontally.weight = 0;
            Advance.sandL_MovingVertically.weight = 0;
            Advance.sandM_MovingVertically.weight = 0;
            Advance.sandS_MovingVertically.weight = 0;
            Advance.sandL_MovingHorizontally.weight = 0;
            Advance.sandM_MovingHorizontally.weight = 0;
            Advance.sandS_MovingHorizontally.weight = 0;
            Advance.rockL_MovingVertically.weight = 0;
            Advance.rockM_MovingVertically.weight = 0;
            Advance.rockS_MovingVertically.weight = 0;
            Advance.rockL_MovingHorizontally.weight = 0;
            Advance.rockM_MovingHorizontally.weight = 0;
            Advance.rockS_MovingHorizontally.weight = 0;
            Advance.quicksandL.weight = 0;
            Advance.quicksandM.weight = 0;
            Advance.quicksandS.weight = 0;
            Advance.snowL.weight = 10f;
            Advance.snowM.weight = 20f;
            Advance.snowS.weight = 5f;
        }
        if (Level == 9)
        {
            Advance.grassL.weight = 0;
            Advance.grassM.weight = 0;
            Advance.grassS.weight = 0;
            Advance.sandL.weight = 0;
            Advance.sandM.weight = 0;
            Advance.sandS.weight = 0;
            Advance.rockL.weight = 0;
            Advance.rockM.weight = 0;
            Advance.rockS.weight = 0;
            Advance.grassL_MovingVertically.weight = 0;
            Advance.grassM_MovingVertically.weight = 0;
            Advance.grassS_MovingVertically.weight = 0;
            Advance.grassL_MovingHorizontally.weight = 0;
            Advance.grassM_MovingHorizontally.weight = 0;
            Advance.grassS_MovingHorizontally.weight = 0;
            Advance.sandL_MovingVertically.weight = 0;
            Advance.sandM_MovingVertically.weight = 0;
            Advance.sandS_MovingVertically.weight = 0;
            Advance.sandL_MovingHorizontally.weight = 0;
            Advance.sandM_MovingHorizontally.weight = 0;
            Advance.sandS_MovingHorizontally.weight = 0;
            Advance.rockL_MovingVertically.weight = 0;
            Advance.rockM_MovingVertically.weight = 0;
            Advance.rockS_MovingVertically.weight = 0;
            Advance.rockL_MovingHorizontally.weight = 0;
            Advance.rockM_MovingHorizontally.weight = 0;
            Advance.rockS_MovingHorizontally.weight = 0;
            Advance.quicksandL.weight = 0;
            Advance.quicksandM.weight = 0;
            Advance.quicksandS.weight = 0;
            Advance.snowL.weight = 0;
            Advance.snowM.weight = 0;
            Advance.snowS.weight = 0;
            Advance.iceL.weight = 10f;
            Advance.iceM.weight = 20f;
            Advance.iceS.weight = 5f;
        }
        // Gives all twelve families 10, 20 and 5 again, so totalSum becomes 12 × 35 = 420 and
        // every type gets an equal share within its size.
        if (Level == 10)
        {
            Advance.grassL.weight = 10f;
            Advance.grassM.weight = 20f;
            Advance.grassS.weight = 5f;
            Advance.sandL.weight = 10f;
            Advance.sandM.weight = 20f;
            Advance.sandS.weight = 5f;
            Advance.rockL.weight = 10f;
            Advance.rockM.weight = 20f;
            Advance.rockS.weight = 5f;
            Advance.grassL_MovingVertically.weight = 10f;
            Advance.grassM_MovingVertically.weight = 20f;
            Advance.grassS_MovingVertically.weight = 5f;
            Advance.grassL_MovingHorizontally.weight = 10f;
            Advance.grassM_MovingHorizontally.weight = 20f;
            Advance.grassS_MovingHorizontally.weight = 5f;
            Advance.sandL_MovingVertically.weight = 10f;
            Advance.sandM_MovingVertically.weight = 20f;
            Advance.sandS_MovingVertically.weight = 5f;
            Advance.sandL_MovingHorizontally.weight = 10f;
            Advance.sandM_MovingHorizontally.weight = 20f;
            Advance.sandS_MovingHorizontally.weight = 5f;
            Advance.rockL_MovingVertically.weight = 10f;
            Advance.rockM_MovingVertically.weight = 20f;
            Advance.rockS_MovingVertically.weight = 5f;
            Advance.rockL_MovingHorizontally.weight = 10f;
            Advance.rockM_MovingHorizontally.weight = 20f;
            Advance.rockS_MovingHorizontally.weight = 5f;
            Advance.quicksandL.weight = 10f;
            Advance.quicksandM.weight = 20f;
            Advance.quicksandS.weight = 5f;
            Advance.snowL.weight = 10f;
            Advance.snowM.weight = 20f;
            Advance.snowS.weight = 5f;
            Advance.iceL.weight = 10f;
            Advance.iceM.weight = 20f;
            Advance.iceS.weight = 5f;
        }
        // Only the enemy chance changes here; the tile weights stay as level 10 left them. Level
        // 12 has no block, so everything stays as it was at level 11.
        if (Level == 11)
        {
            Advance.enemyProbability = 0.12f;
        }
    }

    /// <summary>
    /// 获取道具保存至UI的容器中
    /// </summary>
    /// <param name="itemType"> 对应道具预制体 </param>
    public void GetItem(int itemType)
    {
        // The carried items are stored in the UI itself: each slot is a UI_Item under the Items
        // container with a type and a count. At most five different types are kept, and a pickup
        // of a new type is dropped when five slots already exist.
        items.Clear();
        /**获取含有-UI_Item-的子对象数组，判断是否为空*/
        var UI_Items = ui_InGame.transform.Find("Items").GetComponentsInChildren<Transform>();
        // GetComponentsInChildren without an argument returns the container itself plus its active
        // descendants, and the tag filter keeps only the item slots.
        foreach (var item in UI_Items)
        {
            if (item.tag == "UI_Item")      //判断对象是否为-UI_Item-
            {
                items.Add(item.gameObject);
            }
        }
        // With no slots yet, a new slot is created with a count of 1.
        if (items.Count == 0)           //数组大小等于0时，直接创建道具
        {
            // The slot is created at this object's position and then reparented; SetParent keeps
            // its world position by default, so the layout of the Items container has to place it.
            GameObject go = (GameObject)Instantiate(Resources.Load("ResPrefabs/Item"), this.transform.position, this.transform.rotation);      //实例化一个道具预制体                              
            go.transform.SetParent(ui_InGame.transform.Find("Items"));           //设置父对象
            go.GetComponent<UI_Item>().ItemType = itemType; //设置道具类型
            go.GetComponent<UI_Item>().Num = 1;             //同时道具数量为1
        }
        else if (items.Count < 5)       //数组大小小于5时，遍历道具数组判断是否存在已有的道具
        {
            // With fewer than five slots, a slot that already holds this type gets its count
            // increased; otherwise a new slot is added. With five or more slots, neither happens.
            bool temp = false;          //判断数组中没有对应的道具
            for (int i = 0; i < items.Count; i++)
            {
                if (itemType == items[i].GetComponent<UI_Item>().ItemType)
                {
                    items[i].GetComponent<UI_Item>().Num++;         //存在道具且数量大于一时，数量叠加
                    temp = true;                                    //已经存在道具数值就叠加
                    break;
                }
            }
            if (!temp)      //未存在对应携带道具时，实例化一个道具预制体
            {
                GameObject go = (GameObject)Instantiate(Resources.Load("ResPrefabs/Item"), this.transform.position, this.transform.rotation);  //实例化一个道具预制体                              
                go.transform.SetParent(ui_InGame.transform.Find("Items"));           //设置父对象
                go.GetComponent<UI_Item>().ItemType = itemType; //设置道具类型
                go.GetComponent<UI_Item>().Num = 1;             //同时道具数量为1
            }
        }
    }
    /// <summary>
    /// 腰包里道具使用--治疗
    /// </summary>
    public void Heal(int hp)
    {
        // Health is capped at 3. Example: Hp 2 healed by 2 becomes 3, not 4. Raising health never
        // sets Die.
        if (Hp + hp >= 3)
        {
            Hp = 3;
        }
        else
        {
            Hp += hp;
        }
        AudioManager.Instance.PlayUIAudio("Retro_Game_Classic_Power_Up_1");
    }
    /// <summary>
    /// 腰包里道具使用--*N跳
    /// </summary>
    /// <param name="n">控制跳跃段数</param>
    public void NJump(int n)
    {
        // Faces the player along the current generation direction. That x is 1 or -1 after any
        // RandomDirection and 1 at start, so the else branch means left.
        if (TileGenerateDir.x > 0)
        {
            player.transform.localScale = new Vector2(1f, 1f);
        }
        else
        {
            player.transform.localScale = new Vector2(-1f, 1f);
        }
        StartCoroutine(IENJump(n));
    }
    IEnumerator IENJump(int n)
    {
        // The sequence runs n segments. Each one flies to the latest nextTile in NJumpingTime
        // under the scripted motion and then falls for a short time under normal physics.
        IsNjumping = true;
        for (int i = 0; i < n; i++)
        {
            dTime = 0f;
            // The rigidbody's own gravity is saved and switched off so that it does not add to the
            // motion FixedUpdate applies by hand.
            float playerGravityScale = player.GetComponent<Rigidbody2D>().gravityScale;
            player.GetComponent<Rigidbody2D>().gravityScale = 0f;                               //关闭玩家重力对Njump的影响
            float descendHeight = 0.5f;                                                          //一段Njump中下降的最大高度
            startJumpingPos = player.transform.position;
            // The target is the tile's centre raised by half the tile's collider height and half
            // the player's collider height, minus the player's collider offset, so the bottom of
            // the player's box meets the top of the tile's box. NextTile is read again on every
            // segment.
            endJumpingPos = NextTile.transform.position +
                            new Vector3(0f,
                                        NextTile.GetComponent<BoxCollider2D>().bounds.size.y * 0.5f +
                                        player.GetComponent<BoxCollider2D>().bounds.size.y * 0.5f -
                                        player.GetComponent<BoxCollider2D>().offset.y, 0f); //确保落点偏差为0
            // Horizontal speed that covers the x distance in exactly one segment time. Example: 2
            // units in 0.35 s gives about 5.71 units/s.
            Velocity0_X = (endJumpingPos.x - startJumpingPos.x) / NJumpingTime;
            // g and v0y = g·T are chosen so that vertical speed reaches zero at T after rising dy
            // + 0.5, putting the top of the arc 0.5 above the landing point. Example: dy 3 and T
            // 0.35 give g = 2 × 3.5 / 0.1225 ≈ 57.1 and v0y ≈ 20.
            g = 2 * (endJumpingPos.y - startJumpingPos.y + descendHeight) / (NJumpingTime * NJumpingTime);  //先上后下的运动分析，重力加速度大小计算公式
            Velocity0_Y = g * NJumpingTime;
            // Switching this on starts the scripted motion in FixedUpdate on the next physics
            // step.
            IsNjumping_n = true;
            AudioManager.Instance.PlayUIAudio("Retro_Game_Weapon_-Slinky_Laser_4");
            // When this wait ends, the player is at the top of the arc, 0.5 above the landing
            // point, with no vertical speed.
            yield return new WaitForSeconds(NJumpingTime);              //整个过程用时NJumpingTime
            IsNjumping_n = false;
            // Hands the player back to the physics engine for the last 0.5 drop.
            player.GetComponent<Rigidbody2D>().gravityScale = playerGravityScale;               //打开玩家重力对Njump的影响
            // Waits for the time of a 0.5 fall under the computed g, about 0.13 s in the example
            // above. The real fall follows the rigidbody's own gravity, not g.
            yield return new WaitForSeconds(Mathf.Sqrt(2 * descendHeight / g));     //先上后下的运动状态：物体自由下降过程用时
        }
        IsNjumping = false;
        // Started on ui_Tips, so the closing routine belongs to that object and keeps running no
        // matter what happens to this coroutine.
        ui_Tips.StartCoroutine(ui_Tips.CloseSkill());
    }

    /// <summary>
    /// 腰包里道具使用--幸运
    /// </summary>
    public void LukUp(float time)
    {
        // Each call starts its own timer. Overlapping boosts keep the chance at 0.33 until the
        // last of them ends.
        StartCoroutine(IELukUp(time));
    }
    IEnumerator IELukUp(float time)
    {
        // The chance from before the first running boost is saved, and restored only when the
        // last running boost ends, so a second boost never keeps 0.33 as the value to restore.
        if (lukUpCount++ == 0)
            tempP = Advance.itemProbability;
        Advance.itemProbability = 0.33f;                //将道具的生成概率提升至33%
        yield return new WaitForSeconds(time);     //持续time秒
        if (--lukUpCount == 0)
            Advance.itemProbability = tempP;                //恢复初始道具生成概率
        ui_Tips.StartCoroutine(ui_Tips.CloseSkill());
    }

    /// <summary>
    /// 从对象池中获取非活动对象(层砖/道具/金币/敌人)
    /// </summary>
    /// <param name="type">对象池种类</param>
    public GameObject GetInactiveObject(ObjectType type)
    {
        // An empty pool makes Dequeue throw. A type not listed here returns null.
        switch (type)
        {
            case ObjectType.Tile:
                return tilePool.Dequeue();
            case ObjectType.Item:
                return itemPool.Dequeue();
            case ObjectType.Coin:
                return coinPool.Dequeue();
            case ObjectType.Enemy:
                return enemyPool.Dequeue();
            default:
                return null;
        }
    }
    /// <summary>
    /// 将非活动对象(层砖/道具/金币/敌人)添加到对象池
    /// </summary>
    /// <param name="go">添加到对象池的对象</param>
    /// <param name="type">对象池种类</param>
    public void AddInActiveObjectToPool(GameObject go, ObjectType type)
    {
        // Destroy removes the component only at the end of the frame. Either way, a pooled object
        // comes back without a BoxCollider2D, so whatever reuses it must provide one again.
        if (go.GetComponent<BoxCollider2D>())
        {
            Destroy(go.GetComponent<BoxCollider2D>());
        }
        // Deactivated before it is queued, so every object in a pool is inactive, and
        // GetInactiveObject's callers rely on that by turning it on only after placing it.
        go.SetActive(false);
        switch (type)
        {
            case ObjectType.Tile:
                tilePool.Enqueue(go);
                break;
            case ObjectType.Item:
                itemPool.Enqueue(go);
                break;
            case ObjectType.Coin:
                coinPool.Enqueue(go);
                break;
            case ObjectType.Enemy:
                enemyPool.Enqueue(go);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// 计算总权重
    /// </summary>
    private void GetAllWeight()
    {
        // Adds all 36 weights in the same order that SetTileByRandomNumber uses for its running
        // totals; the two lists must stay in step.
        float sum = 0f;
        sum += Advance.grassL.weight;
        sum += Advance.grassM.weight;
        sum += Advance.grassS.weight;
        sum += Advance.sandL.weight;
        sum += Advance.sandM.weight;
        sum += Advance.sandS.weight;
        sum += Advance.rockL.weight;
        sum += Advance.rockM.weight;
        sum += Advance.rockS.weight;
        sum += Advance.grassL_MovingVertically.weight;
        sum += Advance.grassM_MovingVertically.weight;
        sum += Advance.grassL_MovingHorizontally.weight;
        sum += Advance.grassM_MovingHorizontally.weight;
        sum += Advance.sandL_MovingVertically.weight;
        sum += Advance.sandM_MovingVertically.weight;
        sum += Advance.sandL_MovingHorizontally.weight;
        sum += Advance.sandM_MovingHorizontally.weight;
        sum += Advance.rockL_MovingVertically.weight;
        sum += Advance.rockM_MovingVertically.weight;
        sum += Advance.rockL_MovingHorizontally.weight;
        sum += Advance.rockM_MovingHorizontally.weight;
        sum += Advance.grassS_MovingVertically.weight;
        sum += Advance.grassS_MovingHorizontally.weight;
        sum += Advance.sandS_MovingVertically.weight;
        sum += Advance.sandS_MovingHorizontally.weight;
        sum += Advance.rockS_MovingVertically.weight;
        sum += Advance.rockS_MovingHorizontally.weight;
        sum += Advance.quicksandL.weight;
        sum += Advance.quicksandM.weight;
        sum += Advance.quicksandS.weight;
        sum += Advance.snowL.weight;
        sum += Advance.snowM.weight;
        sum += Advance.snowS.weight;
        sum += Advance.iceL.weight;
        sum += Advance.iceM.weight;
        sum += Advance.iceS.weight;
        totalSum = sum;
    }
    /// <summary>
    /// 结束游戏
    /// </summary>
    public void EndGame()
    {
        // The state check makes the whole save sequence run at most once per run, even if EndGame
        // is called again.
        if (gameState != GameState.GAMEOVER)
        {
            gameState = GameState.GAMEOVER;
            // Shakes the camera for 0.5 s and flashes the in-game panel while the save work goes
            // on.
            iTween.ShakePosition(Camera.main.gameObject, new Vector3(0.7f, 0.7f, 0), 0.5f);
            ui_InGame.ShowFlash();

            // The single best score is stored apart from the top-ten table and replaced only by a
            // strictly higher score.
            if (PlayerPrefs.HasKey("BestScore"))                                                    //前面是否有最好记录
            {
                if (score > PlayerPrefs.GetInt("BestScore"))                                        //超过最好纪录
                {
                    PlayerPrefs.SetInt("BestScore", score);
                }
            }
            else                                                                                    //没有，则直接记录
            {
                PlayerPrefs.SetInt("BestScore", score);
            }

            // Finds the first rank whose stored score is at or below this score. Missing keys read
            // as 0, so an empty table puts any score at rank 1. Example: ranks 50, 40, 30 and
            // score 40 fails rank 1 and fits rank 2, so the new 40 goes above the old one and
            // everything below moves down one rank.
            if (score >= PlayerPrefs.GetInt("BestScore_1"))
            {
                // The shift runs from rank 10 upward, so each value is read before it is
                // overwritten, and the old rank 10 is dropped.
                PlayerPrefs.SetInt("BestScore_10_Icon", PlayerPrefs.GetInt("BestScore_9_Icon"));
                PlayerPrefs.SetInt("BestScore_9_Icon", PlayerPrefs.GetInt("BestScore_8_Icon"));
                PlayerPrefs.SetInt("BestScore_8_Icon", PlayerPrefs.GetInt("BestScore_7_Icon"));
                PlayerPrefs.SetInt("BestScore_7_Icon", PlayerPrefs.GetInt("BestScore_6_Icon"));
                PlayerPrefs.SetInt("BestScore_6_Icon", PlayerPrefs.GetInt("BestScore_5_Icon"));
                PlayerPrefs.SetInt("BestScore_5_Icon", PlayerPrefs.GetInt("BestScore_4_Icon"));
                PlayerPrefs.SetInt("BestScore_4_Icon", PlayerPrefs.GetInt("BestScore_3_Icon"));
                PlayerPrefs.SetInt("BestScore_3_Icon", PlayerPrefs.GetInt("BestScore_2_Icon"));
                PlayerPrefs.SetInt("BestScore_2_Icon", PlayerPrefs.GetInt("BestScore_1_Icon"));
                // Each entry keeps the skin ID as its icon and the character name from the skin
                // list next to its score.
                PlayerPrefs.SetInt("BestScore_1_Icon", player.GetComponent<Player>().SkinIDSelected);

                PlayerPrefs.SetString("BestScore_10_Name", PlayerPrefs.GetString("BestScore_9_Name"));
                PlayerPrefs.SetString("BestScore_9_Name", PlayerPrefs.GetString("BestScore_8_Name"));
                PlayerPrefs.SetString("BestScore_8_Name", PlayerPrefs.GetString("BestScore_7_Name"));
                PlayerPrefs.SetString("BestScore_7_Name", PlayerPrefs.GetString("BestScore_6_Name"));
                PlayerPrefs.SetString("BestScore_6_Name", PlayerPrefs.GetString("BestScore_5_Name"));
                PlayerPrefs.SetString("BestScore_5_Name", PlayerPrefs.GetString("BestScore_4_Name"));
                PlayerPrefs.SetString("BestScore_4_Name", PlayerPrefs.GetString("BestScore_3_Name"));
                PlayerPrefs.SetString("BestScore_3_Name", PlayerPrefs.GetString("BestScore_2_Name"));
                PlayerPrefs.SetString("BestScore_2_Name", PlayerPrefs.GetString("BestScore_1_Name"));
                PlayerPrefs.SetString("BestScore_1_Name", SkinManager.Instance.Skins[player.GetComponent<Player>().SkinIDSelected].characterName);

                PlayerPrefs.SetInt("BestScore_10", PlayerPrefs.GetInt("BestScore_9"));                         //排名前十
                PlayerPrefs.SetInt("BestScore_9", PlayerPrefs.GetInt("BestScore_8"));
                PlayerPrefs.SetInt("BestScore_8", PlayerPrefs.GetInt("BestScore_7"));
                PlayerPrefs.SetInt("BestScore_7", PlayerPrefs.GetInt("BestScore_6"));
                PlayerPrefs.SetInt("BestScore_6", PlayerPrefs.GetInt("BestScore_5"));
                PlayerPrefs.SetInt("BestScore_5", PlayerPrefs.GetInt("BestScore_4"));
                PlayerPrefs.SetInt("BestScore_4", PlayerPrefs.GetInt("BestScore_3"));
                PlayerPrefs.SetInt("BestScore_3", PlayerPrefs.GetInt("BestScore_2"));
                PlayerPrefs.SetInt("BestScore_2", PlayerPrefs.GetInt("BestScore_1"));
                PlayerPrefs.SetInt("BestScore_1", score);
            }
            else if (score >= PlayerPrefs.GetInt("BestScore_2"))
            {
                // Every later branch follows the same pattern: it inserts at its own rank and
                // shifts only the ranks below it.
                PlayerPrefs.SetInt("BestScore_10_Icon", PlayerPrefs.GetInt("BestScore_9_Icon"));
                PlayerPrefs.SetInt("BestScore_9_Icon", PlayerPrefs.GetInt("BestScore_8_Icon"));
                PlayerPrefs.SetInt("BestScore_8_Icon", PlayerPrefs.GetInt("BestScore_7_Icon"));
                PlayerPrefs.SetInt("BestScore_7_Icon", PlayerPrefs.GetInt("BestScore_6_Icon"));
                PlayerPrefs.SetInt("BestScore_6_Icon", PlayerPrefs.GetInt("BestScore_5_Icon"));
                PlayerPrefs.SetInt("BestScore_5_Icon", PlayerPrefs.GetInt("BestScore_4_Icon"));
                PlayerPrefs.SetInt("BestScore_4_Icon", PlayerPrefs.GetInt("BestScore_3_Icon"));
                PlayerPrefs.SetInt("BestScore_3_Icon", PlayerPrefs.GetInt("BestScore_2_Icon"));
                PlayerPrefs.SetInt("BestScore_2_Icon", player.GetComponent<Player>().SkinIDSelected);

                PlayerPrefs.SetString("BestScore_10_Name", PlayerPrefs.GetString("BestScore_9_Name"));
                PlayerPrefs.SetString("BestScore_9_Name", PlayerPrefs.GetString("BestScore_8_Name"));
                PlayerPrefs.SetString("BestScore_8_Name", PlayerPrefs.GetString("BestScore_7_Name"));
                PlayerPrefs.SetString("BestScore_7_Name", PlayerPrefs.GetString("BestScore_6_Name"));
                PlayerPrefs.SetString("BestScore_6_Name", PlayerPrefs.GetString("BestScore_5_Name"));
                PlayerPrefs.SetString("BestScore_5_Name", PlayerPrefs.GetString("BestScore_4_Name"));
                PlayerPrefs.SetString("BestScore_4_Name", PlayerPrefs.GetString("BestScore_3_Name"));
                PlayerPrefs.SetString("BestScore_3_Name", PlayerPrefs.GetString("BestScore_2_Name"));
                PlayerPrefs.SetString("BestScore_2_Name", SkinManager.Instance.Skins[player.GetComponent<Player>().SkinIDSelected].characterName);

                PlayerPrefs.SetInt("BestScore_10", PlayerPrefs.GetInt("BestScore_9"));                         //排名前十
                PlayerPrefs.SetInt("BestScore_9", PlayerPrefs.GetInt("BestScore_8"));
                PlayerPrefs.SetInt("BestScore_8", PlayerPrefs.GetInt("BestScore_7"));
                PlayerPrefs.SetInt("BestScore_7", PlayerPrefs.GetInt("BestScore_6"));
                PlayerPrefs.SetInt("BestScore_6", PlayerPrefs.GetInt("BestScore_5"));
                PlayerPrefs.SetInt("BestScore_5", PlayerPrefs.GetInt("BestScore_4"));
                PlayerPrefs.SetInt("BestScore_4", PlayerPrefs.GetInt("BestScore_3"));
                PlayerPrefs.SetInt("BestScore_3", PlayerPrefs.GetInt("BestScore_2"));
                PlayerPrefs.SetInt("BestScore_2", score);
            }
            else if (score >= PlayerPrefs.GetInt("BestScore_3"))
            {
                PlayerPrefs.SetInt("BestScore_10_Icon", PlayerPrefs.GetInt("BestScore_9_Icon"));
                PlayerPrefs.SetInt("BestScore_9_Icon", PlayerPrefs.GetInt("BestScore_8_Icon"));
                PlayerPrefs.SetInt("BestScore_8_Icon", PlayerPrefs.GetInt("BestScore_7_Icon"));
                PlayerPrefs.SetInt("BestScore_7_Icon", PlayerPrefs.GetInt("BestScore_6_Icon"));
                PlayerPrefs.SetInt("BestScore_6_Icon", PlayerPrefs.GetInt("BestScore_5_Icon"));
                PlayerPrefs.SetInt("BestScore_5_Icon", PlayerPrefs.GetInt("BestScore_4_Icon"));
                PlayerPrefs.SetInt("BestScore_4_Icon", PlayerPrefs.GetInt("BestScore_3_Icon"));
                PlayerPrefs.SetInt("BestScore_3_Icon", player.GetComponent<Player>().SkinIDSelected);

                PlayerPrefs.SetString("BestScore_10_Name", PlayerPrefs.GetString("BestScore_9_Name"));
                PlayerPrefs.SetString("BestScore_9_Name", PlayerPrefs.GetString("BestScore_8_Name"));
                PlayerPrefs.SetString("BestScore_8_Name", PlayerPrefs.GetString("BestScore_7_Name"));
                PlayerPrefs.SetString("BestScore_7_Name", PlayerPrefs.GetString("BestScore_6_Name"));
                PlayerPrefs.SetString("BestScore_6_Name", PlayerPrefs.GetString("BestScore_5_Name"));
                PlayerPrefs.SetString("BestScore_5_Name", PlayerPrefs.GetString("BestScore_4_Name"));
                PlayerPrefs.SetString("BestScore_4_Name", PlayerPrefs.GetString("BestScore_3_Name"));
                PlayerPrefs.SetString("BestScore_3_Name", SkinManager.Instance.Skins[player.GetComponent<Player>().SkinIDSelected].characterName);

                PlayerPrefs.SetInt("BestScore_10", PlayerPrefs.GetInt("BestScore_9"));                         //排名前十
                PlayerPrefs.SetInt("BestScore_9", PlayerPrefs.GetInt("BestScore_8"));
                PlayerPrefs.SetInt("BestScore_8", PlayerPrefs.GetInt("BestScore_7"));
                PlayerPrefs.SetInt("BestScore_7", PlayerPrefs.GetInt("BestScore_6"));
                PlayerPrefs.SetInt("BestScore_6", PlayerPrefs.GetInt("BestScore_5"));
                PlayerPrefs.SetInt("BestScore_5", PlayerPrefs.GetInt("BestScore_4"));
                PlayerPrefs.SetInt("BestScore_4", PlayerPrefs.GetInt("BestScore_3"));
                PlayerPrefs.SetInt("BestScore_3", score);
            }
            else if (score >= PlayerPrefs.GetInt("BestScore_4"))
            {
                PlayerPrefs.SetInt("BestScore_10_Icon", PlayerPrefs.GetInt("BestScore_9_Icon"));
                PlayerPrefs.SetInt("BestScore_9_Icon", PlayerPrefs.GetInt("BestScore_8_Icon"));
                PlayerPrefs.SetInt("BestScore_8_Icon", PlayerPrefs.GetInt("BestScore_7_Icon"));
                PlayerPrefs.SetInt("BestScore_7_Icon", PlayerPrefs.GetInt("BestScore_6_Icon"));
                PlayerPrefs.SetInt("BestScore_6_Icon", PlayerPrefs.GetInt("BestScore_5_Icon"));
                PlayerPrefs.SetInt("BestScore_5_Icon", PlayerPrefs.GetInt("BestScore_4_Icon"));
                PlayerPrefs.SetInt("BestScore_4_Icon", player.GetComponent<Player>().SkinIDSelected);

                PlayerPrefs.SetString("BestScore_10_Name", PlayerPrefs.GetString("BestScore_9_Name"));
                PlayerPrefs.SetString("BestScore_9_Name", PlayerPrefs.GetString("BestScore_8_Name"));
                PlayerPrefs.SetString("BestScore_8_Name", PlayerPrefs.GetString("BestScore_7_Name"));
                PlayerPrefs.SetString("BestScore_7_Name", PlayerPrefs.GetString("BestScore_6_Name"));
                PlayerPrefs.SetString("BestScore_6_Name", PlayerPrefs.GetString("BestScore_5_Name"));
                PlayerPrefs.SetString("BestScore_5_Name", PlayerPrefs.GetString("BestScore_4_Name"));
                PlayerPrefs.SetString("BestScore_4_Name", SkinManager.Instance.Skins[player.GetComponent<Player>().SkinIDSelected].characterName);

                PlayerPrefs.SetInt("BestScore_10", PlayerPrefs.GetInt("BestScore_9"));                         //排名前十
                PlayerPrefs.SetInt("BestScore_9", PlayerPrefs.GetInt("BestScore_8"));
                PlayerPrefs.SetInt("BestScore_8", PlayerPrefs.GetInt("BestScore_7"));
                PlayerPrefs.SetInt("BestScore_7", PlayerPrefs.GetInt("BestScore_6"));
                PlayerPrefs.SetInt("BestScore_6", PlayerPrefs.GetInt("BestScore_5"));
                PlayerPrefs.SetInt("BestScore_5", PlayerPrefs.GetInt("BestScore_4"));
                PlayerPrefs.SetInt("BestScore_4", score);
            }
            else if (score >= PlayerPrefs.GetInt("BestScore_5"))
            {
                PlayerPrefs.SetInt("BestScore_10_Icon", PlayerPrefs.GetInt("BestScore_9_Icon"));
                PlayerPrefs.SetInt("BestScore_9_Icon", PlayerPrefs.GetInt("BestScore_8_Icon"));
                PlayerPrefs.SetInt("BestScore_8_Icon", PlayerPrefs.GetInt("BestScore_7_Icon"));
                PlayerPrefs.SetInt("BestScore_7_Icon", PlayerPrefs.GetInt("BestScore_6_Icon"));
                PlayerPrefs.SetInt("BestScore_6_Icon", PlayerPrefs.GetInt("BestScore_5_Icon"));
                PlayerPrefs.SetInt("BestScore_5_Icon", player.GetComponent<Player>().SkinIDSelected);

                PlayerPrefs.SetString("BestScore_10_Name", PlayerPrefs.GetString("BestScore_9_Name"));
                PlayerPrefs.SetString("BestScore_9_Name", PlayerPrefs.GetString("BestScore_8_Name"));
                PlayerPrefs.SetString("BestScore_8_Name", PlayerPrefs.GetString("BestScore_7_Name"));
                PlayerPrefs.SetString("BestScore_7_Name", PlayerPrefs.GetString("BestScore_6_Name"));
                PlayerPrefs.SetString("BestScore_6_Name", PlayerPrefs.GetString("BestScore_5_Name"));
                PlayerPrefs.SetString("BestScore_5_Name", SkinManager.Instance.Skins[player.GetComponent<Player>().SkinIDSelected].characterName);

                PlayerPrefs.SetInt("BestScore_10", PlayerPrefs.GetInt("BestScore_9"));                         //排名前十
                PlayerPrefs.SetInt("BestScore_9", PlayerPrefs.GetInt("BestScore_8"));
                PlayerPrefs.SetInt("BestScore_8", PlayerPrefs.GetInt("BestScore_7"));
                PlayerPrefs.SetInt("BestScore_7", PlayerPrefs.GetInt("BestScore_6"));
                PlayerPrefs.SetInt("BestScore_6", PlayerPrefs.GetInt("BestScore_5"));
                PlayerPrefs.SetInt("BestScore_5", score);
            }
            else if (score >= PlayerPrefs.GetInt("BestScore_6"))
            {
                PlayerPrefs.SetInt("BestScore_10_Icon", PlayerPrefs.GetInt("BestScore_9_Icon"));
                PlayerPrefs.SetInt("BestScore_9_Icon", PlayerPrefs.GetInt("BestScore_8_Icon"));
                PlayerPrefs.SetInt("BestScore_8_Icon", PlayerPrefs.GetInt("BestScore_7_Icon"));
                PlayerPrefs.SetInt("BestScore_7_Icon", PlayerPrefs.GetInt("BestScore_6_Icon"));
                PlayerPrefs.SetInt("BestScore_6_Icon", player.GetComponent<Player>().SkinIDSelected);

                PlayerPrefs.SetString("BestScore_10_Name", PlayerPrefs.GetString("BestScore_9_Name"));
                PlayerPrefs.SetString("BestScore_9_Name", PlayerPrefs.GetString("BestScore_8_Name"));
                PlayerPrefs.SetString("BestScore_8_Name", PlayerPrefs.GetString("BestScore_7_Name"));
                PlayerPrefs.SetString("BestScore_7_Name", PlayerPrefs.GetString("BestScore_6_Name"));
                PlayerPrefs.SetString("BestScore_6_Name", SkinManager.Instance.Skins[player.GetComponent<Player>().SkinIDSelected].characterName);

                PlayerPrefs.SetInt("BestScore_10", PlayerPrefs.GetInt("BestScore_9"));                         //排名前十
                PlayerPrefs.SetInt("BestScore_9", PlayerPrefs.GetInt("BestScore_8"));
                PlayerPrefs.SetInt("BestScore_8", PlayerPrefs.GetInt("BestScore_7"));
                PlayerPrefs.SetInt("BestScore_7", PlayerPrefs.GetInt("BestScore_6"));
                PlayerPrefs.SetInt("BestScore_6", score);
            }
            else if (score >= PlayerPrefs.GetInt("BestScore_7"))
            {
                PlayerPrefs.SetInt("BestScore_10_Icon", PlayerPrefs.GetInt("BestScore_9_Icon"));
                PlayerPrefs.SetInt("BestScore_9_Icon", PlayerPrefs.GetInt("BestScore_8_Icon"));
                PlayerPrefs.SetInt("BestScore_8_Icon", PlayerPrefs.GetInt("BestScore_7_Icon"));
                PlayerPrefs.SetInt("BestScore_7_Icon", player.GetComponent<Player>().SkinIDSelected);

                PlayerPrefs.SetString("BestScore_10_Name", PlayerPrefs.GetString("BestScore_9_Name"));
                PlayerPrefs.SetString("BestScore_9_Name", PlayerPrefs.GetString("BestScore_8_Name"));
                PlayerPrefs.SetString("BestScore_8_Name", PlayerPrefs.GetString("BestScore_7_Name"));
                PlayerPrefs.SetString("BestScore_7_Name", SkinManager.Instance.Skins[player.GetComponent<Player>().SkinIDSelected].characterName);

                PlayerPrefs.SetInt("BestScore_10", PlayerPrefs.GetInt("BestScore_9"));                         //排名前十
                PlayerPrefs.SetInt("BestScore_9", PlayerPrefs.GetInt("BestScore_8"));
                PlayerPrefs.SetInt("BestScore_8", PlayerPrefs.GetInt("BestScore_7"));
                PlayerPrefs.SetInt("BestScore_7", score);
            }
            else if (score >= PlayerPrefs.GetInt("BestScore_8"))
            {
                PlayerPrefs.SetInt("BestScore_10_Icon", PlayerPrefs.GetInt("BestScore_9_Icon"));
                PlayerPrefs.SetInt("BestScore_9_Icon", PlayerPrefs.GetInt("BestScore_8_Icon"));
                PlayerPrefs.SetInt("BestScore_8_Icon", player.GetComponent<Player>().SkinIDSelected);

                PlayerPrefs.SetString("BestScore_10_Name", PlayerPrefs.GetString("BestScore_9_Name"));
                PlayerPrefs.SetString("BestScore_9_Name", PlayerPrefs.GetString("BestScore_8_Name"));
                PlayerPrefs.SetString("BestScore_8_Name", SkinManager.Instance.Skins[player.GetComponent<Player>().SkinIDSelected].characterName);

                PlayerPrefs.SetInt("BestScore_10", PlayerPrefs.GetInt("BestScore_9"));                         //排名前十
                PlayerPrefs.SetInt("BestScore_9", PlayerPrefs.GetInt("BestScore_8"));
                PlayerPrefs.SetInt("BestScore_8", score);
            }
            else if (score >= PlayerPrefs.GetInt("BestScore_9"))
            {
                PlayerPrefs.SetInt("BestScore_10_Icon", PlayerPrefs.GetInt("BestScore_9_Icon"));
                PlayerPrefs.SetInt("BestScore_9_Icon", player.GetComponent<Player>().SkinIDSelected);

                PlayerPrefs.SetString("BestScore_10_Name", PlayerPrefs.GetString("BestScore_9_Name"));
                PlayerPrefs.SetString("BestScore_9_Name", SkinManager.Instance.Skins[player.GetComponent<Player>().SkinIDSelected].characterName);

                PlayerPrefs.SetInt("BestScore_10", PlayerPrefs.GetInt("BestScore_9"));                         //排名前十
                PlayerPrefs.SetInt("BestScore_9", score);
            }
            else if (score >= PlayerPrefs.GetInt("BestScore_10"))
            {
                // At the last rank nothing shifts and the old tenth entry is overwritten. A score
                // below all ten entries writes nothing.
                PlayerPrefs.SetInt("BestScore_10_Icon", player.GetComponent<Player>().SkinIDSelected);
                PlayerPrefs.SetString("BestScore_10_Name", SkinManager.Instance.Skins[player.GetComponent<Player>().SkinIDSelected].characterName);
                PlayerPrefs.SetInt("BestScore_10", score);
            }

            // Called after all writes, so the scores panel shows the new table.
            ui_Scores.UpdateUIScores();
            // This run's coins are added to the saved total, which starts at 0 when the key is
            // missing.
            PlayerPrefs.SetInt("Coin", coin + PlayerPrefs.GetInt("Coin", 0));                       //存储人物金币量
            // The game-over panel opens 0.7 s later, after the shake and flash have had time to
            // play.
            StartCoroutine(OpenGameOver());                                                         //延时开启游戏结束界面
            AudioManager.Instance.isGameOver = true;
        }
    }
    IEnumerator OpenGameOver()
    {
        yield return new WaitForSeconds(0.7f);
        UIManager.Instance.OpenPanel(3, true);
    }
    /// <summary>
    /// 选择皮肤
    /// </summary>
    public void SelectSkin()
    {
        // The selected skin index comes from PlayerPrefs, with 0 when it is missing, and sets both
        // the idle sprite and the ID that EndGame saves with the score.
        player.GetComponent<SpriteRenderer>().sprite = SkinManager.Instance.Skins[PlayerPrefs.GetInt("selectSkin", 0)].characterIdle0;
        player.GetComponent<Player>().SkinIDSelected = PlayerPrefs.GetInt("selectSkin", 0);
        // Two character names map to skill types 0 and 1; any other name leaves SkillType at its
        // current value, which starts at 0.
        switch (SkinManager.Instance.Skins[player.GetComponent<Player>().SkinIDSelected].characterName)
        {
            case "Luke":
                SkillType = 0;
                break;
            case "Percy":
                SkillType = 1;
                break;
            default:
                break;
        }
    }
}

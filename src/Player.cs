/*
 * Runs a press, drag and release jump for a 2D character that hops between tiles, and keeps the
 * tile, life and revive state it shares with the GameManager singleton. Input is read only while
 * the game is RUNNING, the player is on a tile and GameManager.IsNjumping is false. A press
 * records a world start point, dragging sets an upward unit direction from the horizontal offset,
 * and release (or the pointer reaching the screen edge) passes the held time, capped at 1.5 s, to
 * Jump. Jump scales its impulse by the surface factor that OnTileSettings sets on each landing.
 * The collision callbacks keep IsOnTile and IsJumping, limit sliding on snow and ice, recycle the
 * previous tile, request the next one and parent the player to the tile it stands on. Crossing a
 * border or touching Floor, Enemy or Platform costs one Hp and moves the player to revivePos,
 * while Lava ends the game at once.
 */
using UnityEngine;

public class Player : MonoBehaviour
{
    #region private Valuables

    private SpriteRenderer sp;
    public Sprite normal;
    /// <summary>
    /// Effect object shown from the frame a press starts until the press is released.
    /// </summary>
    public GameObject particle;
    /// <summary>
    /// Arrow object that is shown and rotated to the aim while pressing; its SpriteRenderer alpha
    /// pulses.
    /// </summary>
    public GameObject jumpDir;
    private Rigidbody2D rb;

    /// <summary>
    /// Set by Tile-tagged enter and stay contacts and cleared on exit; Update reads input only
    /// while it is true.
    /// </summary>
    private bool isOnTile;

    /// <summary>
    /// Stays true until the first Jump call. While it is true, a landing only records the tile and
    /// does not recycle the previous tile or create a new one.
    /// </summary>
    private bool isFirstTile = true;

    private bool isJumping;

    private bool isDead;

    /// <summary>
    /// Unit aim vector rebuilt every frame of a drag; Jump multiplies it, so before the first drag
    /// it is zero and the impulse is zero.
    /// </summary>
    private Vector2 jumpingDirection;
    /// <summary>
    /// Base impulse scale. A full 1.5 s press on grass gives an impulse of length 1 * 1.5 * 15 * 1
    /// = 22.5, on sand 11.25 and on rock 33.75.
    /// </summary>
    private float factor1 = 15f;
    /// <summary>
    /// Scales the horizontal drag before it is normalized against the fixed Y of 1.5. A drag of 5
    /// world units right gives (0.5, 1.5), which normalizes to about (0.316, 0.949), roughly 72
    /// degrees up.
    /// </summary>
    private float factor2 = 0.1f;
    /// <summary>
    /// Surface multiplier used by Jump. OnTileSettings sets it on landing, and it keeps its last
    /// value when the tile name has no case.
    /// </summary>
    private float factor3 = 1f;

    /// <summary>
    /// Per-surface multipliers copied into factor3. Snow equals grass, and ice equals rock.
    /// </summary>
    private float factor3_Grass = 1f;
    private float factor3_Sand = 0.5f;
    private float factor3_Rock = 1.5f;
    private float factor3_Snow = 1f;
    private float factor3_Ice = 1.5f;

    /// <summary>
    /// Multipliers applied to the horizontal landing speed on snow (types 30 to 32) and ice (types
    /// 33 to 35) before clamping.
    /// </summary>
    private float factor4_Snow = 2f;
    private float factor4_Ice = 3f;

    /// <summary>
    /// Snow slide speeds are kept within 1.5 to 5 in magnitude. An exact zero is left at rest.
    /// </summary>
    private float maxSnowVelocityX = 5f;
    private float minSnowVelocityX = 1.5f;

    /// <summary>
    /// Ice slide speeds are kept within 2.5 to 7 in magnitude.
    /// </summary>
    private float maxIceVelocityX = 7f;
    private float minIceVelocityX = 2.5f;


    /// <summary>
    /// 跳跃的方向
    /// </summary>
    private float jumpingDirectionY = 1.5f;

    /// <summary>
    /// 跳跃方向指示图标颜色
    /// </summary>
    private Color jumpDirHintColor = Color.white;

    /// <summary>
    /// 计时器
    /// </summary>
    private float stateTime;

    /// <summary>
    /// 按压时间
    /// </summary>
    private float pressingTime;

    /// <summary>
    /// 技能时间
    /// </summary>
    private float skillingTime;

    /// <summary>
    /// Cap in seconds for the held time, used both for the jump impulse and for the spring bar
    /// ratio.
    /// </summary>
    private float maxPressingTime = 1.5f;

    /// <summary>
    /// The skill bar fills by one per second of pressing, so it fills after 20 s of pressing in
    /// total.
    /// </summary>
    private float maxSkillingTime = 20f;

    /// <summary>
    /// 是否在按压
    /// </summary>
    private bool isPressing;

    /// <summary>
    /// 开始按压的时候的位置
    /// </summary>
    private Vector2 startPressingPos;

    /// <summary>
    /// 便压的时候所处的位置
    /// </summary>
    private Vector2 pressingPos;

    /// <summary>
    /// 判断是否在没有按开始按压的时候，直接按到外面，造成一种另外意义的“按压”
    /// </summary>
    private bool isPressingOutofScreen;

    /// <summary>
    /// 复活点的位置
    /// </summary>
    private Vector2 revivePos;

    /// <summary>
    /// 记录当前玩家通行提示的颜色
    /// </summary>
    private Color hintColor = Color.white;

    #endregion

    #region public Valuables

    /// <summary>
    /// 角色皮肤
    /// </summary>
    private int skinIDSelected;

    #endregion

    #region public property

    public bool IsOnTile { get => isOnTile; set => isOnTile = value; }
    public bool IsJumping { get => isJumping; set => isJumping = value; }
    public bool IsDead { get => isDead; set => isDead = value; }
    public int SkinIDSelected { get => skinIDSelected; set => skinIDSelected = value; }
    public SpriteRenderer Sp { get => sp; set => sp = value; }

    /// <summary>
    /// Grows only while a press is in progress. At the cap it also shows the skill button.
    /// </summary>
    public float SkillingTime { get => skillingTime; set => skillingTime = value; }
    public float MaxSkillingTime { get => maxSkillingTime; set => maxSkillingTime = value; }
    #endregion

    private void Start()
    {
        Sp = GetComponent<SpriteRenderer>();
        rb = GetComponent<Rigidbody2D>();
        // Puts the body's center of mass at its local origin rather than the one computed from its
        // colliders.
        rb.centerOfMass = Vector2.zero;
    }

    /// <summary>
    /// Does nothing unless the state is RUNNING. Each frame it runs, in order: input, the one-time
    /// facing lock, the border check, revivePos, the revive blink and the animation frames. The
    /// border check therefore uses the revivePos set on the previous frame.
    /// </summary>
    private void Update()
    {
        #region gameState == GameState.RUNNING

        //只有当处于运行状态时才能有操作
        if (GameManager.Instance.gameState == GameState.RUNNING)
        {
            //思路：只有玩家操作时才会触发玩家跳跃，当触发到特殊瓦片时再进行移动
            if (IsOnTile && !GameManager.Instance.IsNjumping)
            {
                //开始按压

                #region 记录跳跃方向与力度相关

                if (Input.GetMouseButtonDown(0) && !IsPointerOverGameObject())
                {
                    // Press start time. Both the live spring bar and the released jump measure
                    // held time from it.
                    stateTime = Time.time;

                    #region 开始操作的动画效果
                    // Presses that start over UI are ignored because of the
                    // IsPointerOverGameObject check above.
                    particle.SetActive(true);
                    #endregion

                    // The drag and release branches require this flag, so a release whose press
                    // began over UI, or whose press was cancelled, does nothing.
                    isPressing = true;

                    #region 记录按压开始时候的位置
                    // Only x and y of the converted point are kept, so its world z does not
                    // matter.
                    startPressingPos = new Vector2(Camera.main.ScreenToWorldPoint(new Vector2(Input.mousePosition.x, Input.mousePosition.y)).x, Camera.main.ScreenToWorldPoint(new Vector2(Input.mousePosition.x, Input.mousePosition.y)).y);
                    #endregion
                }

                //长按鼠标
                if (Input.GetMouseButton(0) && !IsPointerOverGameObject() && isPressing == true)
                {
                    //记录当前按压位置
                    pressingPos = new Vector2(Camera.main.ScreenToWorldPoint(new Vector2(Input.mousePosition.x, Input.mousePosition.y)).x, Camera.main.ScreenToWorldPoint(new Vector2(Input.mousePosition.x, Input.mousePosition.y)).y);

                    //检查移动是否超出边界，如果超出边界则该次操作判定为无效操作
                    if (Input.mousePosition.x < Screen.width && Input.mousePosition.x > 0 && Input.mousePosition.y < Screen.height && Input.mousePosition.y > 0)
                    {
                        // The bounds are strict, so a pointer exactly on the screen edge also
                        // counts as outside.
                        isPressingOutofScreen = false;
                    }
                    else
                    {
                        // Being outside fires the release branch below in this same frame, as if
                        // the button had been let go.
                        isPressingOutofScreen = true;
                    }

                    #region 判定跳跃方向
                    // Y is fixed at 1.5, so the aim always points upward; dragging left gives a
                    // negative X. No drag gives (0, 1), straight up.
                    jumpingDirection = new Vector2((pressingPos.x - startPressingPos.x) * factor2, jumpingDirectionY).normalized;
                    #endregion
                }

                //如果抬起鼠标
                if ((Input.GetMouseButtonUp(0) && isPressing == true) || isPressingOutofScreen && isPressing)
                {
                    #region 控制弹跳的动作

                    // Because && binds tighter than ||, the branch runs on a release or on
                    // (outside and pressing). A press held 0.6 s calls Jump(0.6), and one held 2 s
                    // calls Jump(1.5).
                    float tempPressingTime = Time.time - stateTime;

                    if (tempPressingTime > maxPressingTime)
                    {
                        tempPressingTime = maxPressingTime;
                    }

                    Jump(tempPressingTime);
                    #endregion

                    #region 停止动画特效
                    particle.SetActive(false);
                    #endregion

                    // Both flags are cleared so the next press starts from a clean state.
                    isPressing = false;//停止按压
                    isPressingOutofScreen = false;
                }

                if (isPressing == true)
                {
                    #region 角色转向判定
                    //角色转向
                    if ((pressingPos.x - startPressingPos.x) > 0)
                    {
                        // Facing follows the sign of the drag offset; an offset of exactly zero
                        // keeps the current facing.
                        transform.localScale = new Vector2(1f, 1f);
                    }
                    else if ((pressingPos.x - startPressingPos.x) < 0)
                    {
                        transform.localScale = new Vector2(-1f, 1f);
                    }
                    #endregion

                    #region 显示弹射方向与效果
                    //显示跳跃方向动态
                    jumpDir.SetActive(true);

                    //jumpdir旋转角度
                    //calculate the angles
                    if (jumpingDirection.x != 0)
                    {
                        // The arrow is a child of the player, so it is drawn in the player's
                        // mirrored frame: the angle is taken from the X seen in that frame, which
                        // keeps it in 0 to 90 degrees and the arrow pointing up for either facing.
                        jumpDir.transform.rotation = Quaternion.Euler(0f, 0f, Mathf.Atan(jumpingDirection.y / (jumpingDirection.x * transform.localScale.x)) * Mathf.Rad2Deg);
                    }
                    else
                    {
                        // A zero X component would divide by zero in Atan, so the arrow is set
                        // straight up, which the horizontal mirror of either facing leaves up.
                        jumpDir.transform.rotation = Quaternion.Euler(0f, 0f, 90);
                    }

                    //theh hint color of the jumping direction
                    if (jumpDir.activeSelf)
                    {
                        // PingPong on 5 * time swings the alpha 0 to 1 to 0 every 0.4 s.
                        jumpDirHintColor.a = Mathf.PingPong(5f * Time.time, 1f);
                        jumpDir.GetComponent<SpriteRenderer>().color = jumpDirHintColor;
                    }

                    // Same cap as on release, so the bar matches the jump. Holding 0.75 s sets
                    // Spring to 0.5, and anything from 1.5 s on sets it to 1.
                    pressingTime = Time.time - stateTime;
                    if (pressingTime >= maxPressingTime)
                    {
                        pressingTime = maxPressingTime;
                    }

                    #region logic for the spring bar
                    GameManager.Instance.Spring = pressingTime / maxPressingTime;
                    #endregion
                    #endregion

                    #region logic for the skill bar

                    // Uses deltaTime, so the bar counts only frames spent pressing. Ten seconds of
                    // pressing in total gives Skill = 0.5.
                    if (SkillingTime < MaxSkillingTime)
                        SkillingTime += Time.deltaTime;
                    else if (SkillingTime >= MaxSkillingTime)
                    {
                        SkillingTime = MaxSkillingTime;
                        GameManager.Instance.ui_InGame.skillBtn.SetActive(true);
                    }
                    GameManager.Instance.Skill = SkillingTime / MaxSkillingTime;
                    #endregion
                }
                else
                {
                    // Hidden whenever no press is active, including right after a release.
                    jumpDir.SetActive(false);
                }

                #endregion
            }

            //判定在不久的生命周期里的移动方向（出第一块瓦片的时候）
            //其实只将瓦片的方向判定一次
            if (!GameManager.Instance.DirLock)
            {
                //角色转向
                if (GameManager.Instance.TileGenerateDir.x > 0)
                {
                    // Until DirLock is set, facing follows the sign of TileGenerateDir.x; zero or
                    // negative faces left.
                    transform.localScale = new Vector2(1f, 1f);
                }
                else
                {
                    transform.localScale = new Vector2(-1f, 1f);
                }

                // After this the block is skipped until GameManager clears DirLock again.
                GameManager.Instance.DirLock = true;//锁定

            }


            #region logic for hp
            /***
             * 1.角色运动的边界设定
             * 2.角色生命值逻辑
             */
            if (transform.position.x > GameManager.Instance.RightBorder || transform.position.x < GameManager.Instance.LeftBorder)
            {
                // With Hp above 1 the player loses one and is moved back. With Hp at 1 it drops to
                // 0, the player is marked dead and the game ends. So Hp 2 becomes 1 with a revive,
                // and Hp 1 becomes 0 with game over.
                if (GameManager.Instance.Hp > 1)
                {
                    GameManager.Instance.Hp -= 1;
                    AudioManager.Instance.PlayUIAudio("Retro_Game_Small_Hit");

                    //复活处理
                    GameManager.Instance.floor.SetActive(false);
                    // Velocity is zeroed so no motion is carried to the revive point.
                    rb.velocity = new Vector2(0, 0);
                    transform.position = revivePos;
                }
                else
                {
                    //死亡处理
                    GameManager.Instance.Hp -= 1;
                    rb.velocity = new Vector2(0f, 0f);
                    IsDead = true;
                    AudioManager.Instance.PlayUIAudio("Retro_Game_Small_Damage");
                    GameManager.Instance.EndGame();
                }
            }
            #endregion

            #region logic for the tips for the reviving

            //敌人出现在设定好的瓦片的时候不允许复活到“敌人所在的瓦片”上
            if (GameManager.Instance.CurrentTile.GetComponent<Tile>().tileType >= 27 && GameManager.Instance.CurrentTile.GetComponent<Tile>().tileType <= 29)
                revivePos = GameManager.Instance.NextTile.transform.position + new Vector3(0, 1f, 0);
            else
                revivePos = GameManager.Instance.CurrentTile.transform.position + new Vector3(0, 1f, 0);

            // reviveCounter is a time in seconds, counted down by deltaTime. While it is positive
            // the sprite blinks with a 0.2 s alpha cycle, and afterwards it returns to opaque
            // white.
            if (GameManager.Instance.reviveCounter > 0)
            {
                hintColor.a = Mathf.PingPong(10f * Time.time, 1f);
                GetComponent<SpriteRenderer>().color = hintColor;
                GameManager.Instance.reviveCounter -= Time.deltaTime;
            }
            else
                GetComponent<SpriteRenderer>().color = Color.white;

            #endregion

            #region Change the state of the player action

            // Chooses animation frames from the selected skin, so SkinIDSelected must index a
            // valid entry in Skins. Combinations no branch matches, such as on a tile and jumping
            // while alive, leave the frames as they were.
            if (IsOnTile && !IsJumping && !IsDead)
            {
                for (int id = 0; id < 2; id++)
                {
                    GetComponent<FrameAnimator>().Frames = new Sprite[2];
                    GetComponent<FrameAnimator>().Frames[0] =
                        MonoSingleton<SkinManager>.Instance.Skins[SkinIDSelected].characterIdle0;
                    GetComponent<FrameAnimator>().Frames[1] =
                        MonoSingleton<SkinManager>.Instance.Skins[SkinIDSelected].characterIdle1;
                }
            }
            else if (!IsOnTile && IsJumping && !IsDead)
            {
                // A single jump frame while airborne.
                GetComponent<FrameAnimator>().Frames = new Sprite[1];
                GetComponent<FrameAnimator>().Frames[0] =
                    MonoSingleton<SkinManager>.Instance.Skins[SkinIDSelected].characterJump;
            }
            else if (IsDead)
            {
                // Dead takes priority over the tile and jump flags once IsDead is set.
                GetComponent<FrameAnimator>().Frames = new Sprite[1];
                GetComponent<FrameAnimator>().Frames[0] =
                    MonoSingleton<SkinManager>.Instance.Skins[SkinIDSelected].characterDead;
            }

            #endregion
        }
        
        #endregion
    }

    /// <summary>
    /// 检测当前是否触发了UI事件
    /// </summary>
    /// <returns></returns>
    public static bool IsPointerOverGameObject()
    {
        // 创建一个点击事件
        UnityEngine.EventSystems.PointerEventData eventData = new UnityEngine.EventSystems.PointerEventData(UnityEngine.EventSystems.EventSystem.current);
        // Raycasts all UI raycasters at the current pointer position. Any hit at all counts as
        // being over UI, and Update then ignores the press.
        eventData.pressPosition = Input.mousePosition;
        eventData.position = Input.mousePosition;
        // 向点击位置发射一条射线，检测是否点击到UI  
        System.Collections.Generic.List<UnityEngine.EventSystems.RaycastResult> list = new System.Collections.Generic.List<UnityEngine.EventSystems.RaycastResult>();
        UnityEngine.EventSystems.EventSystem.current.RaycastAll(eventData, list);
        return list.Count > 0;
    }


    /// <summary>
    /// Floor and Enemy triggers cost a life the same way as crossing a border, but not while
    /// GameManager.IsNjumping is set. Lava ignores both Hp and that flag.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D collision)
    {
        //如果与地板碰撞
        if (collision.tag == "Floor" || collision.tag == "Enemy")
        {
            if (!GameManager.Instance.IsNjumping)
            {
                if (GameManager.Instance.Hp > 1)
                {
                    GameManager.Instance.Hp -= 1;
                    AudioManager.Instance.PlayUIAudio("Retro_Game_Small_Hit");

                    //复活处理
                    GameManager.Instance.floor.SetActive(false);
                    // Revives to the revivePos computed in the most recent Update.
                    rb.velocity = new Vector2(0, 0);
                    transform.position = revivePos;
                }
                else
                {
                    //死亡处理
                    GameManager.Instance.Hp -= 1;
                    rb.velocity = new Vector2(0f, 0f);
                    IsDead = true;
                    AudioManager.Instance.PlayUIAudio("Retro_Game_Small_Damage");
                    GameManager.Instance.EndGame();
                }
            }
        }

        //如果与岩浆碰撞
        if (collision.tag == "Lava")
        {
            // Hp is set straight to 0 whatever lives remain.
            GameManager.Instance.Hp = 0;
            rb.velocity = new Vector2(0f, 0f);
            IsDead = true;
            AudioManager.Instance.PlayUIAudio("Retro_Game_Small_Damage");
            GameManager.Instance.EndGame();
        }
    }

    /// <summary>
    /// Handles landings. It sets the grounded flags, adjusts the slide speed for the surface and
    /// updates the tile chain when the collider differs from the last one. It then parents the
    /// player to CurrentTile so the player moves with it. Platform contacts cost a life.
    /// </summary>
    private void OnCollisionEnter2D(Collision2D collision)
    {

        //如果跳跃到瓦片
        if (collision.transform.tag == "Tile")
        {
            IsOnTile = true;
            IsJumping = false;

            #region 在雪地和冰地速度处理 控制跳跃速度在雪地和冰地中约为 Min 1.5f && Max 5
            // Snow: the horizontal speed is doubled and vertical speed is dropped, then the result
            // is clamped. vx 1 becomes 2 and is kept. vx 3 becomes 6, over 5, so it is set to
            // normalized.x * 5, which is below 5 when a vertical part remains: velocity (3, -4)
            // gives 0.6 * 5 = 3.
            if (collision.collider.GetComponent<Tile>().tileType >= 30 && collision.collider.GetComponent<Tile>().tileType <= 32)
            {
                if (Mathf.Abs(factor4_Snow * rb.velocity.x) > maxSnowVelocityX)
                {
                    rb.velocity = new Vector2(rb.velocity.normalized.x * maxSnowVelocityX, 0);
                }
                else if (Mathf.Abs(factor4_Snow * rb.velocity.x) < minSnowVelocityX)
                {
                    // For a nonzero speed below the minimum, vx 0.5 doubles to 1, under 1.5, so it
                    // is set to normalized.x * 1.5.
                    if (Mathf.Abs(factor4_Snow * rb.velocity.x) != 0)
                    {
                        rb.velocity = new Vector2(rb.velocity.normalized.x * minSnowVelocityX, 0);
                    }
                    else if (Mathf.Abs(factor4_Snow * rb.velocity.x) == 0)
                    {
                        // An exact zero has no direction to scale, so the player is simply
                        // stopped.
                        rb.velocity = new Vector2(0f, 0f);
                    }
                }
                else
                {
                    rb.velocity = new Vector2(factor4_Snow * rb.velocity.x, 0);
                }
                Debug.Log(rb.velocity.x);
            }
            else if (collision.collider.GetComponent<Tile>().tileType >= 33 && collision.collider.GetComponent<Tile>().tileType <= 35)
            {
                // Ice uses the same steps with a factor of 3 and limits of 2.5 to 7. vx 1 becomes
                // 3 and is kept, and vx 3 becomes 9, which is capped.
                if (Mathf.Abs(factor4_Ice * rb.velocity.x) > maxIceVelocityX)
                {
                    rb.velocity = new Vector2(rb.velocity.normalized.x * maxIceVelocityX, 0);
                }
                else if (Mathf.Abs(factor4_Ice * rb.velocity.x) < minIceVelocityX)
                {
                    //万一出现速度为0的情况，需要额外处理下
                    if (Mathf.Abs(factor4_Ice * rb.velocity.x) != 0)
                    {
                        rb.velocity = new Vector2(rb.velocity.normalized.x * minIceVelocityX, 0);
                    }
                    else if (Mathf.Abs(factor4_Ice * rb.velocity.x) == 0)
                    {
                        rb.velocity = new Vector2(0f, 0f);
                    }
                }
                else
                {
                    rb.velocity = new Vector2(factor4_Ice * rb.velocity.x, 0);
                }
                Debug.Log(rb.velocity.x);
            }
            else
            {
                // Every other surface stops the player dead on landing.
                rb.velocity = new Vector2(0f, 0f);
            }
            #endregion

            #region GenerateTile & RecycleTile

            //如果是第一块碰触则不会产生回收的代码执行
            //runtime情况下会创建瓦片
            //在对象池中进行回收（因为当前玩家和记录的上一个玩家所碰触的瓦片没有改变的时候不会生成）
            if (collision.collider != GameManager.Instance.LastCollisionCollider)
            {

                // After the first jump, the tile being left is recycled before
                // LastCollisionCollider is overwritten, and quicksand is excepted because exit
                // recycles it. LastTileType still holds the type recorded when that tile was left.
                // Then CurrentTile is set, the next tile is requested and the surface factor is
                // applied. Before the first jump, landing only records the collider, its type and
                // CurrentTile. It also applies the surface, shows the level text, starts the
                // FrameAnimator and stores the starting height.
                if (!isFirstTile)
                {
                    {
                        //当前一个瓦片是流沙的时候回收流沙（具体实现逻辑放在了流沙的瓦片上）
                        if (GameManager.Instance.LastTileType >= 27 && GameManager.Instance.LastTileType <= 29)
                        { }
                        else
                            GameManager.Instance.LastCollisionCollider.GetComponent<Tile>().RecycleTile();
                    }
                    //记录玩家碰触的上一次瓦片
                    GameManager.Instance.LastCollisionCollider = collision.collider;

                    //记录当前玩家跳跃落下的瓦片
                    GameManager.Instance.CurrentTile = collision.gameObject;

                    //当确定玩家碰触了下一个瓦片的时候产生下一个瓦片
                    GameManager.Instance.CreateTile();

                    //当前跳跃到的瓦片Collider会赋值给记录玩家碰触的上一次瓦片Collider
                    //所以第一块瓦片是那个特殊的板子瓦片时增加一次角色判定
                    //"板子"瓦片触发后会变为第一次跳跃到的瓦片
                    OnTileSettings(collision);
                    #region try to settle the quicksand
                    {
                        //如果这次跳跃到的瓦片是流沙
                        if (collision.collider.GetComponent<Tile>().tileType >= 27
                        && collision.collider.GetComponent<Tile>().tileType <= 29)
                        {
                            // Landing on types 27 to 29 starts the quicksand behaviour on that
                            // tile, and leaving it recycles the tile.
                            collision.collider.GetComponent<Tile>().StepOnQuicksandTile();
                        }
                    }
                    #endregion
                }
                else
                {
                    //记录玩家碰触的上一次瓦片
                    GameManager.Instance.LastCollisionCollider = collision.collider;

                    //记录玩家碰触的上一次瓦片类型
                    GameManager.Instance.LastTileType = collision.collider.GetComponent<Tile>().tileType;

                    //记录第一次跳跃到的瓦片
                    GameManager.Instance.CurrentTile = collision.gameObject;
                    //跳到第一块瓦片的时候，更改角色速度和相关状态参数
                    OnTileSettings(collision);

                    //level字符赋值
                    GameManager.Instance.ui_Tips.SetLevelText("Level " + GameManager.Instance.Level.ToString());

                    //当在上方有文字的时候开启角色动画
                    GetComponent<FrameAnimator>().enabled = true;

                    //记录玩家初始的高度
                    GameManager.Instance.PlayerInitHeight = transform.position.y;
                }
            }
            #endregion

            //让玩家作为当前瓦片的子物体
            transform.parent = GameManager.Instance.CurrentTile.transform;
        }

        //如果跳跃到板子,特殊的起始平台瓦片
        if (collision.transform.tag == "Platform")
        {
            // A Platform contact costs a life the same way as a Floor trigger, but without the
            // IsNjumping exception.
            if (GameManager.Instance.Hp > 1)
            {
                GameManager.Instance.Hp -= 1;
                AudioManager.Instance.PlayUIAudio("Retro_Game_Small_Hit");

                //复活处理
                GameManager.Instance.floor.SetActive(false);
                rb.velocity = new Vector2(0, 0);
                transform.position = revivePos;
            }
            else
            {
                //死亡处理
                GameManager.Instance.Hp -= 1;
                rb.velocity = new Vector2(0f, 0f);
                IsDead = true;
                AudioManager.Instance.PlayUIAudio("Retro_Game_Small_Damage");
                GameManager.Instance.EndGame();
            }
        }
    }

    /// <summary>
    /// Reasserts the grounded flags every physics step while touching a tile. If leaving one tile
    /// cleared them while another is still touched, they come back on the next step.
    /// </summary>
    private void OnCollisionStay2D(Collision2D collision)
    {
        if (collision.transform.tag == "Tile")
        {
            IsOnTile = true;
            IsJumping = false;
        }
    }

    private void OnCollisionExit2D(Collision2D collision)
    {
        if (collision.transform.tag == "Tile")
        {
            // Leaving any tile counts as airborne, even when another tile is still touched, until
            // a stay or enter sets the flags again.
            IsOnTile = false;
            IsJumping = true;
            // Unparented so the player stops moving with the tile it left.
            transform.parent = null;

            // The next landing reads this to decide whether the tile just left may be recycled.
            GameManager.Instance.LastTileType = collision.collider.GetComponent<Tile>().tileType;
            //流沙只消失一次
            if (collision.collider.GetComponent<Tile>().tileType >= 27
            && collision.collider.GetComponent<Tile>().tileType <= 29)
            {
                Debug.Log("流沙消失");
                // Quicksand is recycled as soon as the player leaves it, so it can be stood on
                // only once.
                collision.collider.GetComponent<Tile>().RecycleQuicksandTile();
            }


            //防止在弹跳过程中触屏操作发起另一次弹跳的情况
            if (isPressing)
            {
                // Input is read only on a tile. Without this, a press still held when leaving
                // would stay live and fire Jump on release after the next landing. It would
                // measure from the old stateTime and so reach the 1.5 s cap.
                isPressing = false;
            }

        }
    }

    /// <summary>
    /// Applies one impulse of jumpingDirection * pressTime * 15 * factor3; nothing happens once the
    /// state is GAMEOVER. A 1 s press on ice, aimed at (0.316, 0.949), gives about (7.1, 21.4).
    /// </summary>
    public void Jump(float pressTime)
    {
        if (GameManager.Instance.gameState != GameState.GAMEOVER)
        {
            rb.AddForce(jumpingDirection * pressTime * factor1 * factor3, ForceMode2D.Impulse);

            //SFX when the player jumping
            AudioManager.Instance.PlayUIAudio("Retro_Game_Weapon_-Slinky_Laser_8");

            if (isFirstTile)
            {
                // From the first jump on, landings on new tiles recycle the previous tile and
                // create the next one.
                isFirstTile = false;
            }
        }
    }

    /// <summary>
    /// Maps the name of the landed object's transform, "0" to "35", to a surface factor. The first
    /// landing on a sand, rock, quicksand, snow or ice name that carries a tip shows that tip once,
    /// using a GameManager flag. Any other name leaves factor3 as it was.
    /// </summary>
    private void OnTileSettings(Collision2D collision)
    {
        switch (collision.transform.name)
        {
            case "0":
                factor3 = factor3_Grass;
                break;

            case "1":
                factor3 = factor3_Grass;
                break;

            case "2":
                factor3 = factor3_Grass;
                break;

            case "3":
                // Names 3 to 5 are the only sand names that raise the sand tip. Names 13 to 16 and
                // 23 to 24 set sand silently.
                factor3 = factor3_Sand;
                if (!GameManager.Instance.tipsSandTile)
                {
                    GameManager.Instance.ui_Tips.SetTipsText("Tip: 沙地上的弹跳能力减半！");
                    GameManager.Instance.tipsSandTile = true;
                }
                break;

            case "4":
                factor3 = factor3_Sand;
                if (!GameManager.Instance.tipsSandTile)
                {
                    GameManager.Instance.ui_Tips.SetTipsText("Tip: 沙地上的弹跳能力减半！");
                    GameManager.Instance.tipsSandTile = true;
                }
                break;

            case "5":
                factor3 = factor3_Sand;
                if (!GameManager.Instance.tipsSandTile)
                {
                    GameManager.Instance.ui_Tips.SetTipsText("Tip: 沙地上的弹跳能力减半！");
                    GameManager.Instance.tipsSandTile = true;
                }
                break;

            case "6":
                // Names 6 to 8 raise the rock tip. Names 17 to 20 and 25 to 26 set rock silently.
                factor3 = factor3_Rock;
                if (!GameManager.Instance.tipsRockTile)
                {
                    GameManager.Instance.ui_Tips.SetTipsText("Tip: 石地上的弹跳能力提升为两倍！");
                    GameManager.Instance.tipsRockTile = true;
                }
                break;

            case "7":
                factor3 = factor3_Rock;
                if (!GameManager.Instance.tipsRockTile)
                {
                    GameManager.Instance.ui_Tips.SetTipsText("Tip: 石地上的弹跳能力提升为两倍！");
                    GameManager.Instance.tipsRockTile = true;
                }
                break;

            case "8":
                factor3 = factor3_Rock;
                if (!GameManager.Instance.tipsRockTile)
                {
                    GameManager.Instance.ui_Tips.SetTipsText("Tip: 石地上的弹跳能力提升为两倍！");
                    GameManager.Instance.tipsRockTile = true;
                }
                break;

            // Names 9 to 12 and 21 to 22 are grass like 0 to 2, with no tip.
            case "9":
                factor3 = factor3_Grass;
                break;

            case "10":
                factor3 = factor3_Grass;
                break;

            case "11":
                factor3 = factor3_Grass;
                break;

            case "12":
                factor3 = factor3_Grass;
                break;

            case "13":
                factor3 = factor3_Sand;
                break;

            case "14":
                factor3 = factor3_Sand;
                break;

            case "15":
                factor3 = factor3_Sand;
                break;

            case "16":
                factor3 = factor3_Sand;
                break;

            case "17":
                factor3 = factor3_Rock;
                break;

            case "18":
                factor3 = factor3_Rock;
                break;

            case "19":
                factor3 = factor3_Rock;
                break;

            case "20":
                factor3 = factor3_Rock;
                break;

            case "21":
                factor3 = factor3_Grass;
                break;

            case "22":
                factor3 = factor3_Grass;
                break;

            case "23":
                factor3 = factor3_Sand;
                break;

            case "24":
                factor3 = factor3_Sand;
                break;

            case "25":
                factor3 = factor3_Rock;
                break;

            case "26":
                factor3 = factor3_Rock;
                break;

            case "27":
                // Quicksand jumps with the sand factor of 0.5.
                factor3 = factor3_Sand;
                if (!GameManager.Instance.tipsQuicksandTile)
                {
                    GameManager.Instance.ui_Tips.SetTipsText("Tip: 流沙踩踏一次便会消失，请抓紧时间！");
                    GameManager.Instance.tipsQuicksandTile = true;
                }
                break;

            case "28":
                factor3 = factor3_Sand;
                if (!GameManager.Instance.tipsQuicksandTile)
                {
                    GameManager.Instance.ui_Tips.SetTipsText("Tip: 流沙踩踏一次便会消失，请抓紧时间！");
                    GameManager.Instance.tipsQuicksandTile = true;
                }
                break;

            case "29":
                factor3 = factor3_Sand;
                if (!GameManager.Instance.tipsQuicksandTile)
                {
                    GameManager.Instance.ui_Tips.SetTipsText("Tip: 流沙踩踏一次便会消失，请抓紧时间！");
                    GameManager.Instance.tipsQuicksandTile = true;
                }
                break;

            case "30":
                // Snow keeps the grass factor of 1 for jumping. Its difference lies in the landing
                // slide handled in OnCollisionEnter2D.
                factor3 = factor3_Snow;
                if (!GameManager.Instance.tipsSnowTile)
                {
                    GameManager.Instance.ui_Tips.SetTipsText("Tip: 雪地路滑，请注意安全！");
                    GameManager.Instance.tipsSnowTile = true;
                }
                break;

            case "31":
                factor3 = factor3_Snow;
                if (!GameManager.Instance.tipsSnowTile)
                {
                    GameManager.Instance.ui_Tips.SetTipsText("Tip: 雪地路滑，请注意安全！");
                    GameManager.Instance.tipsSnowTile = true;
                }
                break;

            case "32":
                factor3 = factor3_Snow;
                if (!GameManager.Instance.tipsSnowTile)
                {
                    GameManager.Instance.ui_Tips.SetTipsText("Tip: 雪地路滑，请注意安全！");
                    GameManager.Instance.tipsSnowTile = true;
                }
                break;

            case "33":
                // Ice uses the rock factor of 1.5 and also has the widest slide limits.
                factor3 = factor3_Ice;
                if (!GameManager.Instance.tipsIceTile)
                {
                    GameManager.Instance.ui_Tips.SetTipsText("Tip: 冰地路滑，请小心慢行！弹跳能力提升为两倍！");
                    GameManager.Instance.tipsIceTile = true;
                }
                break;

            case "34":
                factor3 = factor3_Ice;
                if (!GameManager.Instance.tipsIceTile)
                {
                    GameManager.Instance.ui_Tips.SetTipsText("Tip: 冰地路滑，请小心慢行！弹跳能力提升为两倍！");
                    GameManager.Instance.tipsIceTile = true;
                }
                break;

            case "35":
                factor3 = factor3_Ice;
                if (!GameManager.Instance.tipsIceTile)
                {
                    GameManager.Instance.ui_Tips.SetTipsText("Tip: 冰地路滑，请小心慢行！弹跳能力提升为两倍！");
                    GameManager.Instance.tipsIceTile = true;
                }
                break;


            // Unlisted names leave the previous surface factor in force.
            default:
                break;
        }

    }
}

/*
 * Configures a pooled platform from the type number in its name on each enable and, for types 9 to
 * 26, moves it every frame along a sine about where it was enabled. Quicksand is recycled through
 * RecycleQuicksandTile, whose recycled flag lets only the first of the countdown or the player
 * leaving reach the pool.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// 层砖：名字即层砖类型("0"~"35")，启用时换上对应的图片并添加碰撞体(回收时碰撞体被销毁)。
/// 9~26为移动层砖(上下或左右移动)，27~29为流沙(踩上后倒计时结束或离开时回收，只回收一次)。
/// </summary>
public class Tile : MonoBehaviour
{
    public int tileType;
    public Sprite[] sprites;                    //36种层砖的图片
    public float moveRange = 1f;                //移动层砖偏离初始位置的最大距离
    public float moveSpeed = 1.5f;              //移动层砖的角速度
    public float quicksandTime = 1.5f;          //流沙踩上后的倒计时

    /// <summary>
    /// 9~26号层砖的移动方向：V上下移动(_MovingVertically)，H左右移动(_MovingHorizontally)
    /// </summary>
    private const string moveDirs = "---------VVHHVVHHVVHHVHVHVH---------";
    private Vector3 origin;                     //移动层砖的初始位置
    private float enableTime;
    private bool recycled;                      //流沙是否已回收

    private void OnEnable()
    {
        // 对象池创建对象时名字还不是类型编号，此时不设置
        if (!int.TryParse(name, out tileType))
            return;
        GetComponent<SpriteRenderer>().sprite = sprites[tileType];
        gameObject.AddComponent<BoxCollider2D>();
        origin = transform.position;
        enableTime = Time.time;
        recycled = false;
    }

    private void Update()
    {
        // Types 0 to 8 and 27 to 35 hold a dash and stay still.
        if (moveDirs[tileType] == '-')
            return;
        // The offset starts at 0 and swings up to 1 unit each way, one cycle every 2π / 1.5 ≈ 4.2
        // s.
        float offset = Mathf.Sin((Time.time - enableTime) * moveSpeed) * moveRange;
        transform.position = origin + (moveDirs[tileType] == 'V' ? new Vector3(0f, offset, 0f) : new Vector3(offset, 0f, 0f));
    }

    /// <summary>
    /// 回收到层砖对象池
    /// </summary>
    public void RecycleTile()
    {
        GameManager.Instance.AddInActiveObjectToPool(gameObject, ObjectType.Tile);
    }

    /// <summary>
    /// 踩上流沙：开始倒计时
    /// </summary>
    public void StepOnQuicksandTile()
    {
        StartCoroutine(QuicksandCountdown());
    }

    IEnumerator QuicksandCountdown()
    {
        yield return new WaitForSeconds(quicksandTime);
        RecycleQuicksandTile();
    }

    /// <summary>
    /// 回收流沙(倒计时结束与玩家离开都会调用，只回收一次)
    /// </summary>
    public void RecycleQuicksandTile()
    {
        if (recycled)
            return;
        // Set before recycling; OnEnable clears it, so a reused tile can be recycled again.
        recycled = true;
        RecycleTile();
    }
}

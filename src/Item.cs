/*
 * On the player's entry, hands the type number in this object's name to GetItem, then recycles
 * itself.
 */
using UnityEngine;

/// <summary>
/// 道具：名字即道具类型("0"~"4")，玩家碰到时放入腰包，然后回收
/// </summary>
public class Item : PoolObject
{
    protected override ObjectType PoolType => ObjectType.Item;

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "Player")
        {
            GameManager.Instance.GetItem(int.Parse(name));
            Recycle();
        }
    }
}

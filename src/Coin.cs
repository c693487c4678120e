/*
 * When the player's collider enters, adds one to GameManager's coin count and returns this coin to
 * the pool.
 */
using UnityEngine;

/// <summary>
/// 金币：玩家碰到时金币+1，然后回收
/// </summary>
public class Coin : PoolObject
{
    protected override ObjectType PoolType => ObjectType.Coin;

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "Player")
        {
            GameManager.Instance.Coin += 1;
            Recycle();
        }
    }
}

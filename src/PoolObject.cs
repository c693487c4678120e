/*
 * Subclasses only name their pool; for each of them, an object below the current platform's height
 * is handed to AddInActiveObjectToPool with that PoolType.
 */
using UnityEngine;

/// <summary>
/// 对象池中金币、道具、敌人的共同部分：启用时显示名字所指类型的图片，并重新添加触发器
/// (回收时碰撞体被销毁)；玩家越过后(低于当前层砖)回收到对象池
/// </summary>
public abstract class PoolObject : MonoBehaviour
{
    public Sprite[] sprites;                    //各类型的图片(名字不是类型序号时用第一张)

    protected abstract ObjectType PoolType { get; }

    private void OnEnable()
    {
        int.TryParse(name, out int kind);
        // Names must index sprites: items 0 to 4 and enemies 0 to 2 match GameScene's sprite
        // arrays.
        GetComponent<SpriteRenderer>().sprite = sprites[kind];
        if (!GetComponent<BoxCollider2D>())
            gameObject.AddComponent<BoxCollider2D>().isTrigger = true;
    }

    private void Update()
    {
        if (transform.position.y < GameManager.Instance.CurrentTile.transform.position.y)
            Recycle();
    }

    protected void Recycle()
    {
        GameManager.Instance.AddInActiveObjectToPool(gameObject, PoolType);
    }
}

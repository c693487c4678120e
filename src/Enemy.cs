/// <summary>
/// 敌人：名字即敌人类型("0"~"2")；对玩家的伤害由玩家的触发器处理
/// </summary>
public class Enemy : PoolObject
{
    /// <summary>
    /// Makes Recycle send this object to the enemy pool.
    /// </summary>
    protected override ObjectType PoolType => ObjectType.Enemy;
}

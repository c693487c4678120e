/// <summary>
/// 对象池种类
/// </summary>
public enum ObjectType
{
    Tile,
    Item,
    Coin,
    Enemy
}

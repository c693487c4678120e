/*
 * Data only: a display name and four pose sprites that GameScene fills with blanks.
 */
using UnityEngine;

/// <summary>
/// 角色皮肤：名字与各动作的图片
/// </summary>
[System.Serializable]
public class Skin
{
    public string characterName;
    public Sprite characterIdle0;
    public Sprite characterIdle1;
    public Sprite characterJump;
    public Sprite characterDead;
}

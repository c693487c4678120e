/// <summary>
/// 皮肤管理：可选的角色(序号即存档中的selectSkin)，图片在场景中设置
/// </summary>
public class SkinManager : MonoSingleton<SkinManager>
{
    /// <summary>
    /// Program reads Skins[gm.SkillType], and OnSkillBtn's cases 0 and 1 pair with these two
    /// entries.
    /// </summary>
    public Skin[] Skins =
    {
        new Skin { characterName = "Luke" },    //技能：幸运
        new Skin { characterName = "Percy" }    //技能：三连跳
    };
}

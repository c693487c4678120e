using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 腰包中的道具格(ResPrefabs/Item)：道具类型与数量，按下时使用一个
/// </summary>
public class UI_Item : MonoBehaviour
{
    public Text numText;
    [HideInInspector]
    public int ItemType;
    private int num;

    public int Num
    {
        set
        {
            num = value;
            numText.text = "x" + value;
        }
        get { return num; }
    }

    /// <summary>
    /// 使用道具：0治疗，1三连跳，2五连跳，3十连跳，4幸运；数量为0时移除道具格
    /// </summary>
    public void OnItemBtn()
    {
        GameManager gm = GameManager.Instance;
        switch (ItemType)
        {
            case 0:
                gm.Heal(1);
                break;
            case 1:
                gm.NJump(3);
                break;
            case 2:
                gm.NJump(5);
                break;
            case 3:
                gm.NJump(10);
                break;
            case 4:
                gm.LukUp(20f);
                break;
        }
        if (ItemType != 0)
            gm.ui_Tips.ShowSkill();
        Num--;
        if (Num == 0)
            Destroy(gameObject);
    }
}

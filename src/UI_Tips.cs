using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 提示界面：关卡文字、引导提示、技能(道具)生效中的显示
/// </summary>
public class UI_Tips : MonoBehaviour
{
    public Text levelText;
    public Text tipsText;
    public GameObject skill;                    //技能生效中的显示

    public void SetLevelText(string text)
    {
        levelText.text = text;
    }
    public void SetTipsText(string text)
    {
        tipsText.text = text;
    }
    public void ShowSkill()
    {
        skill.SetActive(true);
    }
    /// <summary>
    /// 技能结束时关闭技能显示
    /// </summary>
    public IEnumerator CloseSkill()
    {
        skill.SetActive(false);
        yield break;
    }
}

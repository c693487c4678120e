/*
 * Writes values handed in by game code into its texts and fill bars, flashes the screen for
 * flashTime, and on the skill button runs GameManager's action for the chosen skill type.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 游戏中界面：金币、分数、高度、生命、蓄力条与技能条、技能按钮、受伤闪屏，子对象Items为腰包
/// </summary>
public class UI_InGame : MonoBehaviour
{
    public Text coinText;
    public Text scoreText;
    public Text heightText;
    public Text hpText;
    public Image springFG;                      //跳跃蓄力条
    public Image skillFG;                       //技能蓄力条
    public GameObject skillBtn;                 //技能按钮(技能条满时显示)
    public GameObject flash;                    //闪屏
    public float flashTime = 0.2f;

    public void UpdateCoin(int coin)
    {
        coinText.text = coin.ToString();
    }
    public void UpdateScore(int score)
    {
        scoreText.text = score.ToString();
    }
    public void UpdateHeight(float height)
    {
        // Two decimals and a unit: 3.5 shows as 3.50m.
        heightText.text = height.ToString("0.00") + "m";
    }
    public void UpdateHP(int hp)
    {
        hpText.text = hp.ToString();
    }
    public void UpdateSpringFG(float value)
    {
        springFG.fillAmount = value;
    }
    public void UpdateSkillFG(float value)
    {
        skillFG.fillAmount = value;
    }

    public void ShowFlash()
    {
        flash.SetActive(true);
        // Each call starts its own timer, so the first timer also hides a flash shown again during
        // it.
        StartCoroutine(HideFlash());
    }
    IEnumerator HideFlash()
    {
        yield return new WaitForSeconds(flashTime);
        flash.SetActive(false);
    }

    /// <summary>
    /// 技能按钮：使用所选角色的技能(0 Luke幸运，1 Percy三连跳)，清空技能条并隐藏按钮
    /// </summary>
    public void OnSkillBtn()
    {
        GameManager gm = GameManager.Instance;
        // A skill type other than 0 or 1 runs no action but still resets below.
        switch (gm.SkillType)
        {
            case 0:
                gm.LukUp(20f);
                break;
            case 1:
                gm.NJump(3);
                break;
        }
        gm.ui_Tips.ShowSkill();
        // Both the player's SkillingTime and the manager's Skill go to 0, emptying the skill
        // charge.
        gm.player.GetComponent<Player>().SkillingTime = 0f;
        gm.Skill = 0f;
        skillBtn.SetActive(false);
    }
}

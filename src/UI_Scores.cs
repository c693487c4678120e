using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 排行榜界面：显示存档中的前十名(分数、角色名、角色图标)
/// </summary>
public class UI_Scores : MonoBehaviour
{
    public Text[] scoreTexts;                   //10个名次的分数与角色名
    public Image[] icons;                       //10个名次的角色图标

    public void UpdateUIScores()
    {
        for (int i = 0; i < scoreTexts.Length; i++)
        {
            string key = "BestScore_" + (i + 1);
            scoreTexts[i].text = PlayerPrefs.GetInt(key) + " " + PlayerPrefs.GetString(key + "_Name");
            icons[i].sprite = SkinManager.Instance.Skins[PlayerPrefs.GetInt(key + "_Icon")].characterIdle0;
        }
    }
}

using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 暂停界面：金币、分数、生命
/// </summary>
public class UI_Pause : MonoBehaviour
{
    public Text coinText;
    public Text scoreText;
    public Text hpText;

    public void UpdateCoin(int coin)
    {
        coinText.text = coin.ToString();
    }
    public void UpdateScore(int score)
    {
        scoreText.text = score.ToString();
    }
    public void UpdateHP(int hp)
    {
        hpText.text = hp.ToString();
    }
}

using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 设置界面：音乐与音效开关
/// </summary>
public class UI_Settings : MonoBehaviour
{
    public Toggle musicToggle;
    public Toggle soundToggle;

    /// <summary>
    /// 显示当前的设置
    /// </summary>
    public void Init()
    {
        musicToggle.isOn = GameManager.Instance.IsMusicOn;
        soundToggle.isOn = GameManager.Instance.IsSoundEffectsOn;
    }
    public void OnMusicToggle()
    {
        GameManager.Instance.IsMusicOn = musicToggle.isOn;
        GameManager.Instance.SaveSettings();
    }
    public void OnSoundToggle()
    {
        GameManager.Instance.IsSoundEffectsOn = soundToggle.isOn;
        GameManager.Instance.SaveSettings();
    }
}

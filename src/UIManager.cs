/*
 * Shows or hides panels[index]; an index outside the array throws.
 */
using UnityEngine;

/// <summary>
/// 界面管理：按序号打开或关闭界面(3为游戏结束界面)
/// </summary>
public class UIManager : MonoSingleton<UIManager>
{
    public GameObject[] panels;

    public void OpenPanel(int index, bool open)
    {
        panels[index].SetActive(open);
    }
}

/// <summary>
/// 一种层砖的生成设置：权重，以及与上一个层砖的Y距离区间[minHeight, maxHeight]
/// </summary>
[System.Serializable]
public class TileSetting
{
    public float weight;
    public float minHeight;
    public float maxHeight;
}

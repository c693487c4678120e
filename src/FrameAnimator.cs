/*
 * Shows Frames[(int)(time / frameTime) % count]: with 0.25 s and 4 frames, time 1.3 shows frame 1.
 */
using UnityEngine;

/// <summary>
/// 帧动画：启用时在SpriteRenderer上依次显示Frames
/// </summary>
public class FrameAnimator : MonoBehaviour
{
    public Sprite[] Frames;
    public float frameTime = 0.25f;             //每帧显示的时间

    private void Update()
    {
        if (Frames.Length > 0)
            GetComponent<SpriteRenderer>().sprite = Frames[(int)(Time.time / frameTime) % Frames.Length];
    }
}

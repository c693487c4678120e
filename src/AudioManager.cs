/*
 * Sound effects play by clip name only while GameManager's sound flag is on; each frame starts or
 * stops the looping track so it runs only while music is on and isGameOver is false.
 */
using UnityEngine;

/// <summary>
/// 音频管理：音效只在音效开启时播放；背景音乐在音乐开启且游戏未结束时播放
/// </summary>
public class AudioManager : MonoSingleton<AudioManager>
{
    public AudioSource bgmSource;               //背景音乐
    public AudioSource uiSource;                //音效
    public AudioClip[] uiClips;                 //音效片段(按名字播放)
    [HideInInspector]
    public bool isGameOver;

    public void PlayUIAudio(string clipName)
    {
        if (GameManager.Instance.IsSoundEffectsOn)
        {
            // Array.Find gives null when no clip has that name.
            uiSource.clip = System.Array.Find(uiClips, clip => clip.name == clipName);
            uiSource.Play();
        }
    }

    private void Update()
    {
        bool musicOn = GameManager.Instance.IsMusicOn && !isGameOver;
        if (musicOn && !bgmSource.isPlaying)
            bgmSource.Play();
        else if (!musicOn && bgmSource.isPlaying)
            bgmSource.Stop();
    }
}

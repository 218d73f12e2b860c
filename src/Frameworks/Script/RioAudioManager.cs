/*
 * Awake stores this as Instance and caches the AudioSource on the same object, so PlayFinishAudio
 * works only after Awake and needs that AudioSource.
 */
using UnityEngine;

public class RioAudioManager : MonoBehaviour
{
    public static RioAudioManager Instance;
    /// <summary>
    /// 过关音效
    /// </summary>
    public AudioClip finishClip;
    private AudioSource audioSource;

    private void Awake()
    {
        Instance = this;
        audioSource = GetComponent<AudioSource>();
    }

    /// <summary>
    /// 播放过关音效
    /// </summary>
    public void PlayFinishAudio()
    {
        audioSource.PlayOneShot(finishClip);
    }
}

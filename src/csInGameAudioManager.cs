/*
 * Plays the level's background music and one-shot sound effects through two AudioSources.
 * Background music is only faded by volume with DOTween, so after a stop or pause the source keeps
 * playing at zero volume until PlayBGMusic fades it back up. All effects share m_SoundEffect, so
 * starting one cuts off any effect still playing.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using DG.Tweening;

public class csInGameAudioManager : MonoBehaviour
{
   
    public static csInGameAudioManager Instance;

    public AudioClip m_ErrorClip;
    public AudioClip m_UseHitClip;
    public AudioClip m_GameOverClip;
    public AudioClip m_BadlyClip;

    public AudioSource m_SoundEffect;
    public AudioSource m_BackgroundMusic;

    public AudioClip m_InGameUIClip;

    /// <summary>
    /// Serves as both the target music volume and the fade length in seconds: 0.5 fades to volume
    /// 0.5 over half a second.
    /// </summary>
    public float m_BackgroundVolum;

    private void Awake()
    {
        // Only the first instance is kept in Instance.
        if (Instance == null)
        {
            Instance = this;
        }
    }

    void Start()
    {
        PlayBGMusic();
    }

    public void PlayBGMusic()
    {
        m_BackgroundMusic.DOFade(m_BackgroundVolum, m_BackgroundVolum);
    }

    public void StopBGMusic()
    {
        m_BackgroundMusic.DOFade(0, m_BackgroundVolum);
    }

    public void PauseBGMusic()
    {
        // Same fade as StopBGMusic; the track is silenced, not paused.
        m_BackgroundMusic.DOFade(0, m_BackgroundVolum);
    }

    public void PlayErrorAudio()
    {
        // Replacing the clip and calling Play restarts the shared source at the start of the new
        // clip.
        m_SoundEffect.clip = m_ErrorClip;
        m_SoundEffect.Play();
    }

    public void PlayUseHitAudio()
    {
        m_SoundEffect.clip = m_UseHitClip;
        m_SoundEffect.Play();
    }

    public void PlayGameOverAudio()
    {
        m_SoundEffect.clip = m_GameOverClip;
        m_SoundEffect.Play();
    }

    public void PlayBadlyAudio()
    {
        m_SoundEffect.clip = m_BadlyClip;
        m_SoundEffect.Play();
    }

    public void PlayInGameUIAudio()
    {
        m_SoundEffect.clip = m_InGameUIClip;
        m_SoundEffect.Play();
    }
}

/*
 * Maps each ENSound to a clip that is loaded from Resources/Sound on first use and then cached.
 * Clips play on two AudioSources attached to one GameObject the singleton creates: one-shots can
 * overlap on the first source, while the looping source holds a single clip that each
 * PlayLoopSound call replaces. The constructor creates a GameObject, so the first access to
 * Instance must happen where Unity objects can be created.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 音效，音频文件为 Resources/Sound/ 下与枚举同名的文件
/// </summary>
public enum ENSound
{
    enSameColorCrusherStandby,
    enSameColorCrusherExplode,
    enSquareStart,
    enSquareBang,
    enPerfect_clearance,
    enRemaining_steps,
    enGood,
    enGoodVoice1,
    enIncredibleVoice1,
    enAwesomeVoice1,
    enFabulousVoice1,
    enGreatVoice1,
    enCoolV3,
    enCoolV4,
    enWonderful,
    enCongratulations,
}

/// <summary>
/// 声音管理：一个播放音效的声源，一个播放循环音的声源
/// </summary>
public class AudioManager
{
    private static AudioManager m_Instance;
    public static AudioManager Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = new AudioManager();
            }
            return m_Instance;
        }
    }

    private AudioSource m_SoundSource;
    private AudioSource m_LoopSource;
    /// <summary>
    /// A clip that fails to load is cached as null too, so Resources.Load is tried only once per
    /// sound.
    /// </summary>
    private Dictionary<ENSound, AudioClip> m_Clips = new Dictionary<ENSound, AudioClip>();

    public AudioManager()
    {
        GameObject go = new GameObject("AudioManager");
        m_SoundSource = go.AddComponent<AudioSource>();
        m_LoopSource = go.AddComponent<AudioSource>();
        m_LoopSource.loop = true;
    }

    public void PlayCoreSound(ENSound sound)
    {
        // PlayOneShot lets several effects play over each other on the same source.
        m_SoundSource.PlayOneShot(GetClip(sound));
    }

    public void PlayDestroySound(ENSound sound)
    {
        m_SoundSource.PlayOneShot(GetClip(sound));
    }

    public void PlayLoopSound(ENSound sound)
    {
        // Replacing the clip restarts playback, so only one loop plays at a time.
        m_LoopSource.clip = GetClip(sound);
        m_LoopSource.Play();
    }

    public void StopLoopSound()
    {
        m_LoopSource.Stop();
    }

    /// <summary>
    /// 游戏音效音量，0 为关闭
    /// </summary>
    public void SetSoundVolume(float volume)
    {
        m_SoundSource.volume = volume;
        // Both sources share one volume, so a value of 0 also silences the loop.
        m_LoopSource.volume = volume;
    }

    private AudioClip GetClip(ENSound sound)
    {
        AudioClip clip;
        if (!m_Clips.TryGetValue(sound, out clip))
        {
            // Example: enGood loads Resources/Sound/enGood, because an enum's ToString gives the
            // member name.
            clip = Resources.Load<AudioClip>("Sound/" + sound);
            m_Clips.Add(sound, clip);
        }
        return clip;
    }
}

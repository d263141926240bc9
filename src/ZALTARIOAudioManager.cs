/*
 * Plays sounds and background music from Resources/Audio on one persistent AudioManager object
 * that is created on first use. PlayAudio checks the player's settings, picks the music source or
 * an idle effect source, gets the clip through a name cache and starts it. Effect sources are
 * added as needed and reused once idle, and none is removed.
 */
global using SEHAudioManager = ZALTARIOAudioManager;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 声音类型
/// </summary>
public enum AudioType
{
    Sound,      //音效
    BgMusic     //背景音乐
}

/// <summary>
/// 声音管理：背景音乐用一个AudioSource，音效用空闲的AudioSource；音乐关闭时不放音乐，音效为0时不放音效
/// </summary>
public class ZALTARIOAudioManager : MonoBehaviour
{
    private static ZALTARIOAudioManager mInstance = null;
    public static ZALTARIOAudioManager Instance
    {
        get
        {
            if (mInstance == null)
            {
                GameObject go = new GameObject("AudioManager");
                // DontDestroyOnLoad keeps the manager and its sources through scene loads.
                DontDestroyOnLoad(go);
                // AddComponent runs Awake at once on an active object, so mBgSource exists before
                // Instance returns.
                mInstance = go.AddComponent<ZALTARIOAudioManager>();
            }
            return mInstance;
        }
    }

    private const string AUDIO_PATH = "Audio";

    private Dictionary<string, AudioClip> mClips = new Dictionary<string, AudioClip>();
    private AudioSource mBgSource;
    private List<AudioSource> mSoundSources = new List<AudioSource>();

    void Awake()
    {
        mBgSource = gameObject.AddComponent<AudioSource>();
    }

    /// <summary>
    /// 播放声音，isOne为true时同一个声音正在播放就不再重复播放
    /// </summary>
    public void PlayAudio(string name, bool loop, bool isOne, AudioType type = AudioType.Sound)
    {
        AudioSource source;
        if (type == AudioType.BgMusic)
        {
            // Music is a bool setting, while sound is an int where 0 means off.
            if (!PlayerData.Instance.pMusic)
            {
                return;
            }
            source = mBgSource;
        }
        else
        {
            if (PlayerData.Instance.pSound == 0)
            {
                return;
            }
            source = GetFreeSource();
        }

        AudioClip clip = GetClip(name);
        // Every source is checked, music included, so with isOne a clip already playing anywhere
        // is not started again.
        if (isOne && IsPlaying(clip))
        {
            return;
        }
        // On the music source this replaces the current track and starts it from the beginning.
        source.clip = clip;
        source.loop = loop;
        source.Play();
    }

    //停止背景音乐
    public void StopBackground()
    {
        mBgSource.Stop();
    }

    //提前加载Audio下的所有声音
    public void AdvanceResLoad()
    {
        foreach (AudioClip clip in Resources.LoadAll<AudioClip>(AUDIO_PATH))
        {
            // Clips are keyed by name, so a later clip with the same name replaces an earlier one.
            mClips[clip.name] = clip;
        }
    }

    private AudioClip GetClip(string name)
    {
        AudioClip clip;
        if (!mClips.TryGetValue(name, out clip))
        {
            // Whatever Load returns, null included, is cached, so a name is looked up in Resources
            // only once.
            clip = Resources.Load<AudioClip>(AUDIO_PATH + "/" + name);
            mClips[name] = clip;
        }
        return clip;
    }

    private bool IsPlaying(AudioClip clip)
    {
        if (mBgSource.isPlaying && mBgSource.clip == clip)
        {
            return true;
        }
        for (int i = 0; i < mSoundSources.Count; i++)
        {
            if (mSoundSources[i].isPlaying && mSoundSources[i].clip == clip)
            {
                return true;
            }
        }
        return false;
    }

    private AudioSource GetFreeSource()
    {
        for (int i = 0; i < mSoundSources.Count; i++)
        {
            // The first idle source is reused; it keeps its old clip until it is overwritten here.
            if (!mSoundSources[i].isPlaying)
            {
                return mSoundSources[i];
            }
        }
        // A new source is added only when all are busy, so the list grows to the largest number of
        // effects playing at once.
        AudioSource source = gameObject.AddComponent<AudioSource>();
        mSoundSources.Add(source);
        return source;
    }
}

/*
 * Plays looping background music and pooled sound effects on the GameObject that holds this
 * component, which Awake stores as the static instance. PlayBackground and PlayEffect add
 * AudioSource components to that instance, so Awake must have run first. Effects reuse any idle
 * AudioSource from a growing buffer, and each play gets a new integer id mapped to its source.
 * Update drops an id once its source stops, so an id no longer works soon after its sound ends.
 * Mute flags are read from PlayerPrefs on first use and, when set, saved and applied to existing
 * sources.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// 2d声音播放控制器
/// </summary>
public sealed class Sound2D : MonoBehaviour
{
    private static Sound2D _instance = null;

    /// <summary>
    /// Holds ids to remove during Update; they are collected first and removed after the loop,
    /// because removing from a dictionary while enumerating it throws.
    /// </summary>
    private List<int> mWaitRemoveList = new List<int>();
    private void Awake()
    {
        // Only the last Sound2D to run Awake becomes the static host.
        _instance = this;
        gameObject.AddComponent<AudioListener>();
    }

    static bool sFirstReadSoundEffectMute = true;
    static bool sIsSoundEffectMute = false;
    public static bool IsSoundEffectMute
    {
        get
        {
            // PlayerPrefs is read only on the first get. The setter saves before this flag is
            // cleared, so a set that comes before the first read is still what that read returns.
            if (sFirstReadSoundEffectMute)
            {
                sIsSoundEffectMute = PlayerPrefs.GetInt("IsSoundEffectMute", 0) == 1;
                sFirstReadSoundEffectMute = false;
            }
            return sIsSoundEffectMute;
        }
        set
        {
            PlayerPrefs.SetInt("IsSoundEffectMute", (value ? 1 : 0));
            sIsSoundEffectMute = value;
            // Every pooled source is updated, idle ones included; each new play also reads
            // IsSoundEffectMute when it starts.
            foreach (var item in sAudioEffectSourceBuffer)
            {
                item.mute = value;
            }
        }
    }

    static bool sFirstReadBackgroundMute = true;
    static bool sIsBackgroundMute = false;
    public static bool IsBackgroundMute
    {
        get
        {
            if (sFirstReadBackgroundMute)
            {
                sIsBackgroundMute = PlayerPrefs.GetInt("IsBackgroundMute", 0) == 1;
                sFirstReadBackgroundMute = false;
            }
            return sIsBackgroundMute;
        }
        set
        {
            PlayerPrefs.SetInt("IsBackgroundMute", (value ? 1 : 0));
            sIsBackgroundMute = value;
            // The source is null until the first PlayBackground, which applies the saved flag
            // itself.
            if (sAudioBackgroundSource != null)
            {
                sAudioBackgroundSource.mute = value;
            }
        }
    }

    static AudioSource sAudioBackgroundSource = null;

    /// <summary>
    /// 注释：播放背音乐，并且在fadeInDuration时间内淡入到volume音量
    /// </summary>
    /// <param name="clipResName">资源名</param>
    /// <param name="volume">音量大小 0-1</param>
    /// <param name="fadeInDuration">淡入时间</param>
    public static void PlayBackground(string clipResName, float volume, float fadeInDuration)
    {
        if (sAudioBackgroundSource == null)
        {
            sAudioBackgroundSource = _instance.gameObject.AddComponent<AudioSource>();
        }
        // The same clip name while it is still playing does nothing, so the new volume and fade
        // are ignored.
        if (!sAudioBackgroundSource.isPlaying || sLastClipResName != clipResName)
        {
            sLastClipResName = clipResName;
            sAudioBackgroundSource.clip = Resources.Load<AudioClip>(sLastClipResName);
            sAudioBackgroundSource.loop = true;
            sAudioBackgroundSource.mute = IsBackgroundMute;
            sAudioBackgroundSource.volume = 0;
            // Kills any fade still running on this source before the new one starts from volume 0,
            // so two tweens don't drive the volume at once.
            DOTween.Kill(sAudioBackgroundSource);
            // Raises the volume from 0 to the given volume over fadeInDuration seconds.
            sAudioBackgroundSource.DOFade(volume, fadeInDuration);
            sAudioBackgroundSource.Play();
        }
    }

    public static void StopBackground()
    {
        if (sAudioBackgroundSource != null && sAudioBackgroundSource.isPlaying)
        {
            // Stops at once with no fade-out, and the stored clip name is reset with it.
            sAudioBackgroundSource.Stop();
            sLastClipResName = "";
        }
    }

    static string sLastClipResName = "";

    static Dictionary<int, AudioSource> sAudioEffectSources = new Dictionary<int, AudioSource>();
    static List<AudioSource> sAudioEffectSourceBuffer = new List<AudioSource>();
    /// <summary>
    /// Incremented before use, so the first id is 1 and 0 never names a sound.
    /// </summary>
    static int sAutomaticId = 0;

    private void Update()
    {
        if (sAudioEffectSources.Count > 0)
        {
            // Stopped sources lose their id but stay in sAudioEffectSourceBuffer, ready for reuse.
            foreach (var item in sAudioEffectSources)
            {
                if (!item.Value.isPlaying)
                {
                    mWaitRemoveList.Add(item.Key);
                }
            }
            for (int i = 0; i < mWaitRemoveList.Count; i++)
            {
                sAudioEffectSources.Remove(mWaitRemoveList[i]);
            }
            mWaitRemoveList.Clear();
        }
    }

    /// <summary>
    /// 播放一个音效
    /// </summary>
    public static int PlayEffect(string clipResName)
    {
        return PlayEffect(clipResName, false, 0, 1);
    }

    /// <summary>
    /// 播放一个延迟音效
    /// </summary>
    public static int PlayEffect(string clipResName, float delay)
    {
        return PlayEffect(clipResName, false, delay, 1);
    }

    /// <summary>
    /// 播放指定的声音音效
    /// </summary>
    /// <param name="clipResName">资源名</param>
    /// <param name="isLoop">是否循环播放</param>
    /// <param name="delay">延迟播放</param>
    /// <param name="volume">音量大小 0-1</param>
    public static int PlayEffect(string clipResName, bool isLoop, float delay, float volume)
    {
        int id = ++sAutomaticId;


        AudioSource source = null;
        // Takes the first idle pooled source. If every source is busy, a new one is added and
        // kept, and the buffer never shrinks, so it grows to the largest number of sounds played
        // at once.
        foreach (var item in sAudioEffectSourceBuffer)
        {
            if (!item.isPlaying)
            {
                source = item;
                break;
            }
        }
        if (source == null)
        {
            source = _instance.gameObject.AddComponent<AudioSource>();
            sAudioEffectSourceBuffer.Add(source);
        }

        // A reused source may still sit in the map under an old id until Update removes it; that
        // id is dropped here, so it cannot stop or query the new sound.
        foreach (var item in sAudioEffectSources)
        {
            if (item.Value == source)
            {
                // Breaking right after the removal leaves the loop before the enumerator moves on,
                // so this does not throw.
                sAudioEffectSources.Remove(item.Key);
                break;
            }
        }
        sAudioEffectSources.Add(id, source);
        source.clip = Resources.Load<AudioClip>(clipResName);
        source.loop = isLoop;
        source.mute = IsSoundEffectMute;
        source.volume = volume;
        source.playOnAwake = false;
        // delay is in seconds; 0 or a negative value plays at once.
        if (delay > 0)
        {
            source.PlayDelayed(delay);
        }
        else
        {
            source.Play();
        }
        return id;
    }

    /// <summary>
    /// 获取音效播放的进度
    /// </summary>
    public static float GetEffectTime(int id)
    {
        AudioSource source = QueryEffect(id);
        if (source != null)
        {
            // Returns 0 for ids already removed by Update, StopEffect or StopAllEffect.
            return source.time;
        }
        return 0;
    }

    /// <summary>
    /// 获取指定
    /// </summary>
    public static bool IsEffectPlaying(int id)
    {
        AudioSource source = QueryEffect(id);
        if (source != null)
        {
            return source.isPlaying;
        }
        return false;

    }

    /// <summary>
    /// 停止指定id的一个音效播放
    /// </summary>
    public static void StopEffect(int id)
    {
        if (sAudioEffectSources.ContainsKey(id))
        {
            // Unknown or expired ids are ignored; the stopped source stays in the buffer for
            // reuse.
            sAudioEffectSources[id].Stop();
            sAudioEffectSources.Remove(id);
        }
    }

    /// <summary>
    /// 停止所有
    /// </summary>
    public static void StopAllEffect()
    {
        // After this, every earlier id returns null, false or 0 from the query methods.
        foreach (var item in sAudioEffectSources)
        {
            item.Value.Stop();
        }
        sAudioEffectSources.Clear();
    }

    /// <summary>
    /// 获取一个音效的播放器
    /// </summary>
    public static AudioSource QueryEffect(int id)
    {
        if (!sAudioEffectSources.ContainsKey(id))
        {
            return null;
        }
        // The returned source is pooled, so once it stops, a later PlayEffect may reuse it for a
        // different clip.
        return sAudioEffectSources[id];
    }

}

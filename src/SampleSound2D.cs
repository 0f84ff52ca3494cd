/*
 * Maps string keys to sounds by asking a delegate set by the caller for the clip resource name and
 * playback settings, then passing them to Sound2D or Sound3D. OnKey2Audio, or OnKey2AudioNoParam
 * for the four-argument PlayEffect, must be assigned before any play call, or an error is logged
 * and nothing plays. For 2D effects it stores the last id Sound2D returned for each key, so stop,
 * state and progress calls can work by key. A key played again overwrites its stored id.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class SampleSound2D
{
    /// <summary>
    /// Fills every playback setting for a key; PlayBackground, Play3DEffect and the one-argument
    /// PlayEffect call it.
    /// </summary>
    public delegate void EventKey2AudioInfo(string key, out string clipResName, out bool isLoop, out float delay, out float volume);
    /// <summary>
    /// Resolves only the clip name; callers of the four-argument PlayEffect supply loop, delay and
    /// volume themselves.
    /// </summary>
    public delegate void EventKey2AudioInfoNoParam(string key, out string clipResName);
    /// <summary>
    /// 从key获取音效的播放信息，clipResName资源名字，isLoop是否是循环播放，delay延迟播放事件，volume音量
    /// </summary>
    public static EventKey2AudioInfo OnKey2Audio = null;
    public static EventKey2AudioInfoNoParam OnKey2AudioNoParam = null;

    private readonly static Dictionary<string, int> s3DSoundKeys = new Dictionary<string, int>();
    /// <summary>
    /// Maps a key to the most recent Sound2D effect id. An entry of 0 matches no sound, because
    /// Sound2D ids start at 1, so by-key queries on it return false, 0 or null.
    /// </summary>
    private readonly static Dictionary<string, int> sSoundKeys = new Dictionary<string, int>();

    /// <summary>
    /// Both mute properties only forward to Sound2D, which saves the value in PlayerPrefs.
    /// </summary>
    public static bool IsSoundEffectMute
    {
        get { return Sound2D.IsSoundEffectMute; }
        set
        {
            Sound2D.IsSoundEffectMute = value;
        }
    }

    public static bool IsBackgroundMute
    {
        get { return Sound2D.IsBackgroundMute; }
        set
        {
            Sound2D.IsBackgroundMute = value;
        }
    }

    /// <summary>
    /// 注释：根据key去播放一段指定资源的背景
    /// </summary>
    public static void PlayBackground(string key, float fadeInDuration = 1f)
    {
        if(OnKey2Audio != null)
        {
            // isLoop and delay are discarded here, because Sound2D always loops background music
            // and starts it at once.
            OnKey2Audio.Invoke(key, out string clipResName, out bool isLoop, out float delay, out float volume);
            Sound2D.PlayBackground(clipResName, volume, fadeInDuration);
        }
        else
        {
            Debug.LogError("必须做一个Key转audio信息的代理！");
        }
    }

    /// <summary>
    /// 注释：停止背景音乐
    /// </summary>
    public static void StopBackground()
    {
        Sound2D.StopBackground();
    }

    /// <summary>
    /// 根据指定的key播放3d效果
    /// </summary>
    public static void Play3DEffect(GameObject obj, string key)
    {
        if (!s3DSoundKeys.ContainsKey(key))
        {
            s3DSoundKeys.Add(key, 0);
        }

        if (SoundTemplate.Tem(key) == null)
        {
            Debug.LogError("确实音效配置表！" + key);
            return;
        }
        if (OnKey2Audio != null)
        {
            OnKey2Audio.Invoke(key, out string clipResName, out bool isLoop, out float delay, out float volume);
            s3DSoundKeys[key] = Sound3D.PlayEffect(obj, clipResName, isLoop, delay, volume);
        }
        else
        {
            Debug.LogError("必须做一个Key转audio信息的代理！");
        }
    }

    /// <summary>
    /// 根据key播放音效
    /// </summary>
    public static void PlayEffect(string key)
    {
        if (!sSoundKeys.ContainsKey(key))
        {
            sSoundKeys.Add(key, 0);
        }

        // The key was already added with 0 above, so a key that fails this template check stays in
        // sSoundKeys mapped to 0, and StopEffect on it only removes the entry.
        if(SoundTemplate.Tem(key) == null)
        {
            Debug.LogWarning("确认音效配置表！key不存在" + key);
            return;
        }

        if(OnKey2Audio != null)
        {
            OnKey2Audio.Invoke(key, out string clipResName, out bool isLoop, out float delay, out float volume);
            // Overwrites any earlier id for this key; that earlier sound keeps playing but can no
            // longer be stopped or queried by key.
            sSoundKeys[key] = Sound2D.PlayEffect(clipResName, isLoop, delay, volume);
        }
        else
        {
            Debug.LogError("必须做一个Key转audio信息的代理！");
        }
    }

    /// <summary>
    /// 播放指定的声音音效
    /// </summary>
    /// <param name="key">音效key</param>
    /// <param name="isLoop">是否循环播放</param>
    /// <param name="delay">延迟播放</param>
    /// <param name="volume">音量大小 0-1</param>
    public static void PlayEffect(string key, bool isLoop, float delay, float volume)
    {
        if (!sSoundKeys.ContainsKey(key))
        {
            sSoundKeys.Add(key, 0);
        }

        // Unlike the one-argument overload, this one does not check SoundTemplate before playing.
        if (OnKey2AudioNoParam != null)
        {
            OnKey2AudioNoParam.Invoke(key, out string clipResName);
            sSoundKeys[key] = Sound2D.PlayEffect(clipResName, isLoop, delay, volume);
        }
        else
        {
            Debug.LogError("必须做一个Key转audio信息的代理！");
        }
    }

    /// <summary>
    /// 停止指定key的一个音效播放
    /// </summary>
    public static void StopEffect(string key)
    {
        // Stops only the latest sound started under this key; the entry is removed even if Sound2D
        // had already dropped that id.
        if (sSoundKeys.ContainsKey(key))
        {
            Sound2D.StopEffect(sSoundKeys[key]);
            sSoundKeys.Remove(key);
        }
    }

    /// <summary>
    /// 停止所有
    /// </summary>
    public static void StopAllEffect()
    {
        // Sound2D forgets every id here, so all key entries are cleared to match.
        Sound2D.StopAllEffect();
        sSoundKeys.Clear();
    }

    /// <summary>
    /// 获取指定
    /// </summary>
    public static bool IsEffectPlaying(string key)
    {
        if (!sSoundKeys.ContainsKey(key))
        {
            return false;
        }
        // Becomes false soon after the sound ends, since Sound2D drops ids of stopped sources in
        // its Update.
        return Sound2D.IsEffectPlaying(sSoundKeys[key]);
    }

    /// <summary>
    /// 获取音效播放的进度
    /// </summary>
    public static float GetEffectTime(string key)
    {
        if (!sSoundKeys.ContainsKey(key))
        {
            return 0;
        }
        return Sound2D.GetEffectTime(sSoundKeys[key]);
    }

    /// <summary>
    /// 获取一个音效的播放器
    /// </summary>
    public static AudioSource QueryEffect(string key)
    {
        if (!sSoundKeys.ContainsKey(key))
        {
            return null;
        }
        // The returned source is pooled, so after it stops, a later play may reuse it for another
        // clip.
        return Sound2D.QueryEffect(sSoundKeys[key]);
    }
}

using UnityEngine;

/// <summary>
/// Plays effects from AudioSources on a given object, so the sound comes from that object.
/// </summary>
public class Sound3D
{
    /// <summary>
    /// Ids start at 1 and only grow.
    /// </summary>
    static int sAutomaticId = 0;

    /// <summary>
    /// 在指定物体上播放一个音效
    /// </summary>
    /// <param name="obj">发声的物体</param>
    /// <param name="clipResName">资源名</param>
    /// <param name="isLoop">是否循环播放</param>
    /// <param name="delay">延迟播放</param>
    /// <param name="volume">音量大小 0-1</param>
    public static int PlayEffect(GameObject obj, string clipResName, bool isLoop, float delay, float volume)
    {
        int id = ++sAutomaticId;

        // Reuses an idle source on obj; a new one is added only when all of them are busy.
        AudioSource source = null;
        foreach (AudioSource item in obj.GetComponents<AudioSource>())
        {
            if (!item.isPlaying)
            {
                source = item;
                break;
            }
        }
        if (source == null)
        {
            source = obj.AddComponent<AudioSource>();
        }

        source.clip = Resources.Load<AudioClip>(clipResName);
        source.loop = isLoop;
        source.mute = Sound2D.IsSoundEffectMute;
        source.volume = volume;
        source.playOnAwake = false;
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
}

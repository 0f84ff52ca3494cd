/// <summary>
/// Looks up a SoundTemplate by key and copies its clip path into out parameters, along with its
/// loop flag, delay and volume where requested.
/// </summary>
public class Sound2DKey2AudioProxy {
    public static void OnKey2Audio(string key, out string clipResName, out bool isLoop, out float delay, out float volume) {
        SoundTemplate soundTemplate = SoundTemplate.Tem(key);
        clipResName = soundTemplate.ClipPath;
        isLoop = soundTemplate.IsLoop;
        delay = soundTemplate.Delay;
        volume = soundTemplate.volume;
    }

    /// <summary>
    /// Returns only the clip path, for callers that need no playback settings.
    /// </summary>
    public static void OnKey2AudioNoParam(string key, out string clipResName) {
        SoundTemplate soundTemplate = SoundTemplate.Tem(key);
        clipResName = soundTemplate.ClipPath;
    }
}

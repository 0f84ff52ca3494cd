// Stand-in for Unity's audio: AudioSource keeps its settings and plays for its clip's length (advanced by
// EngineHost's loop, nothing is heard); AudioClip is a blank one-second placeholder; AudioListener is plain.
namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length => 1f;
    }

    public class AudioListener : Behaviour
    {
    }

    public class AudioSource : Behaviour
    {
        float mDelay = -1;
        bool mPlaying;

        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public bool mute { get; set; }
        public float volume { get; set; } = 1;
        public bool playOnAwake { get; set; } = true;
        public float time { get; set; }

        /// <summary>False while a PlayDelayed waits, true while the clip plays.</summary>
        public bool isPlaying => mPlaying;

        public void Play()
        {
            mDelay = -1;
            time = 0;
            mPlaying = true;
        }

        public void PlayDelayed(float delay)
        {
            mPlaying = false;
            mDelay = delay;
        }

        public void Stop()
        {
            mDelay = -1;
            mPlaying = false;
            time = 0;
        }

        internal void Advance(float seconds)
        {
            if (mDelay >= 0)
            {
                mDelay -= seconds;
                if (mDelay < 0)
                {
                    Play();
                }
                return;
            }
            if (!mPlaying || clip == null)
            {
                return;
            }
            time += seconds;
            if (time >= clip.length)
            {
                if (loop)
                {
                    time %= clip.length;
                }
                else
                {
                    Stop();
                }
            }
        }
    }
}

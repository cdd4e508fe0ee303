// Stand-in for the Unity engine (UnityEngine.AudioSource, AudioClip, UnityEngine.Audio): keeps the play state of
// each source; a clip plays for its length, at its pitch, in game time. No sound is made.
namespace UnityEngine
{
    public class AudioClip : Object
    {
        float _Length;

        public float length { get { return _Length; } }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, _Length = (float)lengthSamples / frequency };
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1f;
        public float pitch = 1f;
        public bool playOnAwake = true;
        float _Time;
        bool _Playing;
        bool _Paused;
        float _Delay;

        public bool isPlaying { get { return _Playing && !_Paused; } }

        public void Play()
        {
            PlayDelayed(0f);
        }

        public void PlayDelayed(float delay)
        {
            if (clip == null)
            {
                return;
            }
            _Playing = true;
            _Paused = false;
            _Delay = delay;
            _Time = 0f;
        }

        public void Stop()
        {
            _Playing = false;
            _Paused = false;
            _Time = 0f;
        }

        public void Pause()
        {
            _Paused = _Playing;
        }

        public void UnPause()
        {
            _Paused = false;
        }

        void Update()
        {
            if (!isPlaying)
            {
                return;
            }
            if (_Delay > 0f)
            {
                _Delay -= Time.deltaTime;
                return;
            }
            _Time += Time.deltaTime * pitch;
            if (_Time >= clip.length)
            {
                if (!loop)
                {
                    Stop();
                }
                else if (clip.length > 0f)
                {
                    _Time %= clip.length;
                }
            }
        }
    }
}

namespace UnityEngine.Audio
{
    // The game names this namespace in a using only; a type keeps the namespace in the library.
    internal static class AudioNamespace
    {
    }
}

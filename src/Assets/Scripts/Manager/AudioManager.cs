/*
 * Plays looping music and sound effects picked from AudioClips by index, with the SFX_ fields
 * naming those indices. Start adds one music AudioSource and 16 effect sources to this object and
 * sets the reserve to 8. An effect goes either to an explicit channel index or to the first idle
 * channel at or above the reserve, and a new source is appended when none is idle. Playing and
 * most channel controls first check Archon.Instance's music or audio setting. Instance finds the
 * object on first use and keeps it across scene loads.
 */
using UnityEngine;
using UnityEngine.Audio;
using System.Collections.Generic;

public class AudioManager : MonoBehaviour
{
    public AudioClip[] AudioClips;

    /// <summary>
    /// Channels with an index below this count are skipped by GetFreeChannel, so they are only used
    /// when a caller passes their index.
    /// </summary>
    static int MAX_RESERVED_CHANNELS = 8;
    static int MAX_CHANNELS = 16;

    static AudioManager _Instance;

    AudioSource _Music;
    /// <summary>
    /// Remembered even while music is off, so that PlayMusic with a negative index can replay the
    /// same track at the same volume.
    /// </summary>
    float _CurrentMusicVolume = 0;
    List<AudioSource> _Channels = new List<AudioSource>();
    int _CurrentMusic = -1;
    int _Reserve = 0;

    /// <summary>
    /// Has no initializer, so it holds the default value 0 and names the first clip.
    /// </summary>
    public static int SFX_TAP;
    public static int SFX_TAP2 = 1;
    public static int SFX_SLIDE = 2;
    public static int SFX_SLIDE2 = 3;
    public static int SFX_UPGRADE = 4;
    public static int SFX_MOD = 5;
    public static int SFX_ACHIEVEMENT = 6;
    public static int SFX_COINS = 7;
    public static int SFX_CRUNCH = 8;
    public static int SFX_MUSIC = 9;
    public static int SFX_POWERUP = 10;
    public static int SFX_BLESSING = 11;
    public static int SFX_CURSE = 12;
    public static int SFX_HEY_BOSS = 13;
    public static int SFX_BREAKING_NEWS = 14;
    public static int SFX_EVOLUTION_READY = 15;
    public static int SFX_EVOLVING = 16;
    public static int SFX_WRONG = 17;
    public static int SFX_WARNING = 18;
    public static int SFX_UFO = 19;
    public static int SFX_WON = 20;
    public static int SFX_REEL_STOP = 21;
    public static int SFX_REEL_START = 22;
    public static int SFX_REEL_WIN = 23;
    public static int SFX_REEL_SPIN = 24;

    /// <summary>
    /// Has no initializer, so it holds 0 and names the first effect channel.
    /// </summary>
    public static int CHANNEL_EFFECT1;

    public static float MUSIC_VOLUME = 0.4f;

    public static AudioManager Instance
    {
        get
        {
            if (_Instance == null)
            {
                // Runs only until an instance is found, so a scene without an AudioManager makes
                // this search again on every access.
                _Instance = FindObjectOfType<AudioManager>();

                // Don't destroy this instance on load if instance was found.
                if (_Instance != null)
                {
                    DontDestroyOnLoad(_Instance.gameObject);
                }
            }
            return _Instance;
        }
    }

    #region Setup

    void Start()
    {
        Instance.ReserveChannels(MAX_RESERVED_CHANNELS);

        _Music = gameObject.AddComponent<AudioSource>();
        _Music.playOnAwake = false;

        for (int i = 0; i < MAX_CHANNELS; ++i)
        {
            AudioSource source = gameObject.AddComponent<AudioSource>();
            source.playOnAwake = false;

            _Channels.Add(source);
        }
    }

    public void ReserveChannels(int num_channels)
    {
        _Reserve = num_channels;
    }
    #endregion

    #region Music

    /// <summary>
    /// Asking for the track already playing returns early, so that track is not restarted.
    /// </summary>
    public void PlayMusic(int index, float volume=1.0f)
    {
        if (index == _CurrentMusic)
        {
            return;
        }

        // A negative index replays the remembered track and volume instead of choosing a new one.
        if (index < 0)
        {
            index  = _CurrentMusic;
            volume = _CurrentMusicVolume;
        }

        _CurrentMusic       = index;
        _CurrentMusicVolume = volume;

        // The choice is stored above even when music is off, so a later call can start it.
        if (Archon.Instance.IsMusicOn())
        {
            _Music.clip   = AudioClips[index];
            _Music.loop   = true;
            _Music.volume = volume;
            _Music.Play();
        }
    }

    public void StopMusic()
    {
        _Music.Stop();
    }

    #endregion

    #region Audio

    /// <summary>
    /// With the reserve at 8 and 16 channels, the scan checks indices 8 to 15; if all are busy, a
    /// 17th source is added at index 16 and returned.
    /// </summary>
    AudioSource GetFreeChannel()
    {
        for (int i = _Reserve; i < _Channels.Count; ++i)
        {
            if (!_Channels[i].isPlaying)
            {
                return _Channels[i];
            }
        }

        // Add one extra channel.
        AudioSource source = gameObject.AddComponent<AudioSource>();
        source.playOnAwake = false;

        _Channels.Add(source);

        return source;
    }

    /// <summary>
    /// Returns null when audio is off; otherwise it returns the source, which may be left unchanged
    /// if it was already playing.
    /// </summary>
    public AudioSource PlaySound(int index, int channel_id=-1, float delay=0.0f, bool loop=false)
    {
        if (Archon.Instance.IsAudioOn())
        {
            AudioSource source;

            if (channel_id >= 0)
            {
                source = _Channels[channel_id];
            }
            else
            {
                source = GetFreeChannel();
            }
            
            // A busy channel is not interrupted, whether it was passed by index or found by the
            // scan.
            if (!source.isPlaying)
            {
                source.clip = AudioClips[index];
                source.loop = loop;

                if (delay != 0)
                {
                    source.PlayDelayed(delay);
                }
                else
                {
                    source.Play();
                }

                // Pitch is reset only when a new clip starts, so a pitch changed with
                // SetSoundPitch does not carry over to the next sound.
                source.pitch = 1.0f;
            }

            return source;
        }

        return null;
    }

    /// <summary>
    /// Unlike PlaySound, this restarts the clip on a busy channel and leaves the pitch unchanged.
    /// </summary>
    public AudioSource ForcePlaySound(int index, int channel_id = -1, float delay = 0.0f, bool loop = false)
    {
        if (Archon.Instance.IsAudioOn())
        {
            AudioSource source;

            if (channel_id >= 0)
            {
                source = _Channels[channel_id];
            }
            else
            {
                source = GetFreeChannel();
            }

            source.clip = AudioClips[index];
            source.loop = loop;

            if (delay != 0)
            {
                source.PlayDelayed(delay);
            }
            else
            {
                source.Play();
            }

            return source;
        }

        return null;
    }

    public void StopSound(int channel)
    {
        if (Archon.Instance.IsAudioOn())
        {
            _Channels[channel].Stop();
        }
    }

    /// <summary>
    /// Not gated by the audio setting, and it leaves music alone because _Music is not in
    /// _Channels.
    /// </summary>
    public void StopAllSound()
    {
        foreach (AudioSource source in _Channels)
        {
            source.Stop();
        }
    }

    public void PauseSound(int channel)
    {
        if (Archon.Instance.IsAudioOn())
        {
            _Channels[channel].Pause();
        }
    }

    public void ResumeSound(int channel)
    {
        if (Archon.Instance.IsAudioOn())
        {
            _Channels[channel].UnPause();
        }
    }

    public void SetSoundPitch(int channel, float pitch)
    {
        if (Archon.Instance.IsAudioOn())
        {
            _Channels[channel].pitch = pitch;
        }
    }

    /// <summary>
    /// Reads the pitch even when audio is off.
    /// </summary>
    public float GetSoundPitch(int channel)
    {
        return _Channels[channel].pitch;
    }

    #endregion
}

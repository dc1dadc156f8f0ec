using System.Collections.Generic;
using UnityEngine;

namespace EduUtils.Sound
{
    /// <summary>
    /// A clip registered on a channel of the SoundManager.
    /// </summary>
    public class SoundClip
    {
        public AudioClip Clip { get; }
        public string Channel { get; }

        public SoundClip(AudioClip clip, string channel)
        {
            Clip = clip;
            Channel = channel;
        }
    }

    /// <summary>
    /// A sound that was played; Length is how long it lasts.
    /// </summary>
    public class AudibleSound
    {
        private readonly SoundClip sound;

        public AudibleSound(SoundClip sound)
        {
            this.sound = sound;
        }

        public float Length => sound.Clip.length;
    }

    /// <summary>
    /// Plays the games' sounds, one AudioSource per channel, on an object of its own.
    /// </summary>
    public class SoundManager
    {
        public const string SFX_CHANNEL = "SFX";

        private static SoundManager instance;

        private readonly GameObject host = new GameObject("SoundManager");
        private readonly Dictionary<string, AudioSource> channels = new Dictionary<string, AudioSource>();

        public static SoundManager getInstance()
        {
            if (instance == null)
                instance = new SoundManager();
            return instance;
        }

        /// <summary>
        /// Drops the instance, so the next game starts with a new one.
        /// </summary>
        public static void reset()
        {
            if (instance != null)
                Object.Destroy(instance.host);
            instance = null;
        }

        public SoundClip addSound(AudioClip clip, string channel)
        {
            if (!channels.ContainsKey(channel))
                channels[channel] = host.AddComponent<AudioSource>();
            return new SoundClip(clip, channel);
        }

        public AudibleSound Play(SoundClip sound)
        {
            AudioSource source = channels[sound.Channel];
            source.clip = sound.Clip;
            source.Play();
            return new AudibleSound(sound);
        }
    }
}

// Stand-in for UnityEngine's audio: AudioSource, AudioClip, AudioListener and the mixer keep the
// state the game sets and reads (clip, volume, what is playing and for how long). No sound is made.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        [NonSerialized] float m_Length;
        public float length => m_Length;
        public int samples => (int)(m_Length * frequency);
        public int frequency => 44100;
        public int channels => 2;
        /// <summary>A blank placeholder clip of the given length, for sound that doesn't ship.</summary>
        public static AudioClip Blank(string name, float length) => new AudioClip { name = name, m_Length = length };
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, m_Length = (float)lengthSamples / frequency };
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public bool loop;
        public bool mute;
        public bool playOnAwake = true;
        public float spatialBlend;
        public int priority = 128;
        public Audio.AudioMixerGroup outputAudioMixerGroup;
        [NonSerialized] bool m_Playing, m_Paused;
        [NonSerialized] float m_StartedAt;
        /// <summary>Every clip started with PlayOneShot, in order.</summary>
        [NonSerialized] public readonly List<AudioClip> OneShots = new List<AudioClip>();

        void Awake() { }
        void OnEnable() { if (playOnAwake && clip != null) Play(); }
        void OnDisable() { m_Playing = false; }

        /// <summary>
        /// Play position is unscaled seconds since Play and ignores pitch, which in Unity changes
        /// how fast the clip plays through.
        /// </summary>
        public bool isPlaying => m_Playing && !m_Paused && (loop || clip == null || Time.unscaledTime - m_StartedAt < clip.length);
        public float time { get => clip == null ? 0 : (Time.unscaledTime - m_StartedAt) % Math.Max(clip.length, 0.0001f); set => m_StartedAt = Time.unscaledTime - value; }
        public void Play() { m_Playing = true; m_Paused = false; m_StartedAt = Time.unscaledTime; }
        /// <summary>
        /// Both delayed forms start at once, where Unity waits out the delay first.
        /// </summary>
        public void Play(ulong delay) => Play();
        public void PlayDelayed(float delay) => Play();
        public void Stop() { m_Playing = false; m_Paused = false; }
        public void Pause() => m_Paused = true;
        public void UnPause() => m_Paused = false;
        public void PlayOneShot(AudioClip c) => OneShots.Add(c);
        public void PlayOneShot(AudioClip c, float volumeScale) => OneShots.Add(c);
        /// <summary>
        /// Does nothing and records nothing, where Unity plays the clip at that point.
        /// </summary>
        public static void PlayClipAtPoint(AudioClip c, Vector3 position, float volume = 1f) { }
    }

    public class AudioListener : Behaviour
    {
        public static float volume = 1f;
        public static bool pause;
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixerGroup : Object { public AudioMixer audioMixer; }
    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> m_Values = new Dictionary<string, float>();
        public bool SetFloat(string name, float value) { m_Values[name] = value; return true; }
        public bool GetFloat(string name, out float value) => m_Values.TryGetValue(name, out value);
        public bool ClearFloat(string name) => m_Values.Remove(name);
    }
}

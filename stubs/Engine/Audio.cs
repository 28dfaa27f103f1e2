// Stand-in for Unity's audio and video types (not Unity itself): nothing sounds; clips know their format and sources their play state.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        AudioClip() { }
        public int samples { get; private set; }
        public int channels { get; private set; }
        public int frequency { get; private set; }
        public float length => frequency > 0 ? (float)samples / frequency : 0f;

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            if (lengthSamples <= 0 || channels <= 0 || frequency <= 0) { Debug.LogError("AudioClip.Create: length, channels and frequency must be larger than 0"); return null; }
            return new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency };
        }

        /// <summary>Reads a RIFF/WAVE (PCM, float or extensible) header into a clip; null if the data is no such file.</summary>
        public static AudioClip FromWav(string name, byte[] wav)
        {
            if (wav == null || wav.Length < 12 || Encoding.ASCII.GetString(wav, 0, 4) != "RIFF" || Encoding.ASCII.GetString(wav, 8, 4) != "WAVE") return null;
            int format = 0, channels = 0, rate = 0, blockAlign = 0, bits = 0;
            long dataSize = -1;
            for (int pos = 12; pos + 8 <= wav.Length && dataSize < 0;)
            {
                string id = Encoding.ASCII.GetString(wav, pos, 4);
                long size = BitConverter.ToUInt32(wav, pos + 4), body = pos + 8;
                if (id == "fmt " && body + 16 <= wav.Length)
                {
                    format = BitConverter.ToUInt16(wav, (int)body); channels = BitConverter.ToUInt16(wav, (int)body + 2);
                    rate = BitConverter.ToInt32(wav, (int)body + 4); blockAlign = BitConverter.ToUInt16(wav, (int)body + 12);
                    bits = BitConverter.ToUInt16(wav, (int)body + 14);
                }
                else if (id == "data") dataSize = Math.Min(size, wav.Length - body);
                long next = body + size + (size & 1);
                if (next > int.MaxValue) break;
                pos = (int)next;
            }
            if (format != 1 && format != 3 && format != 0xFFFE || channels <= 0 || rate <= 0 || dataSize < 0) return null;
            if (blockAlign <= 0) blockAlign = channels * Math.Max(1, bits / 8);
            return new AudioClip { name = name ?? "", channels = channels, frequency = rate, samples = (int)(dataSize / blockAlign) };
        }
    }

    /// <summary>Plays nothing, but keeps when each clip started so isPlaying follows the clip's length in unscaled time (audio ignores timeScale).</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop, mute, playOnAwake = true;

        [NonSerialized] readonly float created = Now;
        [NonSerialized] bool controlled, playing, paused;
        [NonSerialized] float start, pausedAt;
        [NonSerialized] readonly List<(AudioClip clip, float time)> oneShots = new List<(AudioClip, float)>();
        static float Now => Time.unscaledTime;

        /// <summary>Until Play/Stop/Pause is called, a playOnAwake source counts as started when it was created.</summary>
        void Settle()
        {
            if (controlled) return;
            controlled = true; playing = playOnAwake; start = created;
        }
        bool Started(out float from)
        {
            from = controlled ? start : created;
            return controlled ? playing : playOnAwake;
        }

        public bool isPlaying =>
            clip != null && Started(out float from) && !paused && isActiveAndEnabled && (loop || Now < from + clip.length);

        public void Play() { Settle(); playing = true; paused = false; start = Now; }
        public void PlayDelayed(float delay) { Settle(); playing = true; paused = false; start = Now + Math.Max(0f, delay); }
        public void Stop() { Settle(); playing = paused = false; oneShots.Clear(); }
        public void Pause()
        {
            Settle();
            if (paused) return;
            paused = true; pausedAt = Now;
        }
        public void UnPause()
        {
            if (!paused) return;
            float gap = Now - pausedAt;
            paused = false; start += gap;
            for (int i = 0; i < oneShots.Count; i++) oneShots[i] = (oneShots[i].clip, oneShots[i].time + gap);
        }

        public void PlayOneShot(AudioClip shot)
        {
            if (shot == null) return;
            lastOneShot = (shot, Now);
            oneShots.RemoveAll(s => s.clip == null || Now >= s.time + s.clip.length);
            oneShots.Add((shot, Now));
        }

        /// <summary>For the host: the last clip given to PlayOneShot and the unscaled time it was fired.</summary>
        public (AudioClip clip, float time) lastOneShot { get; private set; }

        /// <summary>For the host's display: the clip playing and the one-shots still within their length.</summary>
        public IEnumerable<string> playingClipNames
        {
            get
            {
                var names = new List<string>();
                if (isPlaying) names.Add(clip.name);
                if (!paused && isActiveAndEnabled) names.AddRange(oneShots.Where(s => s.clip != null && Now < s.time + s.clip.length).Select(s => s.clip.name));
                return names;
            }
        }
    }
}

namespace UnityEngine.Audio
{
    /// <summary>A mixer holding its exposed parameters; the host names them when it builds the mixer.</summary>
    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> exposedValues = new Dictionary<string, float>();
        public AudioMixer(params string[] exposed) { foreach (string p in exposed) exposedValues[p] = 0f; }

        public bool SetFloat(string name, float value)
        {
            if (name == null || !exposedValues.ContainsKey(name)) return false;
            exposedValues[name] = value;
            return true;
        }
    }
}

namespace UnityEngine.Video
{
    public class VideoPlayer : Behaviour { }
}

namespace UnityEngine.Networking
{
    // src only has `using UnityEngine.Networking;` and calls nothing in it.
    internal static class NamespaceHolder { }
}

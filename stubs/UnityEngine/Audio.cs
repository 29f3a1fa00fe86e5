// Stand-in for Unity's audio: AudioClip, AudioSource, AudioSettings (no sound; playback is timed in unscaled time).
namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        public float length { get; private set; }
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, length = (float)lengthSamples / frequency };
    }

    public static class AudioSettings
    {
        /// <summary>
        /// Here dspTime is the real-time clock, not Unity's audio DSP clock, so it advances even
        /// when no audio is being processed.
        /// </summary>
        public static double dspTime => Time.realtimeSinceStartup;
    }

    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool mute, loop;
        bool playing, paused;
        double startAt, pausedAt;

        public bool isPlaying => playing && !paused && clip != null && (loop || AudioSettings.dspTime < startAt + clip.length);
        public void Play() => PlayScheduled(AudioSettings.dspTime);
        public void PlayScheduled(double time) { playing = clip != null; paused = false; startAt = time; }
        public void Stop() { playing = paused = false; }
        public void Pause() { if (isPlaying) { paused = true; pausedAt = AudioSettings.dspTime; } }
        public void UnPause() { if (paused) { paused = false; startAt += AudioSettings.dspTime - pausedAt; } }
        void OnDisable() => Stop();
    }
}

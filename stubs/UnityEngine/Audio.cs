// Stand-in for Unity audio (nothing is heard): AudioClip is a name and a length; AudioSource keeps
// its clip, loop and volume and reports isPlaying until the clip's length has passed in scaled time
// since Play (always while looping); Pause freezes the position for UnPause. playOnAwake plays
// the clip when the source first wakes (its object active at scene load or when added).
namespace UnityEngine
{
    public class AudioClip : Object
    {
        readonly float len;
        public AudioClip(string name, float length) { this.name = name; len = length; }
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) { return new AudioClip(name, (float)lengthSamples / frequency); }
        public float length { get { return len; } }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop, playOnAwake = true;
        public float volume = 1f, pitch = 1f;
        bool playing, paused;
        double start, pausedAt;

        internal override void OnWake() { if (playOnAwake && en) Play(); }
        double Elapsed { get { return (paused ? pausedAt : Time.now) - start; } }
        public bool isPlaying { get { return playing && !paused && clip != null && (loop || Elapsed * System.Math.Abs(pitch) < clip.length); } }
        public void Play() { playing = clip != null; paused = false; start = Time.now; }
        public void Stop() { playing = paused = false; }
        public void Pause() { if (playing && !paused) { paused = true; pausedAt = Time.now; } }
        public void UnPause() { if (paused) { paused = false; start += Time.now - pausedAt; } }
    }
}

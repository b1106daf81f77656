// Stand-in for Unity audio (nothing is heard): AudioClip is a name and a length; AudioSource keeps
// its clip, loop and volume and reports isPlaying until the clip's length has passed in scaled time
// since Play (always while looping); Pause silences it until the next Play. playOnAwake plays
// the clip when the source first wakes (its object active at scene load or when added).
namespace UnityEngine
{
    public class AudioClip : Object
    {
        readonly float len;
        public AudioClip(string name, float length) { this.name = name; len = length; }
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
    }
}

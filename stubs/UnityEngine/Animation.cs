// Stand-in for Unity's animation components (no curves are sampled, only time is kept).
// Animation (legacy): named states over clips with lengths; Play/Stop/IsPlaying, per-state speed,
// time and normalizedTime; a non-looping state stops at its end (at its start when playing
// backwards) and rewinds; playAutomatically plays the default clip when the component wakes.
// Animator: states with lengths set by the host (AddState), trigger transitions (AddTransition)
// taken at the animator's next update, and the current state's info.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum WrapMode { Default = 0, Once = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

    public class AnimationClip : Object
    {
        public WrapMode wrapMode;
        /// <summary>
        /// Unity's AnimationClip has no constructor taking a name and length, and its length is
        /// read-only. In this stub the host sets both here, and length can be changed later.
        /// </summary>
        public AnimationClip(string name, float length) { this.name = name; this.length = length; }
        public float length { get; set; }
    }

    [Serializable]
    public class AnimationState
    {
        public AnimationClip clip;
        public string name;
        public float speed = 1f, time;
        public bool enabled;
        public WrapMode wrapMode;
        public float length { get { return clip.length; } }
        public float normalizedTime { get { return length > 0f ? time / length : 0f; } set { time = value * length; } }
    }

    public class Animation : Behaviour, IEnumerable, EngineHost.ITick
    {
        public AnimationClip clip;
        public bool playAutomatically = true;
        public WrapMode wrapMode;
        List<AnimationState> states = new List<AnimationState>();

        internal override void OnWake() { if (playAutomatically && en) Play(); }

        public AnimationState this[string name] { get { return states.Find(s => s.name == name); } }
        public IEnumerator GetEnumerator() { return states.ToArray().GetEnumerator(); }
        public void AddClip(AnimationClip c, string newName)
        {
            states.RemoveAll(s => s.name == newName);
            states.Add(new AnimationState { clip = c, name = newName, wrapMode = c.wrapMode });
            if (clip == null) clip = c;
        }

        public bool isPlaying { get { return states.Exists(s => s.enabled); } }
        public bool IsPlaying(string name) { AnimationState s = this[name]; return s != null && s.enabled; }
        public bool Play()
        {
            if (clip == null) return false;
            if (!states.Exists(x => x.clip == clip)) AddClip(clip, clip.name);
            return Play(states.Find(x => x.clip == clip));
        }
        public bool Play(string name)
        {
            AnimationState s = this[name];
            if (s == null) Debug.LogWarning("The animation state " + name + " could not be played because it couldn't be found!");
            return s != null && Play(s);
        }
        bool Play(AnimationState s)
        {
            foreach (AnimationState o in states) if (o != s && o.enabled) { o.enabled = false; o.time = 0f; }
            s.enabled = true;
            return true;
        }
        public void Stop() { foreach (AnimationState s in states) { s.enabled = false; s.time = 0f; } }

        void EngineHost.ITick.Tick(float dt)
        {
            foreach (AnimationState s in states) {
                if (!s.enabled) continue;
                s.time += dt * s.speed;
                WrapMode m = s.wrapMode == WrapMode.Default ? wrapMode : s.wrapMode;
                float len = s.length;
                // PingPong wraps time here exactly like Loop, jumping back to 0 at the end. Unity
                // plays a PingPong state forward and then backward.
                if (m == WrapMode.Loop || m == WrapMode.PingPong) { if (len > 0f) s.time = Mathf.Repeat(s.time, len); }
                else if (m == WrapMode.ClampForever) s.time = Mathf.Clamp(s.time, 0f, len);
                else if (s.speed >= 0f ? s.time >= len : s.time <= 0f) { s.enabled = false; s.time = 0f; }
            }
        }
    }

    public class Animator : Behaviour, EngineHost.ITick
    {
        [Serializable] class State { public string name; public float length; }
        [Serializable] class Transition { public string trigger, to; }
        List<State> states = new List<State>();
        List<Transition> transitions = new List<Transition>();
        List<string> triggers = new List<string>();
        int current;
        float stateTime;
        public float speed = 1f;

        // Host configuration: the first state added is the entry state;
        // transitions are from any state.
        public void AddState(string name, float length) { states.Add(new State { name = name, length = length }); }
        public void AddTransition(string trigger, string toState) { transitions.Add(new Transition { trigger = trigger, to = toState }); }

        public void Play(string stateName, int layer = -1, float normalizedTime = 0f)
        {
            int i = states.FindIndex(s => s.name == stateName);
            if (i < 0) { Debug.LogWarning("Animator.Play: State could not be found: " + stateName); return; }
            current = i;
            stateTime = normalizedTime * states[i].length;
        }
        public void SetTrigger(string name) { if (!triggers.Contains(name)) triggers.Add(name); }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            if (states.Count == 0) return default(AnimatorStateInfo);
            State s = states[current];
            return new AnimatorStateInfo(s.name, s.length > 0f ? stateTime / s.length : 0f);
        }

        void EngineHost.ITick.Tick(float dt)
        {
            foreach (string t in triggers) {
                Transition tr = transitions.Find(x => x.trigger == t);
                int i = tr == null ? -1 : states.FindIndex(s => s.name == tr.to);
                if (i < 0) continue;
                triggers.Remove(t);
                current = i;
                stateTime = 0f;
                return;
            }
            stateTime += dt * speed;
        }
    }

    public struct AnimatorStateInfo
    {
        readonly string stateName;
        internal AnimatorStateInfo(string name, float normalizedTime)
        {
            stateName = name; this.normalizedTime = normalizedTime;
        }
        public float normalizedTime { get; }
        public bool IsName(string name) { return stateName != null && (name == stateName || name.EndsWith("." + stateName)); }
    }
}

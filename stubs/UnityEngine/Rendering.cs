// Stand-in for Unity's rendering side (nothing is drawn): Renderer/MeshRenderer with enabled, a
// local-space box (localBounds, set by the sprite kit) and its world box (bounds), materials with a
// shader, Shader.Find by name, textures as names, and ParticleSystem as emission timing only.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled = true;
        public Bounds localBounds;
        Material shared;
        [NonSerialized] Material instance;

        public Bounds bounds { get { return Physics.WorldBox(transform, localBounds); } }
        public Material sharedMaterial
        {
            get { return shared ?? (shared = new Material(Shader.Find("Diffuse"))); }
            set { shared = value; instance = null; }
        }
        public Material material
        {
            get {
                if (instance == null) { instance = new Material(sharedMaterial); instance.name = shared.name + " (Instance)"; shared = instance; }
                return instance;
            }
            set { shared = instance = value; }
        }
    }

    public class MeshRenderer : Renderer { }

    public class Shader : Object
    {
        static readonly Dictionary<string, Shader> all = new Dictionary<string, Shader>();
        Shader(string name) { this.name = name; }
        public static Shader Find(string name)
        {
            Shader s;
            if (!all.TryGetValue(name, out s)) all[name] = s = new Shader(name);
            return s;
        }
    }

    public class Material : Object
    {
        public Shader shader;
        public Color color = Color.white;
        public Material(Shader shader) { this.shader = shader; name = shader != null ? shader.name : ""; }
        public Material(Material source) { shader = source.shader; color = source.color; name = source.name; }
    }

    public class Texture : Object { }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { }
    }

    // Emitting while playing with emission on; once emission stops its particles live startLifetime
    // more seconds of scaled time (IsAlive), unless Clear removes them.
    public class ParticleSystem : Component
    {
        public float startLifetime = 5f;
        bool emission = true, playing = true;
        double stoppedAt = double.NegativeInfinity;

        bool Emitting { get { return playing && emission; } }
        void Set(bool play, bool emit)
        {
            if (Emitting && !(play && emit)) stoppedAt = Time.now;
            playing = play; emission = emit;
        }
        public bool enableEmission { get { return emission; } set { Set(playing, value); } }
        public void Clear() { stoppedAt = double.NegativeInfinity; }
        public bool IsAlive(bool withChildren = true) { return Emitting || Time.now - stoppedAt < startLifetime; }
    }
}

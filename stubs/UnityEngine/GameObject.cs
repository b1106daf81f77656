// Stand-in for UnityEngine.GameObject, Component and Behaviour: objects holding components in a
// transform hierarchy, active flags, tags, component lookup (children lookups skip inactive objects,
// as Unity does), the Unity 4 shortcut properties and SendMessage.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> comps = new List<Component>();
        internal bool active = true, inPrefab;
        readonly Transform tr;

        /// <summary>
        /// This stub accepts any string as a tag, while Unity throws when the tag is not defined in
        /// its tag list.
        /// </summary>
        public string tag = "Untagged";
        /// <summary>
        /// Any int is kept here, while Unity logs an error for a layer outside 0 to 31 and doesn't
        /// set it.
        /// </summary>
        public int layer;
        public bool isStatic;

        public GameObject(string name)
        {
            this.name = name;
            tr = new Transform();
            Attach(tr);
            EngineHost.objects.Add(this);
        }

        public Transform transform { get { return tr; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy { get { return active && (tr.par == null || tr.par.gameObject.activeInHierarchy); } }
        public void SetActive(bool value) { EngineHost.SetActive(this, value); }

        internal void Attach(Component c)
        {
            c.go = this;
            comps.Add(c);
            EngineHost.Register(c);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (r.m_Type0 != null && GetComponent(r.m_Type0) == null) AddComponent(r.m_Type0);
            Component c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            if (c is Behaviour b && !inPrefab && activeInHierarchy) EngineHost.Wake(b);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in comps) if (!c.destroyed && c is T t) return t;
            return default(T);
        }
        public Component GetComponent(Type type)
        {
            foreach (Component c in comps) if (!c.destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }
        public T[] GetComponents<T>()
        {
            var l = new List<T>();
            foreach (Component c in comps) if (!c.destroyed && c is T t) l.Add(t);
            return l.ToArray();
        }
        public T GetComponentInChildren<T>()
        {
            T[] a = GetComponentsInChildren<T>();
            return a.Length > 0 ? a[0] : default(T);
        }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var l = new List<T>();
            Collect(this, l, includeInactive);
            return l.ToArray();
        }
        static void Collect<T>(GameObject g, List<T> l, bool inactive)
        {
            if (!inactive && !g.activeInHierarchy) return;
            foreach (Component c in g.comps) if (!c.destroyed && c is T t) l.Add(t);
            foreach (Transform k in g.tr.kids) Collect(k.gameObject, l, inactive);
        }

        public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
        public Collider collider { get { return GetComponent<Collider>(); } }
        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public AudioSource audio { get { return GetComponent<AudioSource>(); } }
        public Animation animation { get { return GetComponent<Animation>(); } }

        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            EngineHost.SendMessage(this, methodName, value, options);
        }
        public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }

        /// <summary>
        /// Only an exact name matches in this stub, while Unity's Find also takes a path with '/'
        /// separators and walks the hierarchy along it.
        /// </summary>
        public static GameObject Find(string name)
        {
            foreach (GameObject g in EngineHost.objects)
                if (!g.destroyed && g.name == name && g.activeInHierarchy) return g;
            return null;
        }
    }

    public class Component : Object
    {
        internal GameObject go;

        public GameObject gameObject { get { return go; } }
        public Transform transform { get { return go.transform; } }
        public override string name { get { return go.name; } set { go.name = value; } }
        public string tag { get { return go.tag; } set { go.tag = value; } }

        public T GetComponent<T>() { return go.GetComponent<T>(); }
        public T[] GetComponents<T>() { return go.GetComponents<T>(); }
        public T GetComponentInChildren<T>() { return go.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return go.GetComponentsInChildren<T>(includeInactive); }

        public Rigidbody rigidbody { get { return go.rigidbody; } }
        public Collider collider { get { return go.collider; } }
        public Renderer renderer { get { return go.renderer; } }
        public AudioSource audio { get { return go.audio; } }
    }

    public class Behaviour : Component
    {
        internal bool en = true, awakened, queued;
        internal virtual void OnWake() { }
        public bool enabled
        {
            get { return en; }
            set { if (en == value) return; en = value; if (this is MonoBehaviour b) EngineHost.EnabledChanged(b); }
        }
    }
}

// Stand-in for UnityEngine.Object: names, Unity's null semantics for destroyed objects (== null and
// bool), and Instantiate, which copies a whole GameObject hierarchy with its components;
// serialized-like fields that point inside the copied hierarchy are pointed at the copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
#pragma warning disable SYSLIB0050 // the Serializable/NonSerialized flags stand for Unity's serializer rules

namespace UnityEngine
{
    public class Object
    {
        string nm;
        internal bool destroyed;

        public virtual string name { get { return nm; } set { nm = value; } }
        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        public static bool operator ==(Object a, Object b)
        {
            bool an = (object)a == null || a.destroyed, bn = (object)b == null || b.destroyed;
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return o != null; }

        public static T Instantiate<T>(T original) where T : Object { return (T)Clone(original, null, null); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Clone(original, position, rotation); }

        static Object Clone(Object original, Vector3? pos, Quaternion? rot)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            if (!(original is GameObject) && !(original is Component)) return (Object)original.MemberwiseClone();
            GameObject root = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            var pairs = new List<Component>();
            GameObject copy = CopyTree(root, null, map, pairs);
            copy.name = root.name + "(Clone)";
            foreach (Component c in pairs) CopyFields(c, map[c], map, c.GetType(), typeof(Component));
            Transform t = copy.transform, s = root.transform;
            t.lp = pos ?? s.position; t.lr = rot ?? s.rotation; t.ls = s.localScale;
            EngineHost.WakeTree(copy);
            return map[original];
        }

        static GameObject CopyTree(GameObject src, Transform parent, Dictionary<Object, Object> map, List<Component> pairs)
        {
            GameObject g = new GameObject(src.name);
            g.tag = src.tag; g.layer = src.layer; g.isStatic = src.isStatic; g.active = src.active;
            Transform t = g.transform, s = src.transform;
            t.lp = s.lp; t.lr = s.lr; t.ls = s.ls;
            if (parent != null) { t.par = parent; parent.kids.Add(t); }
            map[src] = g; map[s] = t;
            foreach (Component c in src.comps.ToArray()) {
                if (c is Transform || c.destroyed) continue;
                Component n = (Component)Activator.CreateInstance(c.GetType(), true);
                g.Attach(n);
                if (c is Behaviour b) ((Behaviour)n).en = b.en;
                map[c] = n; pairs.Add(c);
            }
            foreach (Transform k in s.kids.ToArray()) CopyTree(k.gameObject, t, map, pairs);
            return g;
        }

        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        static void CopyFields(object src, object dst, Dictionary<Object, Object> map, Type type, Type stop)
        {
            for (Type t = type; t != null && t != stop && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(Fields))
                    if ((f.Attributes & FieldAttributes.NotSerialized) == 0 && Copyable(f.FieldType)) f.SetValue(dst, CopyValue(f.GetValue(src), map));
        }

        // Like Unity's serializer: values, strings, engine objects, arrays and lists of those, and
        // [Serializable] plain classes; other references (delegates, dictionaries, helpers) are not copied.
        static bool Copyable(Type t)
        {
            if (t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return t.GetArrayRank() == 1 && Copyable(t.GetElementType());
            // Nested containers, such as arrays of arrays or lists of lists, count as copyable
            // here, though Unity's serializer skips them.
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Copyable(t.GetGenericArguments()[0]);
            return t.IsClass && (t.Attributes & TypeAttributes.Serializable) != 0 && !typeof(Delegate).IsAssignableFrom(t) && !(t.Namespace ?? "").StartsWith("System");
        }

        static object CopyValue(object v, Dictionary<Object, Object> map)
        {
            // A null field stays null in the copy here, while Unity's serializer gives a null
            // field of a [Serializable] class a new instance.
            if (v == null) return null;
            if (v is Object o) { Object m; return map.TryGetValue(o, out m) ? m : o; }
            Type t = v.GetType();
            if (t.IsValueType || v is string) return v;
            if (v is Array a) {
                Array r = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) r.SetValue(CopyValue(a.GetValue(i), map), i);
                return r;
            }
            if (v is IList l) {
                IList r = (IList)Activator.CreateInstance(t);
                foreach (object x in l) r.Add(CopyValue(x, map));
                return r;
            }
            object n = t.GetConstructor(Fields & ~BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
            CopyFields(v, n, map, t, typeof(object));
            return n;
        }
    }
}

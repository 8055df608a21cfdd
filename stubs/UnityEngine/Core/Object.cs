// Stand-in for UnityEngine.Object (Unity engine, not available here): names, ids, fake null, Instantiate, Destroy, Find.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Gives each Object an increasing id and a destroyed flag that ==, != and the bool conversion
    /// treat as null. Instantiate rebuilds a GameObject tree with fresh components, then copies
    /// their serialized fields, with references into the source tree remapped to the clones.
    /// Destroy only queues the object on Engine with a due time. The Find methods search Engine's
    /// object list and return only objects that are active in the hierarchy.
    /// </summary>
    public class Object
    {
        static int nextId;
        int id = ++nextId;
        string objName = "";
        internal bool destroyed;

        public string name
        {
            get => this is Component c && !ReferenceEquals(c.go, null) ? c.go.name : objName;
            set { if (this is Component c && !ReferenceEquals(c.go, null)) c.go.name = value; else objName = value; }
        }

        public int GetInstanceID() => id;
        public override string ToString() => $"{name} ({GetType().FullName})";
        public override bool Equals(object o) => o is Object x ? this == x : o == null && destroyed;
        public override int GetHashCode() => id;

        internal static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;
        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !IsNull(o);

        public static T Instantiate<T>(T original) where T : Object => Clone(original, null, null, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => Clone(original, parent, null, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => Clone(original, null, position, rotation);

        static T Clone<T>(T original, Transform parent, Vector3? pos, Quaternion? rot) where T : Object
        {
            if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original is GameObject g ? g : original is Component c ? c.gameObject : null;
            if (src == null) { var copy = (T)original.MemberwiseClone(); copy.id = ++nextId; copy.objName = original.objName + "(Clone)"; return copy; }
            var map = new Dictionary<object, object>();
            var clone = CloneTree(src, map);
            foreach (var kv in map.ToArray())
                if (kv.Key is Component oc && !(oc is Transform)) CopyFields(oc, kv.Value, map, 0);
            clone.name = src.name + "(Clone)";
            var t = clone.transform;
            if (parent != null) { t.parentT = parent; parent.children.Add(t); }
            else
            {
                t.localPosition = src.transform.position; t.localRotation = src.transform.rotation; t.localScale = src.transform.lossyScale;
            }
            if (pos.HasValue) t.position = pos.Value;
            if (rot.HasValue) t.rotation = rot.Value;
            if (clone.activeInHierarchy) GameObject.Activate(clone);
            return (T)map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<object, object> map)
        {
            var go = new GameObject(src.name, src.transform is RectTransform) { tag = src.tag, layer = src.layer };
            go.activeSelfField = src.activeSelfField;
            map[src] = go; map[src.transform] = go.transform;
            var st = src.transform; var t = go.transform;
            t.lp = st.lp; t.lr = st.lr; t.ls = st.ls;
            if (st is RectTransform sr) ((RectTransform)t).sizeDelta = sr.sizeDelta;
            foreach (var c in src.components)
                if (!(c is Transform)) { var nc = (Component)Activator.CreateInstance(c.GetType()); nc.go = go; go.components.Add(nc); map[c] = nc; }
            foreach (var ch in st.children.ToArray()) { var cg = CloneTree(ch.gameObject, map); cg.transform.parentT = t; t.children.Add(cg.transform); }
            return go;
        }

        // fields Unity would serialize: public or [SerializeField], not readonly/static/[NonSerialized], of a serializable
        // type; stand-in components (this assembly) keep all their fields except [NonSerialized] ones
        static readonly Dictionary<Type, FieldInfo[]> serialized = new Dictionary<Type, FieldInfo[]>();
        static FieldInfo[] SerializedFields(Type t)
        {
            if (serialized.TryGetValue(t, out var f)) return f;
            var list = new List<FieldInfo>();
            for (var x = t; x != null && x != typeof(MonoBehaviour) && x != typeof(Behaviour) && x != typeof(Component) && x != typeof(object); x = x.BaseType)
                foreach (var fi in x.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!fi.IsNotSerialized && (x.Assembly == typeof(Object).Assembly || !fi.IsInitOnly && Serializable(fi.FieldType)
                        && (fi.IsPublic || fi.GetCustomAttributes(true).Any(a => a.GetType().Name.StartsWith("SerializeField")))))
                        list.Add(fi);
            return serialized[t] = list.ToArray();
        }
        static bool Serializable(Type t)
        {
            if (t.IsArray) return Serializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
            return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || typeof(Events.UnityEventBase).IsAssignableFrom(t)
                // generic [Serializable] types of the game are serialized too (Unity 2020.1+); .NET's own containers are not
                || (!t.IsGenericType || !(t.Namespace ?? "").StartsWith("System")) && !t.IsAbstract && !typeof(Delegate).IsAssignableFrom(t) && (t.IsValueType || t.IsSerializable);
        }

        static void CopyFields(object from, object to, Dictionary<object, object> map, int depth)
        {
            foreach (var f in SerializedFields(from.GetType())) f.SetValue(to, Remap(f.GetValue(from), map, depth));
            if (from is Behaviour b) ((Behaviour)to).enabledField = b.enabledField;
        }

        // values of a clone: references into the cloned tree point at the clones; containers and [Serializable]
        // plain objects are copied, as Unity's serializer does
        static object Remap(object v, Dictionary<object, object> map, int depth)
        {
            if (v == null || v is string || v.GetType().IsPrimitive || v.GetType().IsEnum) return v;
            if (v is Object) return map.TryGetValue(v, out var n) ? n : v;
            if (v is Events.UnityEventBase ue) return ue.CloneWith(o => Remap(o, map, depth));
            if (v is Array a)
            {
                var na = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) na.SetValue(Remap(a.GetValue(i), map, depth), i);
                return na;
            }
            var vt = v.GetType();
            if (v is IList l && vt.IsGenericType)
            {
                var nl = (IList)Activator.CreateInstance(vt);
                foreach (var x in l) nl.Add(Remap(x, map, depth));
                return nl;
            }
            if (v is IDictionary d && vt.IsGenericType)
            {
                var nd = (IDictionary)Activator.CreateInstance(vt);
                foreach (DictionaryEntry e in d) nd[e.Key] = Remap(e.Value, map, depth);
                return nd;
            }
            if (vt.IsClass && vt.IsSerializable && depth < 7 && vt.Assembly != typeof(object).Assembly && !typeof(Delegate).IsAssignableFrom(vt))
            {
                object c;
                try { c = Activator.CreateInstance(vt, true); } catch (MissingMethodException) { c = System.Runtime.Serialization.FormatterServices.GetUninitializedObject(vt); }
                CopyFields(v, c, map, depth + 1);
                return c;
            }
            return v;
        }

        public static void Destroy(Object obj) => Destroy(obj, 0f);
        public static void Destroy(Object obj, float t)
        {
            if (IsNull(obj)) return;
            Engine.destroyQueue.Add((obj, Time.time + t));
        }
        public static void DontDestroyOnLoad(Object target)
        {
            var go = target is Component c ? c.gameObject : target as GameObject;
            // Here the whole root tree of a child object is kept. Unity honours this only for root
            // objects and logs a warning for others.
            if (go != null) go.transform.root.gameObject.keep = true;
        }

        public static T FindObjectOfType<T>() where T : Object => FindAll<T>().FirstOrDefault();
        public static T[] FindObjectsOfType<T>() where T : Object => FindAll<T>().ToArray();
        public static T FindAnyObjectByType<T>() where T : Object => FindObjectOfType<T>();
        static IEnumerable<T> FindAll<T>() where T : Object
        {
            foreach (var go in Engine.objects.ToArray())
            {
                if (go.destroyed || !go.activeInHierarchy) continue;
                if (go is T tg) { yield return tg; continue; }
                foreach (var c in go.components.ToArray())
                    if (c is T t && !c.destroyed) yield return t;
            }
        }
    }
}

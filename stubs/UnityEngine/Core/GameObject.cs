// Stand-in for UnityEngine.GameObject (Unity engine, not available here): components, activation, tags, Find.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Keeps each object's components in a list with its Transform first, and registers each new
    /// object in Engine.objects. SetActive and AddComponent become Engine.Enable and Engine.Disable
    /// calls for the components of the subtree whose active-in-hierarchy state changes.
    /// </summary>
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfField = true, keep, prefab;
        Transform t;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, false) { }
        internal GameObject(string name, bool rect)
        {
            this.name = name;
            Engine.objects.Add(this);
            AddTransform(rect);
        }
        void AddTransform(bool rect) { t = rect ? new RectTransform() : new Transform(); t.go = this; components.Insert(0, t); }
        // RectTransform replaces the plain Transform when asked for (UI objects), keeping place and children
        internal RectTransform MakeRect()
        {
            if (t is RectTransform r) return r;
            var old = t; components.Remove(old); AddTransform(true);
            t.lp = old.lp; t.lr = old.lr; t.ls = old.ls; t.parentT = old.parentT; t.children.AddRange(old.children);
            foreach (var c in t.children) c.parentT = t;
            if (old.parentT != null) old.parentT.children[old.parentT.children.IndexOf(old)] = t;
            old.destroyed = true;
            return (RectTransform)t;
        }

        public Transform transform => t;
        public GameObject gameObject => this;
        /// <summary>
        /// Any string is accepted as a tag here. Unity throws when the tag is not defined in the
        /// project's tag list.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }
        public bool activeSelf => activeSelfField;
        public bool activeInHierarchy => !destroyed && !prefab && activeSelfField && (t.parentT == null || t.parentT.gameObject.activeInHierarchy);
        public bool CompareTag(string tag) => this.tag == tag;

        public T GetComponent<T>() => (T)(object)components.FirstOrDefault(c => c is T && !c.destroyed);
        internal Component GetComponent(Type type) => components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.destroyed);
        public T[] GetComponents<T>() => components.Where(c => c is T && !c.destroyed).Cast<T>().ToArray();
        public bool TryGetComponent<T>(out T component) { component = GetComponent<T>(); return component != null; }

        public T AddComponent<T>() where T : Component
        {
            if (typeof(RectTransform) == typeof(T)) return (T)(Component)MakeRect();
            var c = (T)Activator.CreateInstance(typeof(T));
            c.go = this;
            components.Add(c);
            if (activeInHierarchy) Engine.Enable(c);
            return c;
        }

        public void SetActive(bool value)
        {
            if (activeSelfField == value) return;
            bool was = activeInHierarchy;
            activeSelfField = value;
            if (was == activeInHierarchy) return;
            if (value) Activate(this); else Deactivate(this);
        }

        // objects of the subtree that are (or were) active in hierarchy, parents first
        static List<GameObject> Tree(GameObject root)
        {
            var list = new List<GameObject>();
            void Walk(GameObject g) { if (g != root && !g.activeSelfField || g.destroyed) return; list.Add(g); foreach (var c in g.t.children.ToArray()) Walk(c.gameObject); }
            Walk(root);
            return list;
        }
        internal static void Activate(GameObject root)
        {
            foreach (var g in Tree(root))
                foreach (var c in g.components.ToArray())
                    if (g.activeInHierarchy && !c.destroyed) Engine.Enable(c);
        }
        internal static void Deactivate(GameObject root)
        {
            foreach (var g in Tree(root))
                foreach (var c in g.components.ToArray()) Engine.Disable(c, true);
        }

        public static GameObject Find(string name)
        {
            foreach (var go in Engine.objects.ToArray())
                if (go.activeInHierarchy && Matches(go, name)) return go;
            return null;
        }
        static bool Matches(GameObject go, string path)
        {
            var parts = path.Trim('/').Split('/');
            var cur = go.t;
            for (int i = parts.Length - 1; i >= 0; i--, cur = cur.parentT)
                if (cur == null || cur.gameObject.name != parts[i]) return false;
            return !path.StartsWith("/") || cur == null;
        }
    }
}

// Stand-in for UnityEngine.Component, Behaviour and MonoBehaviour (Unity engine, not available here).
using System.Collections;
using System.Linq;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject go;
        internal bool awoken, onEnabled, started;

        public Transform transform => go.transform;
        public GameObject gameObject => go;
        public string tag { get => go.tag; set => go.tag = value; }
        public bool CompareTag(string tag) => go.tag == tag;
        public T GetComponent<T>() => go.GetComponent<T>();
        public T[] GetComponents<T>() => go.GetComponents<T>();
        public bool TryGetComponent<T>(out T component) => go.TryGetComponent(out component);
    }

    public class Behaviour : Component
    {
        internal bool enabledField = true;
        public bool enabled
        {
            get => enabledField;
            set
            {
                if (enabledField == value) return;
                enabledField = value;
                if (destroyed || !go.activeInHierarchy) return;
                if (value) Engine.Enable(this); else Engine.Disable(this, false);
            }
        }
        internal virtual void Tick() { }
        public bool isActiveAndEnabled => !destroyed && enabledField && go.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!go.activeInHierarchy || destroyed)
            {
                System.Console.WriteLine($"[error] Coroutine couldn't be started because the the game object '{name}' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = this, e = routine };
            Engine.coroutines.Add(co);
            Engine.Advance(co);
            return co;
        }
        public void StopCoroutine(Coroutine routine) { if (routine != null) routine.done = true; }
        public void StopAllCoroutines() { foreach (var c in Engine.coroutines.Where(c => c.owner == (object)this)) c.done = true; }
        /// <summary>
        /// A name with no matching method is skipped silently when due, unlike Unity, which logs an
        /// error that the method couldn't be called.
        /// </summary>
        public void Invoke(string methodName, float time) => Engine.invokes.Add((this, methodName, Time.time + time));
    }
}

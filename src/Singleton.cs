/*
 * Per-type singleton base. Instance returns the cached object, or else one found in the scene, or
 * else a new GameObject with T added. Unless destroyOnUnload is set, Awake keeps the first
 * instance across scene loads and destroys later duplicates; with it set, OnDestroy clears the
 * cache. TryGet does not create an object when none exists.
 */
using UnityEngine;
using UnityEngine.UI;

public abstract class Singleton<T> : MonoBehaviour where T: Component
{
	private static T instance;
	public bool destroyOnUnload;

	public static T Instance
	{
		get
		{
			if (instance != null) { return instance; }

            instance = FindObjectOfType<T>();

            if (instance != null) { return instance; }

            var newSingletonObj = new GameObject(typeof(T).Name);
            var newSingleton = newSingletonObj.AddComponent<T>();

            instance = newSingleton;
            return newSingleton;
		}
	}

	protected virtual void Awake()
	{
		if (!destroyOnUnload && instance != null && instance != this as T) {
			Destroy(gameObject);
			return;
		}

		instance = this as T;

		if (!destroyOnUnload) {
			// DontDestroyOnLoad works only on root objects, so the object is detached first.
			gameObject.transform.SetParent(null, true);
			DontDestroyOnLoad(gameObject);
		}
	}

	protected virtual void OnDestroy()
	{
		if (destroyOnUnload && instance == this) {
			instance = null;
		}
	}
	
    public static bool TryGet(out T got)
    {
        if (instance)
        {
            got = instance;
            return true;
        }

        if (FindObjectOfType<T>())
        {
            got = Instance;
            return true;
        }

        got = null;
        return false;
    }
}

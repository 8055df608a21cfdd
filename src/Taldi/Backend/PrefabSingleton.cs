using UnityEngine;

namespace Taldi.Backend
{
	/// <summary>
	/// Lazy singleton kept across scenes: the instance in the scene, else a copy of the prefab
	/// Resources/&lt;TypeName&gt;, else a new GameObject carrying T.
	/// </summary>
	public abstract class PrefabSingleton<T> : MonoBehaviour where T : PrefabSingleton<T>
	{
		private static T instance;

		public static T Instance
		{
			get
			{
				if (instance != null) { return instance; }

				instance = FindObjectOfType<T>();
				if (instance != null) { return instance; }

				GameObject prefab = Resources.Load<GameObject>(typeof(T).Name);
				instance = prefab != null ? Instantiate(prefab).GetComponent<T>() : null;
				if (instance == null) { instance = new GameObject(typeof(T).Name).AddComponent<T>(); }
				return instance;
			}
		}

		protected virtual void Awake()
		{
			// A second copy (e.g. the prefab placed in another scene) removes itself.
			if (instance != null && instance != this)
			{
				Destroy(gameObject);
				return;
			}

			instance = (T)this;
			transform.SetParent(null, true);
			DontDestroyOnLoad(gameObject);
		}
	}
}

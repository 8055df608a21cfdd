using System;
using System.IO;
using UnityEngine;

namespace Taldi.JSON
{
	/// <summary>
	/// A settings record kept as "&lt;TypeName&gt;.json" in the data folder. Current loads it on first use and
	/// keeps it; a missing file gives a new T with its defaults. A change of data folder reloads.
	/// </summary>
	[Serializable]
	public abstract class JSONData<T> where T : JSONData<T>, new()
	{
		private static T current;
		private static string loadedFrom;

		private static string FilePath => Path.Combine(Application.persistentDataPath, typeof(T).Name + ".json");

		public static T Current
		{
			get
			{
				string path = FilePath;
				if (current != null && loadedFrom == path) { return current; }

				current = null;
				if (File.Exists(path))
				{
					try { current = JsonUtility.FromJson<T>(File.ReadAllText(path)); }
					catch (Exception e) { Debug.LogWarning(string.Format("{0} is unreadable, using defaults: {1}", path, e.Message)); }
				}

				current = current ?? new T();
				loadedFrom = path;
				return current;
			}
		}

		/// <summary>Forgets the cached record, so the next Current reads the file again.</summary>
		public static void Invalidate()
		{
			current = null;
			loadedFrom = null;
		}

		public void Save()
		{
			string path = FilePath;
			Directory.CreateDirectory(Path.GetDirectoryName(path));
			File.WriteAllText(path, JsonUtility.ToJson(this));
			current = (T)this;
			loadedFrom = path;
		}
	}
}

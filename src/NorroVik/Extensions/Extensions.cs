using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using NorroVik.Extensions.Coroutines;
using NorroVik.Extensions.WinAPI;
using UnityEngine;
using static NorroVik.Extensions.WinAPI.User32;
using Debug = NorroVik.Debug.Debugger;
using Random = System.Random;

namespace NorroVik.Extensions
{
	/// <summary>
	/// Utility class of extensions methods.
	/// </summary>
	public static class Extensions
	{
        #region Unity2D_
        public static bool TryFindObjectOfType<T>(out T obj) where T : Component
        {
            obj = UnityEngine.Object.FindObjectOfType<T>();

            if (obj != null)
            {
                return true;
            }

            return false;
        }

        public static bool TryFindObjectsOfType<T>(out T[] objs) where T : Component
        {
            objs = UnityEngine.Object.FindObjectsOfType<T>();

            if (objs != null && objs.Length > 0)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Returns the existing component if present, so a second one is never added.
        /// </summary>
        public static T TryAddComponent<T>(this GameObject obj) where T : Component
        {
            T comp = null;
            if (!obj.TryGetComponent<T>(out comp))
            {
                return obj.AddComponent<T>();
            }
            else
                return comp;
        }

        public static bool SetActiveAndReturn(this GameObject obj, bool active)
        {
            obj.SetActive(active);
            return active;
        }
		#region Windows_
		/// <summary>
		/// Also shows a blocking Windows message box, so the game pauses until it is dismissed.
		/// </summary>
		public static void EmergencyDebugLog(string text)
		{
			UnityEngine.Debug.Log(text);

			User32.MessageBox(text, buttons: MessageBoxButtons.Ok, icon: MessageBoxIcon.Information, button: MessageBoxDefaultButton.Button1);
		}
		#endregion

		#region Arrays
		public static T[] Add<T>(this T[] array, T element)
		{
			// Allocates a new array each call, so adding n elements one at a time copies O(n²)
			// items.
			T[] newArray = new T[array.Length + 1];
			array.CopyTo(newArray, 0);
			newArray[newArray.Length - 1] = element;
			return newArray;
		}

		public static bool HasElements<T>(this T[] array)
		{
			return array.Length > 0;
		}

		public static bool HasElements<T>(this List<T> list)
		{
			return list.Count > 0;
		}

		public static bool HasElements<T, T2>(this Dictionary<T,T2> dic)
		{
			return dic.Count > 0;
		}

		public static bool AllMatches<T>(this List<T> list, T match)
		{
			return list.ToArray().AllMatches(match);
		}

		public static bool AllMatches<T>(this T[] array, T match)
		{
			foreach (T obj in array)
			{
				// Throws on a null element, since Equals is called on each item.
				if (!obj.Equals(match))
				{
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// Alpha is ignored in the comparison; a component must differ by strictly less than the
		/// tolerance.
		/// </summary>
		public static bool AllMatches(this List<Color> list, Color match, float tolerance = 0.01f)
		{
			return list.All(c => Approximately(c, match, tolerance));
		}

		// Helper method to check if two colors are approximately equal within a tolerance
		public static bool Approximately(this Color a, Color b, float tolerance = 0.01f)
		{
			return Mathf.Abs(a.r - b.r) < tolerance &&
				   Mathf.Abs(a.g - b.g) < tolerance &&
				   Mathf.Abs(a.b - b.b) < tolerance;
		}
		#endregion

		#region Actions
		public static void ClearAllEvents(ref Action act)
		{
			foreach (Delegate d in act.GetInvocationList())
			{
				// Delegates are immutable, so the caller's variable is passed by ref and each
				// handler is removed from it.
				act -= (Action)d;
			}
		}

		public static void ClearAllEvents<T>(ref Action<T> act)
		{
			foreach (Delegate d in act.GetInvocationList())
			{
				act -= (Action<T>)d;
			}
		}
		#endregion

		#region BoolConvertions
		public static int ToInt(this bool boolean)
		{
			if (boolean) return 1;
			return 0;
		}

		public static bool ToBool(this int integer)
		{
			// Only 1 maps to true; 2 or -1 give false.
			return integer == 1;
		}
		#endregion

		#region Dictionary
		public static Dictionary<T,T2> CopyTo<T,T2>(this Dictionary<T, T2> dictionary, Dictionary<T, T2> copyTo)
		{
			// Clears the target first, so it ends as an exact copy of the source.
			copyTo.Clear();
			foreach (var item in dictionary)
			{
				copyTo[item.Key] = item.Value;
			}
			return copyTo;
		}

		/// <summary>
		/// With excludePrivate false, private fields are included, which pulls in
		/// compiler-generated backing fields of auto-properties.
		/// </summary>
		public static Dictionary<string, object> ToDictionary(this object obj, bool excludePrivate = false)
		{
			Dictionary<string, object> dictionary = new Dictionary<string, object>();

			Type type = obj.GetType();
			BindingFlags flags = BindingFlags.Public | BindingFlags.Instance;
			if (!excludePrivate) flags |= BindingFlags.NonPublic;

			// Iterate over each field in the object
			FieldInfo[] fields = type.GetFields(flags);
			foreach (FieldInfo field in fields)
			{
				dictionary[field.Name] = field.GetValue(obj);
			}

			// Iterate over each property in the object
			PropertyInfo[] properties = type.GetProperties(flags);
			foreach (PropertyInfo property in properties)
			{
				// An indexer needs index arguments, so it is not a value of the object.
				if (property.CanRead && property.GetIndexParameters().Length == 0)
				{
					dictionary[property.Name] = property.GetValue(obj);
				}
			}

			return dictionary;
		}

		public static T FromDictionary<T>(this Dictionary<string, object> dict, bool excludePrivate = false) where T : new()
		{
			T obj = new T();
			Type type = typeof(T);
			BindingFlags flags = BindingFlags.Public | BindingFlags.Instance;
			if (!excludePrivate) flags |= BindingFlags.NonPublic;

			// A nullable member takes null as it is and a value as its underlying type, which
			// ChangeType can convert to.
			object ConvertTo(object value, Type memberType)
			{
				Type nullable = Nullable.GetUnderlyingType(memberType);
				return nullable != null && value == null ? null : Convert.ChangeType(value, nullable ?? memberType);
			}

			// Iterate over each key-value pair in the dictionary
			foreach (var kvp in dict)
			{
				string propertyName = kvp.Key;
				object propertyValue = kvp.Value;

				// Get the field or property corresponding to the key
				FieldInfo field = type.GetField(propertyName, flags);
				if (field != null)
				{
					// ChangeType needs IConvertible values, so nested dictionaries or JSON arrays
					// throw here for non-matching field types.
					field.SetValue(obj, ConvertTo(propertyValue, field.FieldType));
				}
				else
				{
					PropertyInfo property = type.GetProperty(propertyName, flags);
					if (property != null && property.CanWrite)
					{
						property.SetValue(obj, ConvertTo(propertyValue, property.PropertyType));
					}
				}
			}

			return obj;
		}

		public static string ForceAdd<T>(this Dictionary<string, T> dictionary, string key, T value)
		{
			var nKey = key;

			
			if (dictionary.ContainsKey(nKey))
			{
				int n = 0;
				// Appends the first free numeric suffix: with "a" and "a_1" taken, the value goes
				// under "a_2" and that key is returned.
				while (dictionary.ContainsKey(nKey))
				{
					n++;
					nKey = $"{key}_{n}";
				}
			}

			dictionary[nKey] = value;

			return nKey;
		}
		#endregion

		#region Objects
		public static bool CheckNull<T>(T obj, out T got)
		{
			if (obj == null)
			{
				got = default;
				return true;
			}

			got = obj;
			return false;
		}
		#endregion

		#region Frame Waits
		public static void WaitForFrames(this MonoBehaviour m, int frames, Action onComplete)
		{
			m.StartCoroutine(FrameWait(frames, onComplete));
		}

		public static void WaitForTime(this MonoBehaviour m, float frames, Action onComplete)
		{
			m.StartCoroutine(TimeWait(frames, onComplete));
		}

		public static void WaitForTimeRealtime(this MonoBehaviour m, float frames, Action onComplete)
		{
			m.StartCoroutine(RealTimeWait(frames, onComplete));
		}

		public static void WaitForTimeUnscaled(this MonoBehaviour m, float frames, Action onComplete)
		{
			m.StartCoroutine(UnscaledTimeWait(frames, onComplete));
		}

		public static void OnFrameEnd(this MonoBehaviour m, Action onFrameEnd)
		{
			m.StartCoroutine(EndFrameWait(onFrameEnd));
		}

		/// <summary>
		/// Zero or negative frames run the callback on the next yield point, that is in the same
		/// frame the coroutine starts.
		/// </summary>
		static IEnumerator FrameWait(int frames, Action onComplete)
		{
			for (int i = 0; i < frames; i++)
			{
				yield return null;
			}
			onComplete();
		}

		static IEnumerator TimeWait(float time, Action onComplete)
		{
			// Scaled time; with a time scale of 0 this waits indefinitely.
			yield return new WaitForSeconds(time);
			onComplete();
		}

		static IEnumerator RealTimeWait(float time, Action onComplete)
		{
			yield return new WaitForSecondsRealtime(time);
			onComplete();
		}

		static IEnumerator UnscaledTimeWait(float time, Action onComplete)
		{
			yield return new WaitForSecondsUnscaled(time);
			onComplete();
		}

		static IEnumerator EndFrameWait(Action onComplete)
		{
			yield return new WaitForEndOfFrame();
			onComplete();
		}
        #endregion

        public static void ExecuteOSCommand(string command, System.Diagnostics.ProcessWindowStyle style = System.Diagnostics.ProcessWindowStyle.Hidden)
        {
            // Create a new ProcessStartInfo object
            var psi = new System.Diagnostics.ProcessStartInfo();

            // Set the shell command and its arguments
            psi.WindowStyle = style;

            psi.FileName = "cmd.exe";
            // /C makes cmd exit after running the command; the text is passed to the shell
            // unchanged.
            psi.Arguments = "/C " + command;

            // Create a new process with the above start info; it is disposed on return, which
            // frees its handle while the command goes on running
            using var process = new System.Diagnostics.Process();
            process.StartInfo = psi;

            // Start the process
            process.Start();
        }

        /// <summary>
        /// Generates a Perlin noise texture
        /// </summary>
        /// <param name="width">width</param>
        /// <param name="height">height</param>
        /// <param name="scale">scale of the noise, using like 2000 will zoom in (recommended between 5-25)</param>
        /// <param name="offsetX">horizontal offset</param>
        /// <param name="offsetY">vertical offset</param>
        /// <returns>Texture2D noise texture</returns>
        public static Texture2D GeneratePerlinNoise(int width, int height, float scale = 20f, float offsetX = 20f, float offsetY = 20f)
        {
            Texture2D noiseTex = new Texture2D(width, height);

            for (int y = 0; y < noiseTex.height; y++)
            {
                for (int x = 0; x < noiseTex.width; x++)
                {
                    // Dividing by size maps each axis to 0..1 before scaling, so scale sets how
                    // many noise units span the texture: scale 20 on width 256 steps about 0.078
                    // per pixel.
                    float noiseX = (x / (float)noiseTex.width) * scale + offsetX;
                    float noiseY = (y / (float)noiseTex.height) * scale + offsetY;
                    float sample = Mathf.PerlinNoise(noiseX, noiseY);
                    Color color = new Color(sample, sample, sample);
                    noiseTex.SetPixel(x, y, color);
                }
            }

            // Pixels set above reach the GPU only after Apply.
            noiseTex.Apply();
            return noiseTex;
        }
		#endregion
	}

	public static class ApplicationExt
	{
        public static void Restart()
        {
			// In the editor this does nothing, so it neither launches a copy nor quits.
			if (Application.isEditor) return;
			System.Diagnostics.Process.Start(ExecutablePath);
			Application.Quit();
        }

		public static void TrueQuit()
        {
			Application.Quit();
        }

		public static void HardQuit()
        {
			Application.Quit();
        }

		/// <summary>
		/// Builds the executable path from the data folder name, so "Game_Data" becomes "Game.exe";
		/// only the suffix at the end is replaced, not the same text in a parent folder's name.
		/// </summary>
		public static string ExecutablePath => System.Text.RegularExpressions.Regex.Replace(Application.dataPath, "_Data$", ".exe");
	}
}

/*
 * Stores key-value settings as one JSON object per table, each in its own file under path, with
 * encrypted tables kept as Base64 of AESEncryption output. GetJson loads a table once and keeps
 * the object in cachedJson; SetValue and GetValue work on that cached object through dotted keys,
 * and SetValue also records it in unsaved with its encryption settings. SetValue writes nothing to
 * disk: Flush writes the recorded tables, while EnsureValues writes at once. Both dictionaries are
 * static and keyed by table name alone.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using NorroVik.Extensions;
using NorroVik.Extensions.Encryption;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;
using static System.Security.Cryptography.CipherMode;
using static System.Security.Cryptography.PaddingMode;

namespace NorroVik.Options
{
	/// <summary>
	/// Bundles a table's object with how to write it; json is the same instance as the cache entry,
	/// so later SetValue calls on that table change what Flush will write.
	/// </summary>
	public class UnsavedJson
	{
		public JObject json;
		public bool encrypted;
		public string passkey = "";
		public System.Security.Cryptography.CipherMode cipherMode = CBC;
		public System.Security.Cryptography.PaddingMode paddingMode = PKCS7;

		public UnsavedJson(JObject Json, bool Encrypted, string Passkey, System.Security.Cryptography.CipherMode CipherMode, System.Security.Cryptography.PaddingMode PaddingMode)
		{
			json = Json;
			encrypted = Encrypted;
			passkey = Passkey;
			cipherMode = CipherMode;
			paddingMode = PaddingMode;
		}
	}


	/// <summary>
	/// Mods the new PlayerPrefs system.
	/// </summary>
	public static class ValtetoPrefs
	{
		/// <summary>
		/// Keyed only by table name, so once a table is loaded the encrypted, passkey and mode
		/// arguments of later calls no longer change what is read.
		/// </summary>
		private static Dictionary<string, JObject> cachedJson = new Dictionary<string, JObject>();
		private static Dictionary<string, UnsavedJson> unsaved = new Dictionary<string, UnsavedJson>();

		/// <summary>
		/// Read on each GetFilePath call, so changing it redirects every later file access, while
		/// tables already cached keep their loaded objects.
		/// </summary>
		public static string path = Application.persistentDataPath;

		private static string fileExtension = ".json";
		private static string encryptedFileExtension = ".taldi";

		public static void SetValue(string table, string key, object value, bool encrypted = false, string passkey = "", System.Security.Cryptography.CipherMode cipherMode = CBC, System.Security.Cryptography.PaddingMode paddingMode = PKCS7)
		{
			string filePath = GetFilePath(table, encrypted);

			if (!Directory.Exists(path))
				Directory.CreateDirectory(path);

			JObject json = GetJson(table, encrypted, passkey, cipherMode, paddingMode);

			JObject temp = json;
			// Dotted keys walk nested objects, so "audio.volume" addresses volume inside audio. A
			// missing middle segment is created as an empty object, where GetValue will look.
			string[] arr = key.Split('.');
			// Only the segments before the last are walked; a segment that exists but holds a
			// non-object value makes the cast throw InvalidCastException.
			for (int i = 0; i < arr.Length - 1; i++)
			{
				if (temp.ContainsKey(arr[i]))
				{
					temp = (JObject)temp[arr[i]];
				}
				else temp = (JObject)(temp[arr[i]] = new JObject());
			}

			// FromObject cannot take null, so a null value is stored as JSON null.
			temp[arr.Last()] = value != null ? JToken.FromObject(value) : JValue.CreateNull();
			// Each call replaces the record, so the table is written with the encryption settings
			// of the last SetValue on it.
			unsaved[table] = new UnsavedJson(json, encrypted, passkey, cipherMode, paddingMode);
			cachedJson[table] = json;
		}

		/// <summary>
		/// Walks the dotted key like SetValue; when any segment is missing, the default is returned
		/// and, with setIfDefaultValue, stored through SetValue, so a read can leave the table
		/// pending. Example: on an empty table, GetValue("t", "audio.volume", 0.5f) returns 0.5 and
		/// records {"audio":{"volume":0.5}} for Flush.
		/// </summary>
		public static T GetValue<T>(string table, string key, T defaultValue = default, bool setIfDefaultValue = true, bool encrypted = false, string passkey = "", System.Security.Cryptography.CipherMode cipherMode = CBC, System.Security.Cryptography.PaddingMode paddingMode = PKCS7)
		{
			string filePath = GetFilePath(table, encrypted);

			JObject json = GetJson(table, encrypted, passkey, cipherMode, paddingMode);

			JObject temp = json;
			
			string[] arr = key.Split('.');
			for (int i = 0; i < arr.Length - 1; i++)
			{
				if (temp.ContainsKey(arr[i]))
				{
					temp = (JObject)temp[arr[i]];
				}
				else
				{
					if (setIfDefaultValue)
						SetValue(table, key, defaultValue, encrypted, passkey, cipherMode, paddingMode);
					return defaultValue; // Return default value if the key path doesn't exist
				}
			}

			// A key that exists is converted with ToObject<T>, and the default is neither returned
			// nor stored.
			if (temp.ContainsKey(arr.Last()))
				return temp[arr.Last()].ToObject<T>();
			else
			{
				if (setIfDefaultValue)
					SetValue(table, key, defaultValue, encrypted, passkey, cipherMode, paddingMode);
				return defaultValue; // Return default value if the key path doesn't exist
			}
		}

		public static bool IsUnsaved(string table) => unsaved.ContainsKey(table);

		/// <summary>
		/// An empty table name writes every recorded table; a named one writes just that table.
		/// Records stay in unsaved after writing, so IsUnsaved keeps reporting true for them.
		/// </summary>
		public static void Flush(string table = "")
		{
			if (table == string.Empty)
			{
				foreach (var item in unsaved)
				{
					string filePath = GetFilePath(item.Key, item.Value.encrypted);
					bool encrypted = item.Value.encrypted;
					// Encrypted tables are written unindented before encryption, plain tables
					// indented for reading by hand.
					string json = item.Value.json.ToString(encrypted ? Formatting.None : Formatting.Indented);
					if (encrypted)
					{
						json = Convert.ToBase64String(AESEncryption.EncryptText(json, item.Value.passkey, item.Value.cipherMode, item.Value.paddingMode));
					}

					File.WriteAllText(filePath, json);
				}
			}
			else
			{
				// A table with no pending changes has nothing to write.
				if (!unsaved.TryGetValue(table, out UnsavedJson jj)) return;
				string filePath = GetFilePath(table, jj.encrypted);
				bool encrypted = jj.encrypted;
				string json = jj.json.ToString(encrypted ? Formatting.None : Formatting.Indented);
				if (encrypted)
				{
					json = Convert.ToBase64String(AESEncryption.EncryptText(json, jj.passkey, jj.cipherMode, jj.paddingMode));
				}

				File.WriteAllText(filePath, json);
			}
		}

		/// <summary>
		/// A missing file yields an empty object that is cached but not written; a file that is not
		/// valid Base64 or JSON throws before anything is cached.
		/// </summary>
		public static JObject GetJson(string table, bool encrypted = false, string passkey = "", CipherMode cipherMode = CBC, PaddingMode paddingMode = PKCS7)
		{
			string filePath = GetFilePath(table, encrypted);
			if (!cachedJson.ContainsKey(table))
			{
				string json = File.Exists(filePath) ? File.ReadAllText(filePath) : null;
				if (encrypted && json != null)
				{
					json = AESEncryption.DecryptText(Convert.FromBase64String(json), passkey, cipherMode, paddingMode);
				}

				JObject j = json != null ? JsonConvert.DeserializeObject<JObject>(json) : new JObject();
				cachedJson[table] = j;
				return j;
			}
			else
				return cachedJson[table];
		}

		/// <summary>
		/// Builds a new dictionary each call, so adding or removing its entries does not change the
		/// cached table.
		/// </summary>
		public static Dictionary<string, object> GetTable(string table, bool encrypted = false, string passkey = "", CipherMode cipherMode = CBC, PaddingMode paddingMode = PKCS7)
		{
			return JsonToDictionary(GetJson(table, encrypted, passkey, cipherMode, paddingMode));
		}

		/// <summary>
		/// Reads straight from disk, bypassing the cache, adds only keys that are absent, writes
		/// the file at once and replaces the cache entry. A table with unflushed changes keeps
		/// them: its pending object gets the absent keys too and stays the cache entry.
		/// </summary>
		public static JObject EnsureValues(string table, Dictionary<string, object> values, bool encrypted = false, string passkey = "", CipherMode cipherMode = CBC, PaddingMode paddingMode = PKCS7)
		{
			string filePath = GetFilePath(table, encrypted);

			// Read JSON file content
			string json = File.Exists(filePath) ? File.ReadAllText(filePath) : null;
			if (encrypted && json != null)
			{
				json = AESEncryption.DecryptText(Convert.FromBase64String(json), passkey, cipherMode, paddingMode);
			}

			JObject jsonObj = json != null ? JsonConvert.DeserializeObject<JObject>(json) : new JObject();
			EnsureValuesRecursive(jsonObj, values);

			json = jsonObj.ToString(encrypted ? Formatting.None : Formatting.Indented);
			if (encrypted)
			{
				json = Convert.ToBase64String(AESEncryption.EncryptText(json, passkey, cipherMode, paddingMode));
			}

			File.WriteAllText(filePath, json);

			if (unsaved.TryGetValue(table, out UnsavedJson pending))
			{
				EnsureValuesRecursive(pending.json, values);
				jsonObj = pending.json;
			}
			cachedJson[table] = jsonObj;

			return jsonObj;
		}

		/// <summary>
		/// Adds only absent keys. A nested Dictionary&lt;string, object&gt; becomes a nested object
		/// filled the same way: {"audio": {"volume": 1}} against {"audio":{"volume":0.2}} keeps 0.2
		/// and adds nothing, while against {} it adds the whole branch. Any other value, other
		/// dictionary types included, is stored as one token.
		/// </summary>
		private static void EnsureValuesRecursive(JObject json, Dictionary<string, object> values)
		{
			foreach (var kvp in values)
			{
				if (kvp.Value is Dictionary<string, object> nestedDictionary)
				{
					if (!json.ContainsKey(kvp.Key))
						json[kvp.Key] = new JObject();
					EnsureValuesRecursive((JObject)json[kvp.Key], nestedDictionary);
				}
				else
				{
					if (!json.ContainsKey(kvp.Key))
						json[kvp.Key] = kvp.Value != null ? JToken.FromObject(kvp.Value) : JValue.CreateNull();
				}
			}
		}

		/// <summary>
		/// Nested objects become nested dictionaries, the shape EnsureValues takes; other values go
		/// through ToObject&lt;object&gt;, which gives Json.NET's own types, such as long for
		/// integers, so callers must convert them, as FromDictionary does.
		/// </summary>
		public static Dictionary<string, object> JsonToDictionary(JObject json)
		{
			Dictionary<string, object> dictionary = new Dictionary<string, object>();

			foreach (var property in json.Properties())
			{
				if (property.Value is JObject nestedObject)
				{
					dictionary[property.Name] = JsonToDictionary(nestedObject);
				}
				else
				{
					dictionary[property.Name] = property.Value.ToObject<object>();
				}
			}

			return dictionary;
		}

		/// <summary>
		/// Checks only the file, so a table that lives only in the cache or in unsaved reports
		/// false until it is written.
		/// </summary>
		public static bool TableExists(string table, bool encrypted = false)
		{
			return File.Exists(GetFilePath(table, encrypted));
		}


		/// <summary>
		/// An existing file keeps its values; only absent keys are added, as in EnsureValues.
		/// </summary>
		public static void CreateJsonFile(string table, Dictionary<string, object> values, bool encrypted = false, string passkey = "", CipherMode cipherMode = CBC, PaddingMode paddingMode = PKCS7)
		{
			EnsureValues(table, values, encrypted, passkey, cipherMode, paddingMode);
		}

		/// <summary>
		/// Table names may hold folder parts, as SaveFiles' slot tables do; that folder must
		/// already exist for writes, since only SetValue creates a directory, and only path itself.
		/// </summary>
		public static string GetFilePath(string table, bool encrypted) => Path.Combine(path, table + "." + (encrypted ? encryptedFileExtension : fileExtension));
	}
}

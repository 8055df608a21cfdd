/*
 * Keeps the player's save as an encrypted ValtetoPrefs table per numbered slot inside the Saves
 * folder, mirrored in the static file. SetupFile makes the slot table hold every field of
 * PlayerSave.baseFile and reads it into file; SetFile picks a slot and reruns SetupFile; Load
 * reads the table once, guarded by loaded; Save writes file back and flushes.
 */
using System;
using System.IO;
using NorroVik.Extensions;
using NorroVik.Options;
using UnityEngine;

namespace NorroVik.Saves
{
	public static class SaveFiles
	{
		static string folder = "Saves";
		static string fileName = "";
		public static string passkey = "YOUR_SAVE_PASSKEY";

		public static PlayerFile file;

		/// <summary>
		/// With the empty fileName, slot 2 gives "Saves" joined with "2" as the table name.
		/// </summary>
		public static string saveTable
		{
			get
			{
				return Path.Combine(folder, fileName + loadedFile);
			}
		}

		public static int loadedFile = 0;
		static bool initialized = false;

		public static bool loaded = false;

		public static void SetupFile()
		{
			if (!initialized)
			{
				string folderPath = Path.Combine(ValtetoPrefs.path, folder);

				if (!Directory.Exists(folderPath))
				{
					Directory.CreateDirectory(folderPath);
				}
				// Missing fields are filled from baseFile and written to disk, then the table
				// becomes a dictionary mapped onto a new PlayerFile, where FromDictionary converts
				// Json.NET values, such as long, to the field types.
				file = ValtetoPrefs.JsonToDictionary(ValtetoPrefs.EnsureValues(saveTable, PlayerSave.baseFile.ToDictionary(true), true, passkey)).FromDictionary<PlayerFile>(true);
				initialized = true;
			}
		}

		/// <summary>
		/// Falls back one slot at a time: SetFile(3) with slots 3 and 2 missing and slot 1 present
		/// ends on slot 1, logging a warning per miss; with slot 0 missing too it throws.
		/// </summary>
		public static void SetFile(int file)
		{
			loadedFile = file;
			if (!ValtetoPrefs.TableExists(saveTable, true))
			{
				if (file != 0)
				{
					Debug.Debugger.LogWarning($"Save file at slot {file}! Trying slot {file - 1}...", "SaveFiles");
					SetFile(file - 1);
				}
				else
				{
					throw new Exception("No save files were found!");
				}
			}
			else
			{
				initialized = false;
				SetupFile();
			}
		}

		public static void Load()
		{
			if (!initialized)
				SetupFile();

			// loaded is set once and not cleared in this class, so later Load calls, even after
			// SetFile, return without rereading.
			if (!loaded)
			{
				file = ValtetoPrefs.JsonToDictionary(ValtetoPrefs.GetJson(saveTable, true, passkey)).FromDictionary<PlayerFile>(true);
				loaded = true;
			}
		}

		public static void Save()
		{
			// Writes every field of file into the slot table, then flushes it to disk with what was
			// set on it; with nothing set the slot stays as SetupFile wrote it.
			var values = file.ToDictionary(true);
			foreach (var kv in values) ValtetoPrefs.SetValue(saveTable, kv.Key, kv.Value, true, passkey);
			if (ValtetoPrefs.IsUnsaved(saveTable)) ValtetoPrefs.Flush(saveTable);
		}
	}
}

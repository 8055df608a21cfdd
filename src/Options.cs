/*
 * Keeps game settings in a stored options file, keyed as "Category.Key" paths, with a static table
 * of defaults grouped by category. GetOption and SetOption run Init lazily on first use, which
 * passes the whole defaults table to CreateJsonFile. Each key is resolved to its category by
 * searching the table, so only keys listed there can be read or written.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using UnityEngine;
using static NorroVik.Options.ValtetoPrefs;

public static class Options {
    public static string optionsKey = "options";
    public static bool initialized = false;

    public static Dictionary<string, Dictionary<string, object>> settings = new Dictionary<string, Dictionary<string, object>>
    {
        {"Video", new Dictionary<string, object> {
            {"Fullscreen", true},
            {"Vsync", true},
        } },
        {"Gameplay", new Dictionary<string, object> {
            {"FieldOfView", 80},
            {"DynamicFOV", true},
            {"RaldiFOVIndicator", true},
            {"HUDUsesPlayerColor", false},
            {"FamilyFriendly", true},
            {"LowQuality", false},
            {"ShowFPS", false},
            {"ShowTimer", false},
            {"DisableWarning", false},
        } },
        {"Input", new Dictionary<string, object> {
            {"MouseSens", 1.0f},
            {"KeySens", 1.0f},
            {"ToggleRun", false},
            {"SlotClamp", false},
        } },
        {"Audio", new Dictionary<string, object> {
            {"Volume_Music", 1},
            {"Volume_Sound", 1},
            {"Captions", true},
            {"StreamerMode", true},
            {"DisableFartSounds", false},
        } },
        {"Debug", new Dictionary<string, object> {
            {"DebugMode", false},
        } },
    };

    public static void Init() {
        // Flattens the nested table into string-to-object pairs, each value being a category
        // dictionary.
        Dictionary<string, object> kvp = settings.ToDictionary(kvp => kvp.Key, kvp => kvp.Value as object);

        CreateJsonFile(optionsKey, kvp, false, "", CipherMode.CBC, PaddingMode.PKCS7);
        initialized = true;
    }

    public static T GetOption<T>(string key) {
        if (!initialized)
            Init();

        // Builds the path from the key's category; for example "FieldOfView" becomes
        // "Gameplay.FieldOfView", and default(T) is passed with it.
        return GetValue(optionsKey, GetCatOfKey(key) + "." + key, default(T), true, false, "", CipherMode.CBC, PaddingMode.PKCS7);
    }

    public static void SetOption(string key, object value) {
        if (!initialized)
            Init();

        SetValue(optionsKey, GetCatOfKey(key) + "." + key, value, false, "", CipherMode.CBC, PaddingMode.PKCS7);
        // Flushes after every single write, so each SetOption call is persisted on its own.
        Flush("");
    }
    
    public static object GetDefaultValue(string key) {
        // Throws through GetCatOfKey for an unknown key.
        return settings[GetCatOfKey(key)][key];
    }

    public static string GetCatOfKey(string key) {
        bool succeeded = false;
        string catToReturn = "";
        // Scans every category; if a key appeared in more than one, the last match would win.
        foreach (KeyValuePair<string, Dictionary<string, object>> kvp in settings) {
            if (kvp.Value.ContainsKey(key)) {
                succeeded = true;
                catToReturn = kvp.Key;
            }
        }
        if (succeeded == true) {
            return catToReturn;
        } else {
            // An unknown key throws rather than returning an empty category.
            throw new System.Exception("Could not find key in any categories!");
        }
    }
}

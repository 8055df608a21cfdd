/*
 * Holds everything one save slot stores: its identity (name, game version, slot index), feature
 * toggles, lifetime counters, unlock and progress flags, the player colour and fixed-size arrays.
 * SaveLoadSystem writes and reads an instance as JSON through JsonUtility, and SaveFileManager
 * creates a fresh one when a new slot is made. It then fills in only the name, slot index and
 * version, so every other field begins at the value set here.
 */
using System;
using UnityEngine;

[Serializable]
public class PlayerData
{
    public string name;
    public string version;
    /// <summary>
    /// Zero-based slot index, the same as the SavePanelInfo ids, so it is one less than the
    /// "SelectedFile" preference used to build the file name.
    /// </summary>
    public int saveDataID;

    [Header("Minecraft Stats")]
    public int LV = 0;
    public int EXP = 0;

    public bool hasModMenu = false;
    public bool taxManDisabled = false;
    public bool tryhardSniperDisabled = false;
    public bool prizeDisabled = false;
    public bool mrBeastDisabled = false;
    public bool marioDisabled = false;
    public bool bensonDisabled = false;
    public bool squidwardDisabled = false;
    public bool sweepDisabled = false;
    public bool harryDisabled = false;
    public bool taldiDisabled = false;

    [Header("Overall Statistics")]
    public float playTimeSeconds = 0;
    public int healthLost = 0;
    public int highestMicroGame = 0;
    public int HighestNotebooks = 0;
    [Space]
    public int totalNotebooks = 0;
    public int totalExits = 0;
    public int totalAttempts = 0;
    [Space]
    public int zestyCalories = 0;
    public int feastCalories = 0;
    public int bsodasShot = 0;
    public float timeWithSpeedCoil = 0;
    public int pipesUsed = 0;
    [Space]
    public int taldiEscapes = 0;
    public int taxesDone = 0;
    public int taxesEvades = 0;
    public int timesMrbeastPutYouOnYoutubeForViews = 0;
    public int timesExploded = 0;
    public int tasksDone = 0;
    public int detentions = 0;
    public int timesFired = 0;
    public int ShotsFiredBySniper = 0;
    public int harrysKilled = 0;

    [Header("Objectasks")]
    public bool mysteryDoorOpen = false;
    public bool objectasksUnlocked = false;

    public bool taxManObjectask = false;
    public bool tryhardSniperObjectask = false;
    public bool marioObjectask = false;
    public bool prizeObjectask = false;
    public bool bensonObjectask = false;
    public bool taldiObjectask = false;
    public bool beastObjectask = false;
    public bool AmberObjectask = false;
    public bool harryModeUnlocked;
    [Header("File Progress")]
    public bool hardcoreMode = false;
    public bool daveEvicted = false;
    public bool harryModeBeaten = false;
    public bool storyModeBeaten = false;
    public bool headPart = false;
    public bool chestPart = false;
    public bool legPart = false;
    public bool bootPart = false;
    public bool hasBackpack = false;
    public bool litNetherPortal = false;

    [Header("QcffSioLygygvylGsHugy")]
    public bool lmao = false;
    public bool failure = false;

    [Header("Settings")]
    [Header("Player Color")]
    public float playerColor_r = 122f / 255;
    public float playerColor_g = 201f / 255;
    public float playerColor_b = 108f / 255;
    
    /// <summary>
    /// These lengths (8, 4, 4, 9) are the lengths a new save starts with.
    /// </summary>
    public bool[] heartTanksCollected = new bool[8];
    public bool[] subTanksCollected = new bool[4];
    public int[] subTankValues = new int[4];
    public int[] backpack = new int[9]; 
}

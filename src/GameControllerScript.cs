using System.Collections;
using System.Collections.Generic;
using Taldi.JSON;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// Runs a school run ("GameController"): mode, notebooks and exits, learning screens, spoop mode, pause,
// game over, objectasks, the screen fade and the Harry fight.
public class GameControllerScript : MonoBehaviour
{
    [Header("Game State")]
    public string mode;
    public int notebooks;
    public int maxNotebooks = 10;
    public int failedNotebooks;
    public float thinkPadBPM = 140f;
    public bool spoopMode;
    public bool learningActive;
    public bool disableMicrogames;
    public bool quickSkip;
    public bool debugMode;
    public bool gamePaused;
    public bool mouseLocked;
    public bool inShop;
    public bool gameOverSim;
    // Seconds between being caught and the end of the run; a pipe or Mr Beast can still save the player.
    public float gameOverDelay = 3f;
    // Wait before the Harry fight starts; quickSkip skips it.
    public float harryIntroTime = 3f;
    public float[] itemDurability = new float[9];

    [Header("Fade")]
    public Image fader;
    public bool fade;
    public bool fadeIn;
    public float fadeTime;
    float fadeTimer;

    [Header("Objectasks")]
    public bool allTasksDone;
    public bool taxTask;
    public bool sniperTask;
    public bool marioTask;
    public bool lastPlaceTask;
    public bool bensonTask;
    public bool taldiTask;
    public bool mrBeastTask;
    public bool AmberTask;

    [Header("Scripts")]
    public PlayerScript player;
    public Transform playerTransform;
    public SaveLoadSystem currentSave;
    public BaldiScript baldiScrpt;
    public CraftersScript craftScript;
    public FirstPrizeScript firstPrizeScript;
    public PlaytimeScript playtimeScript;
    public SuperFuckingScript marioScript;
    public SuperFuckingHint hint;
    public ChaserHarryScript chaserHarry;
    public TaskManagingScript taskScript;
    public InventoryScript inventory;
    public DaveShopScript daveShopScript;
    public DiscordRPCManager discordManager;
    public NotebookSystem notebookSystem;
    public ExitSystem exitSystem;
    public NPCBase[] npcs;
    public WarioWareScreen learningScreen;
    public NotebookScript fallbackNotebook;
    public Transform[] exits;
    public Transform spawnedPipe;

    [Header("HUD")]
    public GameObject pauseMenu;
    // The pause menu's way into the mod menu, there once the mod menu is bought (PlayerData.hasModMenu).
    public GameObject modMenuButton;
    public TMP_Text notebookCount;
    public Transform boots;
    public Image heldLunch;
    public TMP_Text papelsText;
    public TMP_Text cafeText;
    public TMP_Text plantsText;
    public TMP_Text chalkText;
    public AutoGUIScaler hudScaler;

    [Header("Audio")]
    public AudioSource audioDevice;
    public AudioClip aud_buzzOg;
    public AudioClip beastExplosion;
    public AudioClip aud_GameOver;
    public LoopPlayer loopPlayerMain;
    public LoopPlayer loopPlayerDrums;

    List<NPCBase> deactivatedNPCs = new List<NPCBase>();
    List<Transform> exitsReached = new List<Transform>();
    float gameOverTimer;
    Vector3 harryStart;
    float harryChaseSpeed;

    // Awake, so the other scripts' Start already finds the save and the mode.
    void Awake()
    {
        currentSave = Singleton<SaveLoadSystem>.Instance;
        mode = PlayerPrefs.GetString("CurrentMode");
    }

    void Start()
    {
        // The presence shows a run only in School (the Secret scene's controller has none to show).
        if (SceneManager.GetActiveScene().name == "School") discordManager = FindObjectOfType<DiscordRPCManager>();
        PlayerData data = currentSave.Data;
        taxTask = data.taxManObjectask;
        sniperTask = data.tryhardSniperObjectask;
        marioTask = data.marioObjectask;
        lastPlaceTask = data.prizeObjectask;
        bensonTask = data.bensonObjectask;
        taldiTask = data.taldiObjectask;
        mrBeastTask = data.beastObjectask;
        AmberTask = data.AmberObjectask;
        CheckAllTasks();
        modMenuButton.SetActive(data.hasModMenu);
        player.hardcore = data.hardcoreMode;
        UpdateNotebookCount();
        LockMouse();
        // The options' HUD scale: 0 follows the screen size, 1 to 3 fix the HUD's scale factor.
        int hudScale = JSONData<OptionsData>.Current.hudScaleIndex;
        hudScaler.autoScale = hudScale == 0;
        if (hudScale > 0) hudScaler.scaler.scaleFactor = hudScale;
    }

    void Update()
    {
        // The run's time (not while paused) goes to the statistics, saved with the others.
        currentSave.Data.playTimeSeconds += Time.deltaTime;
        // Harry beaten the lmao way: the game stops and the secret hint plays (on unscaled time), then the run is left.
        if (gameOverSim && !hint.lmao) { Time.timeScale = 0f; hint.StartCoroutine(hint.FuckassCutscene()); }
        // Tab opens the inventory screen (hotbar and backpack) with a free cursor, and closes it.
        if (Input.GetKeyDown(KeyCode.Tab) && !gamePaused && !learningActive && !inShop)
        {
            inventory.gameObject.SetActive(!inventory.gameObject.activeSelf);
            if (inventory.gameObject.activeSelf) { inventory.DrawInventory(); UnlockMouse(); } else LockMouse();
        }
        if (Input.GetButtonDown("Pause") && !learningActive && !player.inObjectasks && !inShop)
        {
            if (gamePaused)
            {
                UnpauseGame();
            }
            else
            {
                PauseGame();
            }
        }

        if (player.gameOver)
        {
            gameOverTimer -= Time.deltaTime;
            if (gameOverTimer <= 0f)
            {
                EndRun();
            }
        }

        // Mirrors the hotbar durability for the durability sliders.
        Item[] hotbar = player.itemManager.inventory;
        for (int i = 0; hotbar != null && i < hotbar.Length && i < itemDurability.Length; i++)
        {
            itemDurability[i] = hotbar[i].itemFloat;
        }

        // Black fader: alpha 0 to 1 over fadeTime when fading in, 1 to 0 when fading out.
        if (fade)
        {
            fadeTimer += Time.deltaTime;
            float alpha = Mathf.Clamp01(fadeTimer / fadeTime);
            fader.color = new Color(0, 0, 0, fadeIn ? alpha : 1 - alpha);
            if (fadeTimer >= fadeTime)
            {
                fade = false;
                fadeTimer = 0f;
                // Behind the black the shop opens (Dave greets) or closes, then the screen fades back.
                if (fadeIn && daveShopScript != null && daveShopScript.gameObject.activeSelf != inShop)
                {
                    daveShopScript.gameObject.SetActive(inShop);
                    if (inShop) daveShopScript.SetDialogue("Dave", "heya"); else LockMouse();
                    daveShopScript.FadeOut(fadeTime);
                }
            }
        }
    }

    void PauseGame()
    {
        gamePaused = true;
        Time.timeScale = 0f;
        pauseMenu.SetActive(true);
        UnlockMouse();
    }

    public void UnpauseGame()
    {
        gamePaused = false;
        Time.timeScale = 1f;
        pauseMenu.SetActive(false);
        LockMouse();
    }

    public void LockMouse()
    {
        Cursor.lockState = CursorLockMode.Locked;
        Cursor.visible = false;
        mouseLocked = true;
    }

    public void UnlockMouse()
    {
        Cursor.lockState = CursorLockMode.None;
        Cursor.visible = true;
        mouseLocked = false;
    }

    public void RestartGameGame()
    {
        Time.timeScale = 1f;
        SceneManager.LoadScene("School");
    }

    public void ExitGame()
    {
        Time.timeScale = 1f;
        SceneManager.LoadScene("MainMenu");
    }

    // Counts a notebook and adds its HUD icon; the world notebook starts its own learning screen.
    public void CollectNotebook(string color, NotebookScript notebook)
    {
        notebooks++;
        currentSave.Data.totalNotebooks++;
        notebookSystem.AddNotebook(color, notebook);
        UpdateNotebookCount();
    }

    // The HUD counter, the endless score ("CurrentBooks"), the record and the presence.
    public void UpdateNotebookCount()
    {
        notebookCount.text = mode == "legacyEndless" ? notebooks + " Notebooks" : notebooks + "/" + maxNotebooks + " Notebooks";
        PlayerPrefs.SetInt("CurrentBooks", notebooks);
        if (notebooks > currentSave.Data.HighestNotebooks)
        {
            currentSave.Data.HighestNotebooks = notebooks;
        }
        if (discordManager != null)
        {
            discordManager.ChangeActivity("storyMode");
        }
    }

    public void ActivateLearningGame()
    {
        learningActive = true;
        UnlockMouse();
        if (discordManager != null)
        {
            discordManager.GetWario();
        }
    }

    public void DeactivateLearningGame(GameObject screen)
    {
        learningActive = false;
        Destroy(screen);
        LockMouse();
    }

    // The chase begins: Taldi comes out.
    public void ActivateSpoopMode()
    {
        spoopMode = true;
        baldiScrpt.gameObject.SetActive(true);
    }

    // Caught (or out of health): the game-over sound plays and the run ends after gameOverDelay unless
    // the player escapes first (player.gameOver cleared).
    public void GameOver()
    {
        player.gameOver = true;
        gameOverTimer = gameOverDelay;
        audioDevice.PlayOneShot(aud_GameOver);
    }

    // Endless runs end on the score screen; others start a new attempt.
    // player.gameOver stays set until the scene changes, or a player at 0 health would be caught again.
    void EndRun()
    {
        currentSave.Save();
        if (mode == "endless" || mode == "legacyEndless")
        {
            SceneManager.LoadScene("Results");
        }
        else
        {
            RestartGameGame();
        }
    }

    // With every notebook, each exit counts once; the last one wins the run, or in harry mode starts
    // the Harry fight.
    public void ReachExit(Transform exit)
    {
        if (System.Array.IndexOf(exits, exit) < 0 || exitsReached.Contains(exit) || notebooks < maxNotebooks)
        {
            return;
        }
        exitsReached.Add(exit);
        exitSystem.AddExit(exit.name);
        currentSave.Data.totalExits++;
        if (exitsReached.Count < exits.Length)
        {
            return;
        }
        if (mode == "harry")
        {
            StartCoroutine(HarryFight());
            return;
        }
        if (mode == "story")
        {
            currentSave.Data.storyModeBeaten = true;
        }
        currentSave.Save();
        SceneManager.LoadScene("Results");
    }

    IEnumerator HarryFight()
    {
        DeactivateNPCs();
        if (!quickSkip)
        {
            yield return new WaitForSeconds(harryIntroTime);
        }
        harryStart = player.transform.position;
        harryChaseSpeed = chaserHarry.chaseSpeed;
        chaserHarry.gameObject.SetActive(true);
        // His Start (which clears bossActive) runs before his first frame, so the fight begins after it.
        yield return null;
        chaserHarry.health = chaserHarry.maxHealth;
        chaserHarry.healthBar.showItself = true;
        chaserHarry.bossActive = true;
        player.permaSprint = true;
        player.infStamina = true;
        loopPlayerMain.Play();
        loopPlayerDrums.Play();
    }

    // Restart checkpoint: the fight from its start (the whole run when the fight has not begun).
    public void ResetHarryBattle()
    {
        if (chaserHarry == null || !chaserHarry.bossActive)
        {
            RestartGameGame();
            return;
        }
        UnpauseGame();
        // The fight from its start: the pipes that are out go at once (the base pipe stays).
        foreach (PipeScript pipe in FindObjectsOfType<PipeScript>()) if (!pipe.isBasePipe) pipe.Kill();
        player.gameOver = false;
        player.transform.position = harryStart;
        player.health = player.maxHealth;
        player.runSpeed = 24f;
        chaserHarry.transform.localPosition = chaserHarry.ogPosition;
        chaserHarry.health = chaserHarry.maxHealth;
        chaserHarry.chaseSpeed = harryChaseSpeed;
        chaserHarry.stunTimer = 0f;
        loopPlayerMain.Seek(0);
        loopPlayerDrums.Seek(0);
        loopPlayerMain.Tempo = 1f;
        loopPlayerDrums.Tempo = 1f;
    }

    // Objectask ids: 0 tax, 1 sniper, 2 mario, 3 last place, 4 benson, 5 taldi, 6 mr beast, 7 amber.
    public void CompleteObjectask(int id)
    {
        PlayerData data = currentSave.Data;
        switch (id)
        {
            case 0: taxTask = data.taxManObjectask = true; break;
            case 1: sniperTask = data.tryhardSniperObjectask = true; break;
            case 2: marioTask = data.marioObjectask = true; break;
            case 3: lastPlaceTask = data.prizeObjectask = true; break;
            case 4: bensonTask = data.bensonObjectask = true; break;
            case 5: taldiTask = data.taldiObjectask = true; break;
            case 6: mrBeastTask = data.beastObjectask = true; break;
            case 7: AmberTask = data.AmberObjectask = true; break;
        }
        CheckAllTasks();
        currentSave.Save();
    }

    void CheckAllTasks()
    {
        allTasksDone = taxTask && sniperTask && marioTask && lastPlaceTask && bensonTask && taldiTask && mrBeastTask && AmberTask;
    }

    // NPCs that were out are put away and remembered for ActivateNPCs.
    public void DeactivateNPCs()
    {
        foreach (NPCBase npc in npcs)
        {
            if (npc.gameObject.activeSelf)
            {
                npc.gameObject.SetActive(false);
                deactivatedNPCs.Add(npc);
            }
        }
    }

    public void DeactivateNPCsButMrBeast()
    {
        foreach (NPCBase npc in npcs)
        {
            if (npc.gameObject.activeSelf && !(npc is MrBeastScript))
            {
                npc.gameObject.SetActive(false);
                deactivatedNPCs.Add(npc);
            }
        }
    }

    public void ActivateNPCs()
    {
        foreach (NPCBase npc in deactivatedNPCs)
        {
            npc.gameObject.SetActive(true);
        }
        deactivatedNPCs.Clear();
    }
}

/*
 * Keeps a Discord rich-presence status that follows the game. The Discord object is created once
 * in Awake and survives scene loads. The activity changes on each sceneLoaded according to the
 * scene name, and Update pumps the SDK's callbacks. Any exception from the SDK sets cantConnect,
 * after which ChangeActivity, Update and OnDisable all skip the SDK. The "storyMode" activity
 * reads the current mode from PlayerPrefs and the notebook count from the GameControllerScript
 * found when "School" loads. GetWario registers the microgame screen so that endless mode can show
 * its count.
 */
using UnityEngine;
using Discord;
using UnityEngine.SceneManagement;
using System;

public class DiscordRPCManager : MonoBehaviour
{
    // Replace with your actual Discord Application ID
    private const long DiscordApplicationId = 0;

    public Discord.Discord discord;

    /// <summary>
    /// Looked up the first time "School" loads and kept afterwards. The storyMode activity reads
    /// its notebook count.
    /// </summary>
    private GameControllerScript gameControllerInstance;
    private WarioWareScreen warioWareInstance;

    /// <summary>
    /// Once set it is never cleared, so for the rest of this object's life no SDK call is made.
    /// </summary>
    bool cantConnect = false;

    void Awake()
    {
        // persist between scenes
        DontDestroyOnLoad(gameObject);

        try
        {
            // With NoRequireDiscord, failing to reach Discord shows up as the exception caught
            // below, which logs a warning and marks the manager as unusable.
            discord = new Discord.Discord(DiscordApplicationId, (ulong)CreateFlags.NoRequireDiscord);

            // Set a default, safe activity
            ChangeActivity("saveSelect");
        }
        catch (System.Exception e)
        {
            Debug.LogWarning($"discord not available: {e.Message}");
            cantConnect = true;
        }
    }

    /// <summary>
    /// Called from elsewhere to cache the microgame screen and refresh the story activity, so
    /// endless mode can show the microgame count straight away.
    /// </summary>
    public void GetWario()
    {
        warioWareInstance = FindObjectOfType<WarioWareScreen>();
        ChangeActivity("storyMode");
    }

    void Start()
    {
        // Listen for scene changes
        SceneManager.sceneLoaded += OnSceneLoaded;
    }

    public void ChangeActivity(string newActivity)
    {
        // abort can't connect to discord or discord dosn't exist
        if (cantConnect || discord == null)
        {
            return;
        }
        try
        {
            var activityManager = discord.GetActivityManager();

            Activity activity = new Activity
            {
                // placeholder activity that does nothing
                State = "hi",
                Details = "ball test",
            };

            switch (newActivity)
            {
                case "testLmao":
                    activity = new Activity
                    {
                        State = "hi",
                        Details = "testing test",
                    };
                    break;
                case "testLmao2":
                    activity = new Activity
                    {
                        State = "hi 2",
                        Details = "testing test 2",
                    };
                    break;

                case "saveSelect":
                    activity = new Activity
                    {
                        Details = "Selecting a save...",
                        Assets =
                        {
                            LargeImage = "rpc_default"
                        }
                    };
                    break;

                case "mainMenu":
                    activity = new Activity
                    {
                        Details = "In the Menus...",
                        Assets =
                        {
                            LargeImage = "rpc_default"
                        }
                    };
                    break;

                case "storyMode":

                    // big image
                    string bigImage = "";

                    // Chooses the large image: "endless" and "harry" have their own images, while
                    // "training" and any other mode use the story image.
                    switch (PlayerPrefs.GetString("CurrentMode"))
                    {
                        case "endless":
                            bigImage = "rpc_endless";
                            break;
                        case "harry":
                            bigImage = "rpc_harry";
                            break;
                        case "training":
                            bigImage = "rpc_story";
                            break;
                        default:
                            bigImage = "rpc_story";
                            break;
                    }

                    // notebooks
                    string notebooksAmount = "";

                    // Every mode except "legacyEndless" shows the count out of 10, for example
                    // "Notebooks: 4/10". legacyEndless shows just "Notebooks: 4".
                    if (PlayerPrefs.GetString("CurrentMode") != "legacyEndless")
                    {
                        notebooksAmount = "/10";
                    }

                    activity = new Activity
                    {
                        
                        State = "Notebooks: " + gameControllerInstance.notebooks + notebooksAmount,
                        Details = PlayerPrefs.GetString("CurrentMode").ToUpper()[0] + PlayerPrefs.GetString("CurrentMode").Substring(1, PlayerPrefs.GetString("CurrentMode").Length - 1) + " Mode",
                        Assets =
                        {
                            LargeImage = bigImage
                        }
                    };

                    // In endless mode the state line shows the microgame count instead, reading 0
                    // until GetWario has found a WarioWareScreen.
                    if (PlayerPrefs.GetString("CurrentMode") == "endless")
                    {
                        if (warioWareInstance == null)
                        {
                            activity.State = "Microgames: 0";
                        }
                        else { activity.State = "Microgames: " + warioWareInstance.gameNum; }
                    }

                    break;

                default:
                    activity = new Activity
                    {
                        State = "if you're seeing this,",
                        Details = "i missed up somehow",
                        Assets =
                        {
                            LargeImage = "rpc_default"
                        }
                    };
                    break;

            }

            // The callback logs whatever the result is. It only fires from RunCallbacks in Update.
            activityManager.UpdateActivity(activity, (res) =>
            {
                Debug.Log("discord updated");
            });
        }
        catch (Exception e)
        {
            // Any failure while building or sending the activity permanently turns off the Discord
            // integration for this object.
            Debug.LogWarning("failed to update Discord activity: " + e.Message);
            cantConnect = true;
        }
    }

    void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        // Scene names must match exactly. Scenes not listed here show the "testLmao2" activity.
        switch (scene.name)
        {
            case "SaveSelect":
                ChangeActivity("saveSelect");
                break;
            case "MainMenu":
                ChangeActivity("mainMenu");
                break;
            case "School":
                // Looked up only while the cached reference is null. After that, the same
                // reference is reused on later loads of "School".
                if (gameControllerInstance == null)
                {
                    gameControllerInstance = FindObjectOfType<GameControllerScript>();
                }
                ChangeActivity("storyMode");
                break;
            default:
                ChangeActivity("testLmao2");
                break;
        }
    }

    void OnDisable()
    {
        // Disposal is skipped after a failure, because every SDK call has already stopped by then.
        if (discord != null && !cantConnect)
        {
            try
            {
                discord.Dispose();
            }
            catch (System.Exception e)
            {
                Debug.LogWarning($"discord disposal error: {e.Message}");
            }
        }
    }

    void Update()
    {
        if (!cantConnect && discord != null)
        {
            try
            {
                // Must be called every frame so that queued SDK work, such as the UpdateActivity
                // callback, actually runs.
                discord.RunCallbacks();
            }
            catch (System.Exception e)
            {
                Debug.LogWarning($"discord callback failed: {e.Message}");
                cantConnect = true; // One error to rule them all
            }
        }
    }
}

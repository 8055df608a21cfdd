/*
 * Runs a series of microgames to a musical beat, switching between two phases on gameCreated.
 * Between games, Update counts beats from bpm. At fixed beat numbers it plays cues, shows the next
 * game's instruction and input icon, zooms in and instantiates the next MicroGameBase prefab.
 * During a game it counts down from that game's timeLeft, ticks on the last beats, ends the game
 * and calls Result. Result scores the game, angers Baldi on failure and advances gameNum. Endless
 * mode grows the list by one random game per round and ends after three lost lives. Other modes
 * play a shuffled list, and failures afterwards raise gc.thinkPadBPM and start spoop mode.
 */
using DG.Tweening;
using System.Collections.Generic;
using System.Linq;
using Cinemachine;
using TMPro;
using Taldi.Trophy;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class WarioWareScreen : MonoBehaviour
{
    [Header("Scripts")]
    public GameControllerScript gc;

    public BaldiScript baldiScript;

    public Vector3 playerPosition;

    [Header("Micro Games")]
    public Transform microGameArea;

    /// <summary>
    /// gamesToScramble feeds the shuffled list in non-endless modes and allMicroGames is the pool
    /// for endless picks. microGames is the list actually played, indexed by gameNum.
    /// </summary>
    public List<MicroGameBase> gamesToScramble;
    public List<MicroGameBase> microGames;
    public List<MicroGameBase> allMicroGames;

    public MicroGameBase horse;
    MicroGameBase CurrentGame;

    public TMP_Text gameInstruction;

    public int gameNum;

    public int sucessfulGames;
    public int failedGames;

    public bool gameCreated;

    /// <summary>
    /// gameTimer holds the seconds until the next in-game beat. gameBeat is the number of beats
    /// left in the running game, set to 99 between games.
    /// </summary>
    public float gameTimer;
    public float gameBeat;

    public float speed;

    [Header("Audio")]
    public float bpm = 140f;

    [Header("Results")]
    public RawImage[] result;
    public Texture correct;
    public Texture incorrect;

    /// <summary>
    /// Lives only count down in endless mode, and Result also uses lives as an index into result.
    /// </summary>
    public int lives = 3;


    public TMP_Text resultText;

    [Header("Misc Images")]
    public RectTransform entireScreen;
    public CinemachineVirtualCamera microGameCam;

    public GameObject playerHud;

    public float scaleAmount;

    Vector3 origin;
    public Vector3 targetPos;

    public Image taldiFeed;
    public Animator baldiFeed;

    public GameObject[] iconObjects;

    /// <summary>
    /// beat counts beats since its last reset, and every between-game step is keyed to its value.
    /// </summary>
    public float beatTimer;
    public int beat;
    public float beatLength;

    public AudioClip intro;
    public AudioClip transition;
    public AudioClip win;
    public AudioClip lose;
    public AudioClip speedUp;
    public AudioClip complete;
    public AudioClip tick;
    public AudioClip timesUp;
    public AudioClip[] tal_praises;
    AudioSource audioDevice;
    public AudioSource taldiAud;

    public bool paused;
    public GameObject pauseIndicator;
    public AudioClip pauseSound;
    

    [Header("Endless")]

    public bool endlessSpeedingUp = false;

    public AudioClip death;

    public bool gameOver = false;

    public TMP_Text microgamesText;

    void Start()
    {
        if (gc.spoopMode)
        {
            taldiFeed.gameObject.SetActive(false);
        }

        // Both objects are found by name, so the scene must contain them. The player HUD stays
        // hidden until the series ends.
        microGameArea = GameObject.Find("MicroGameArea").transform;
        playerHud = GameObject.Find("Master HUD");
        playerHud.SetActive(false);

        bpm = gc.thinkPadBPM;
        audioDevice = GetComponent<AudioSource>();

        audioDevice.PlayOneShot(intro);

        // The pitch is the ratio to 140 bpm; 150 bpm gives 150/140 ≈ 1.071. The same ratio is
        // later passed to each game as CurrentGame.bpm.
        audioDevice.pitch = bpm / 140f;

        // beatLength is set only here and is read only by the tweens, so later bpm changes do not
        // alter tween durations.
        beatLength = 60f / bpm;

        gc.ActivateLearningGame();

        if (gc.mode == "endless")
        {
            microgamesText.gameObject.SetActive(true);
            // Endless mode starts with three games so that gameNum < Count - 1 holds, and all
            // three result images start as lives.
            RandomMicroGame(3);
            result[0].texture = correct;
            result[1].texture = correct;
            result[2].texture = correct;
        }
        else
        {
            microGames = ShuffleList(gamesToScramble);
        }
    }

    void Update()
    {
        if (!gameCreated)
        {

            if (Input.GetButtonDown("Pause"))
            {
                TogglePause();
            }

            if (!paused)
            {
                // Uses scaled time and stops while paused. The DOTween calls use SetUpdate(true),
                // so they keep running regardless.
                beatTimer -= Time.deltaTime;

            }

            baldiFeed.SetBool("talking", taldiAud.isPlaying);

            if (beatTimer <= 0f)
            {

                beat++;

                beatTimer = 60f / bpm;
                // Triggers on games 5, 10, 15 and so on, since gameNum > 1 excludes game 0. The
                // flag shifts the schedule by eight beats: instruction at 13 instead of 5, zoom at
                // 16 instead of 8, spawn at 17 instead of 9.
                if (((gameNum % 5) == 0) && gameNum > 1 && (beat == 5))
                {
                    endlessSpeedingUp = true;
                    PlaySoundClip(speedUp);
                    gameInstruction.text = "Speed up!";
                    gameInstruction.gameObject.SetActive(true);

                    
                }

                // Games play while gameNum < Count - 1. With four shuffled games, games 0, 1 and 2
                // are played and then the wrap-up branch below runs.
                if (gameNum < microGames.Count - 1)
                {
                    if ((beat == 5 && !endlessSpeedingUp) || beat == 13)
                    {
                        if (lives > 0 && !gameOver)
                        {
                            // A pending speed-up raises bpm by 2.5% here, so 140 becomes 143.5
                            // with pitch 1.025. Clearing the flag does not affect the beat 16 and
                            // 17 checks, because those match on beat alone.
                            if (endlessSpeedingUp)
                            {
                                bpm *= 1.025f;
                                audioDevice.pitch = (bpm / 140f);
                                endlessSpeedingUp = false;
                            }
                            PlaySoundClip(transition);
                            gameInstruction.text = microGames[gameNum].instruction;
                            gameInstruction.gameObject.SetActive(true);

                            GetIcon(microGames[gameNum].microgameType);

                            iconObjects[0].transform.parent.gameObject.SetActive(true);
                        }
                    }

                    // Result resets beat to 0 when the last life goes, so the death sound plays
                    // five beats later and the main menu loads at beat 17, both counted at the
                    // restored 140 bpm.
                    if (lives == 0)
                    {
                        if (!gameOver)
                        {
                            bpm = 140f;
                            audioDevice.pitch = 1f;
                            PlaySoundClip(lose);
                            gameOver = true;
                        }
                        if (beat == 5)
                        {
                            PlaySoundClip(death);
                            // Only a better run replaces the saved best, but the save is written
                            // either way.
                            if (gameNum > gc.currentSave.Data.highestMicroGame)
                            {
                                gc.currentSave.Data.highestMicroGame = gameNum;
                            }
                            gc.currentSave.Save();
                        }

                        if (beat == 17)
                        {
                            SceneManager.LoadScene("MainMenu");
                        }
                        
                    }

                    if ((beat == 8 && !endlessSpeedingUp) || beat == 16)
                    {
                        gameInstruction.gameObject.SetActive(false);
                        iconObjects[0].transform.parent.gameObject.SetActive(false);
                    }

                    if ((beat == 9 && !endlessSpeedingUp) || beat == 17)
                    {
                        if (!gameOver)
                        {
                            // Resetting beat ends the between-game count. This is skipped after
                            // game over, so beat keeps climbing toward 17.
                            beatTimer = 0;
                            beat = 0;
                            CurrentGame = Instantiate(microGames[gameNum], microGameArea.position, Quaternion.Euler(Vector3.zero));

                            if (gameNum == 2)
                            {
                                // The third game is special in non-endless modes with at least two
                                // notebooks, or in legacyEndless with exactly two.
                                if ((gc.notebooks >= 2 && gc.mode != "endless" && gc.mode != "legacyEndless") || (gc.mode == "legacyEndless" && gc.notebooks == 2))
                                {
                                    // The integer Random.Range(1, 100) returns 1 to 99. In 98 of
                                    // 99 cases the game is marked impossible, and on a 1 it is
                                    // swapped for horse.
                                    if (Random.Range(1, 100) != 1)
                                    {
                                        CurrentGame.impossible = true;
                                    }
                                    else
                                    {
                                        Destroy(CurrentGame.gameObject);
                                        // horse is instantiated at its prefab position, not at
                                        // microGameArea. Its length still comes from
                                        // microGames[gameNum].timeLeft below.
                                        CurrentGame = Instantiate(horse);
                                    }

                                }
                            }

                            CurrentGame.bpm = bpm / 140f;

                            gameBeat = microGames[gameNum].timeLeft;

                            gameCreated = true;

                            // Starting at 0 makes the first in-game beat fire on the next frame.
                            gameTimer = 0;
                        }
                    }

                    if (((beat == 8 && !endlessSpeedingUp) || beat == 16) && !gameOver)
                    {
                        
                        ZoomIn();
                    }
                    else if (gameNum == 0)
                    {
                        // A scale pulse fires on every beat tick: beats 1 to 7 before the first
                        // game, and from beat 3 until the zoom before later games.
                        if (beat <= 7)
                        {
                            ResizeScreen(scaleAmount);
                        }
                        
                    }
                    else if (gameNum > 0)
                    {
                        if (beat > 2)
                        {
                            ResizeScreen(scaleAmount);
                        }
                    }
                }
                else
                {

                    // Wrap-up after the last game: the HUD returns and the outcome depends on
                    // whether any game failed.
                    if (beat > 2)
                    {
                        ResizeScreen(scaleAmount);
                    }
                    playerHud.SetActive(true);

                    if (failedGames == 0)
                    {
                        if (beat == 5)
                        {
                            PlaySoundClip(complete);
                        }

                        if (beat == 17)
                        {
                            gc.DeactivateLearningGame(gameObject);
                        }
                    }
                    else
                    {
                        if (beat == 5)
                        {
                            PlaySoundClip(speedUp);
                            gameInstruction.text = "Speed up!";
                            gameInstruction.gameObject.SetActive(true);
                        }
                        if (beat == 13)
                        {
                            PlaySoundClip(complete);
                        }

                        if (beat == 25)
                        {
                            // The penalty applies at beat 25. One failure adds 5 to thinkPadBPM
                            // and two add 10. Three or more multiply it by 1.5, call Hear on Baldi
                            // if he is active, and count a failed notebook.
                            if (failedGames < 3)
                            {
                                gc.thinkPadBPM += 5 * failedGames;
                            }
                            else
                            {
                                gc.thinkPadBPM *= 1.5f;
                                if (baldiScript.isActiveAndEnabled)
                                {
                                    baldiScript.Hear(playerPosition, 7);
                                }
                                gc.failedNotebooks++;
                            }

                            if (!gc.spoopMode)
                            {
                                gc.ActivateSpoopMode();
                            }

                            
                            if (failedGames <= 0 && gc.mode == "legacyEndless")
                            {
                                
                                baldiScript.GetAngry(-1f);
                            }
                            
                            System.GC.Collect();
                            
                            gc.DeactivateLearningGame(gameObject);

                            microGameCam.Priority = 9;

                            // Jumping beat to 99 means no beat-numbered step in this branch can
                            // match again.
                            beat = 99;
                        }
                    }
                }
            }
        }
        else
        {
            // In-game phase: the beat screen stays hidden while the game is on.
            gameTimer -= Time.deltaTime;

            entireScreen.gameObject.SetActive(false);


            // A game with timeLeft 8 fires at spawn (7 left), then once per beat: silent through
            // 4, ticks at 3, 2 and 1, times-up at 0, and ends at -1. It ends eight beats after
            // spawning.
            if (gameTimer <= 0f)
            {
                CurrentGame.OnMusicBeat();
                gameBeat--;

                gameTimer = 60f / bpm;

                if (gameBeat < 4 && gameBeat > 0)
                {
                    audioDevice.PlayOneShot(tick);
                }
                else if (gameBeat == 0)
                {
                    audioDevice.PlayOneShot(timesUp);
                }
                else if (gameBeat < 0)
                {
                    

                    CurrentGame.OnGameEnd();

                    entireScreen.gameObject.SetActive(true);

                    // Parks the countdown and hands control back to the between-game phase, with
                    // beat counted from 0 again.
                    gameBeat = 99f;

                    beat = 0;
                    gameCreated = false;

                    ZoomOut();

                    Result();
                }
            }
        }

        
    }

    /// <summary>
    /// Pause is only read between games. It freezes beatTimer and pauses audioDevice, but not
    /// taldiAud or Time.timeScale.
    /// </summary>
    void TogglePause()
    {
        paused = !paused;
        pauseIndicator.SetActive(paused);

        if (paused == true)
        {
            audioDevice.Pause();        
        }
        else
        {
            audioDevice.UnPause();
        }
    }

    /// <summary>
    /// Picks with replacement, so repeats are possible. The integer Random.Range excludes the upper
    /// bound, so every index is valid.
    /// </summary>
    void RandomMicroGame(int amount)
    {
        for (int i = 0; i < amount; i++)
        {
            int randomGame = Random.Range(0, allMicroGames.Count);
            microGames.Add(allMicroGames[randomGame]);
        }
    }

    void PlaySoundClip(AudioClip aud)
    {
        // After Stop, the second check always passes. The cue is set as the clip, so it replaces
        // the current clip, unlike the PlayOneShot sounds elsewhere.
        if (audioDevice.isPlaying == true)
        {
            audioDevice.Stop();
        }
                
        if (audioDevice.isPlaying == false)
        {
            audioDevice.clip = aud;
            audioDevice.Play();
        }

        
    }

    void ResizeScreen(float size, bool move = false)
    {
        // Snaps the screen to the given size, then eases back to 1 over one beat, which makes it
        // pulse in time.
        entireScreen.DOScale(size, 0f).SetUpdate(true);

        entireScreen.DOScale(1f, beatLength).SetUpdate(true).SetEase(Ease.OutQuint);
    }

    void ZoomIn()
    {
        entireScreen.DOAnchorPos(new Vector2(0, -15), 0f).SetUpdate(true);

        
        // Takes 80% of a beat, so the zoom finishes before the spawn beat arrives.
        entireScreen.DOScale(10f, beatLength * 0.80f).SetUpdate(true).SetEase(Ease.InQuint);

        entireScreen.DOAnchorPos(new Vector2(-500f, -510f), beatLength * 0.80f).SetUpdate(true).SetEase(Ease.InQuint);
    }

    void ZoomOut()
    {
        // Starts halfway along the ZoomIn path (5× scale, half the offset), then eases back to the
        // resting position and scale over one beat.
        entireScreen.DOAnchorPos(new Vector2(-250f, -255f), 0f).SetUpdate(true);

        entireScreen.DOScale(5f, 0f).SetUpdate(true);


        entireScreen.DOAnchorPos(new Vector2(0, -15), beatLength).SetUpdate(true).SetEase(Ease.OutCirc);
        entireScreen.DOScale(1f, beatLength).SetUpdate(true).SetEase(Ease.OutCirc);
    }

    void Result()
    {
        // An impossible game always counts as a failure, even when its success flag is set.
        if (CurrentGame.success && !CurrentGame.impossible)
        {
            if (gc.mode != "endless")
            {
                result[gameNum].texture = correct;
            }

            audioDevice.PlayOneShot(win);

            taldiAud.clip = tal_praises[UnityEngine.Random.Range(0, tal_praises.Length)];
            taldiAud.Play();

            sucessfulGames++;
        }
        else
        {
            if (gc.mode != "endless")
            {
                result[gameNum].texture = incorrect;
            }
            else
            {
                // lives is decremented before use, so the first loss marks result[2], then
                // result[1], then result[0].
                lives--;
                result[lives].texture = incorrect;
            }
            
            audioDevice.PlayOneShot(lose);

            failedGames++;

            baldiFeed.SetTrigger("angry");

            if (gc.mode == "story" || gc.mode == "harry")
            {
                // In story and harry modes, only a failed third game angers Baldi fully, while
                // other failures anger him temporarily. Every other mode uses the full 0.8 for all
                // failures.
                if (gameNum == 2)
                {
                    baldiScript.GetAngry(0.8f);
                }
                else
                {
                    baldiScript.GetTempAngry(0.25f);
                }
            }
            else
            {
                baldiScript.GetAngry(0.8f);
            }
            
        }
        Debug.Log(CurrentGame.success);
        Destroy(CurrentGame.gameObject);
        gameNum++;
        microgamesText.text = gameNum.ToString();
        // Uses exact counts, and since gameNum rises by one per game, each trophy is unlocked at
        // most once per run.
        if (gameNum == 50)
        {
            TrophyController.Unlock(Trophy.MicroFanatic);
        }
        else if (gameNum == 100)
        {
            TrophyController.Unlock(Trophy.MicroManiac);
        }
        else if (gameNum == 150)
        {
            TrophyController.Unlock(Trophy.PleaseStop);
        }

        if (gc.mode == "endless")
        {
            
            // Adding one game per round keeps the endless list ahead of gameNum, so the
            // game-playing branch keeps running.
            RandomMicroGame(1);

            if (gc.discordManager != null)
            {
                gc.discordManager.ChangeActivity("storyMode");
            }
        }
    }

    /// <summary>
    /// Maps the input type to an icon index from 0 to 5 and shows only that icon. A type not listed
    /// throws ArgumentException, and an index beyond iconObjects hides every icon.
    /// </summary>
    void GetIcon(MicroGameBase.MicrogameTypes gameType)
    {

        int num;
        switch (gameType)
        {
            case MicroGameBase.MicrogameTypes.Mouse:
                {
                    num = 0;
                    break;
                }

            case MicroGameBase.MicrogameTypes.Arrows:
                {
                    num = 1;
                    break;
                }

            case MicroGameBase.MicrogameTypes.Keyboard:
                {
                    num = 2;
                    break;
                }
            
            case MicroGameBase.MicrogameTypes.Spacebar:
                {
                    num = 3;
                    break;
                }

            case MicroGameBase.MicrogameTypes.ArrowsUD:
                {
                    num = 4;
                    break;
                }

            case MicroGameBase.MicrogameTypes.Numbers:
                {
                    num = 5;
                    break;
                }

            default:
                throw new System.ArgumentException(gameType.ToString() + " doesnt exist");
        }

        for (int i = 0; i < iconObjects.Length; i++)
        {
            if (i == num)
            {
                iconObjects[i].SetActive(true);
            }
            else
            {
                iconObjects[i].SetActive(false);
            }
        }
    }

    /// <summary>
    /// Sorts by a random key and returns a new list, leaving the source list in its original order.
    /// </summary>
    static List<T> ShuffleList<T>(List<T> list)
    {
        System.Random random = new System.Random();
        return list.OrderBy(x => random.Next()).ToList();
    }
}

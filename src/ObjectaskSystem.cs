/*
 * Runs a full-screen task board. On start it hides NPCs, plays a TV-on sound, and fades the screen
 * to black and back while showing a mark for each completed task, then loops the main theme. While
 * the player is in the board and no intro runs, Update turns single key presses into one-cell
 * cursor steps on a 3x3 grid and opens an animated explanation for an unfinished task. Once every
 * task is done, the centre cell instead starts a scripted sequence that ends by loading the
 * "Secret" scene. Escape fades out, restores NPCs and player control, and destroys this object
 * when the last fade ends. Fades and the music fade-out run on timers advanced in Update, and the
 * coroutines only set their targets.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Cinemachine;
public class ObjectaskSystem : MonoBehaviour
{
    public GameControllerScript gc;
    public PlayerScript player;
    /// <summary>
    /// GetComponents order decides the roles: element 0 is used as sfx and element 1 as music, so
    /// the object needs at least two AudioSources.
    /// </summary>
    private protected AudioSource[] audioDevice;
    
    [Header("Main Parameters")]
    public Vector2 selectCoordinate;
    /// <summary>
    /// Indexed 0..7 in the same order as CheckSelection and the gc task flags. An active element
    /// marks a completed task.
    /// </summary>
    public GameObject[] tasks;
    public GameObject entireScreen;
    /// <summary>
    /// False while an explanation is opening or shown, which blocks cursor moves, selection and
    /// Escape.
    /// </summary>
    bool canMove;
    public GameObject help;

    [Header("Sprites & Animations")]
    public GameObject objectask;
    public Sprite[] taskExplanations;
    public Sprite[] taskAnimation;
    /// <summary>
    /// Set only after the opening animation finishes, so Z/Return closes only a fully shown
    /// explanation.
    /// </summary>
    public bool open;
    /// <summary>
    /// While true, Update ignores all board input. OpenObjectasks clears it once the board is
    /// ready, and the centre-cell sequence sets it again.
    /// </summary>
    public bool intro;
    /// <summary>
    /// Tells the fade code to destroy this object when the next fade-out finishes.
    /// </summary>
    public bool exiting;
    public Image cursor;
    public Image fader;
    public Image screen;
    public float timer;
    public float fadeTime;
    bool fade;
    bool fadeIn;
    bool fadeOut;
    /// <summary>
    /// musicTime is the fade-out length and musicTimer the time elapsed. With both at 0, no music
    /// fade runs.
    /// </summary>
    float musicTimer, musicTime;

    [Header("Harry Intro")]
    public bool harryIntro;
    public bool scrollUp;
    public float scrollTimer;
    public Image harryScreen;
    public Image whiteFlashMask;
    public Image whiteFlashTV;
    public Image gigaWhiteFlash;
    public Vector3 harryOriginPos;
    public Vector3 harryTargetPos;

    public AudioSource sfx => audioDevice[0];
    [Header("Audio")]
    public AudioClip openTask;
    public AudioClip unknownTask;
    public AudioClip moveCursor;
    public AudioClip mainTheme;
    public AudioClip mainThemeIntro;
    public AudioClip wilyIntroTheme;
    public AudioClip tvTurnOn;
    public AudioClip lightning;
    public AudioSource music => audioDevice[1];
    
    // Start is called before the first frame update
    void Start()
    {
        harryOriginPos = harryScreen.transform.localPosition;
        musicTime = 0;
        fade = false;
        canMove = true;
        // Must run before the coroutine below, whose first step plays through sfx.
        audioDevice = GetComponents<AudioSource>();
        gc.DeactivateNPCs();
        StartCoroutine(OpenObjectasks());
    }

    /// <summary>
    /// Delay in unscaled seconds before cursor input is accepted. UpdateSelectionVector resets it
    /// to 0.05 after every move.
    /// </summary>
    public float kys = 0.05f;
    int KillYourself(bool diedieidie4diei)
    {
        if (!diedieidie4diei)
            return 0;
        else
            return 1;
    }

    // Update is called once per frame
    void Update()
    {
        if (!intro && player.inObjectasks)
        {
            // The axis value is multiplied by KillYourself's 0 or 1, so it counts only on the
            // frame a direction key goes down. Holding a key moves the cursor one cell, not one
            // cell per frame.
            float horizontalStrafe = Input.GetAxisRaw("Strafe") * KillYourself(Input.GetKeyDown(KeyCode.A) || Input.GetKeyDown(KeyCode.D) || Input.GetKeyDown(KeyCode.LeftArrow) || Input.GetKeyDown(KeyCode.RightArrow));
            float verticalStrafe = Input.GetAxisRaw("Forward") * KillYourself(Input.GetKeyDown(KeyCode.W) || Input.GetKeyDown(KeyCode.S) || Input.GetKeyDown(KeyCode.UpArrow) || Input.GetKeyDown(KeyCode.DownArrow));
            if (canMove)
            {
                    // Presses that land while kys is still counting down are dropped, not queued.
                    if (kys > 0)
                    {
                        kys -= Time.unscaledDeltaTime;
                    }
                    else
                    {
                        UpdateSelectionVector(new Vector2(horizontalStrafe, verticalStrafe));
                    }

                if (Input.GetKeyDown(KeyCode.Z) || Input.GetKeyDown(KeyCode.Return))
                {
                    if (!gc.allTasksDone)
                    {
                        // The centre cell and finished tasks are skipped, so only an unfinished
                        // task opens an explanation. canMove is cleared at once so the animation
                        // cannot be started twice.
                        if (selectCoordinate != new Vector2(0, 0) && CheckTaskStatus(CheckSelection(selectCoordinate)) == false)
                        {
                            PlaySound(openTask);
                            StartCoroutine(OpenExplanation(CheckSelection(selectCoordinate)));
                            canMove = false;
                        }
                    }
                    else
                    {
                        // After all tasks are done, only the centre cell reacts, and only while
                        // the save has not unlocked Harry mode. Setting intro shuts off board
                        // input for the rest of the sequence.
                        if (selectCoordinate == new Vector2(0, 0) && gc.currentSave.Data.harryModeUnlocked == false)
                        {
                            intro = true;
                            harryIntro = true;
                            music.Stop();
                            PlaySound(unknownTask);
                            StartCoroutine(PlayHarryIntro());
                        }
                    }
                }
                if (Input.GetKeyDown(KeyCode.Escape))
                {
                    // Exiting is possible only while canMove is true, so not while an explanation
                    // is shown.
                    StartCoroutine(CloseObjectasks());
                    intro = false;
                    exiting = true;
                }
            }
            else
            {
                if (Input.GetKeyDown(KeyCode.Z) || Input.GetKeyDown(KeyCode.Return))
                {
                    // close explanation when it's open
                    if (open)
                    {
                        StartCoroutine(CloseExplanation());
                    }
                }
            }
        }

        if (scrollUp)
        {
            float duration = 9.5f;
            scrollTimer += Time.deltaTime;
            if (scrollTimer < duration)
            {
                // The lerp factor is scrollTimer / 9.5 / 4.25, so it never exceeds about 0.235.
                // After the full 9.5 seconds the screen has moved roughly 23.5% of the way from
                // harryOriginPos to harryTargetPos, with x and z forced to 0.
                float playerYpos = Mathf.Lerp(harryOriginPos.y, harryTargetPos.y, 0 + (scrollTimer / duration / 4.25f));
                harryScreen.transform.localPosition = new Vector3(0, playerYpos, 0);
            }
            else
            {
                scrollUp = false;
            }
        }
        
        // Runs only after MusicFadeOut sets musicTime, and volume falls linearly. For example,
        // with musicTime 1.25 the volume after 0.5 s is 1 - 0.5/1.25 = 0.6. Updates stop once
        // musicTimer reaches musicTime.
        if (musicTimer < musicTime)
        {
            musicTimer += Time.deltaTime;
            music.volume = 1 - musicTimer * (1/musicTime);
        }

        #region Fading
        // fader is a black overlay. A fade-in raises its alpha from 0 to 1 over fadeTime, and a
        // fade-out lowers it back to 0.
        if (fade)
        {
            timer += Time.deltaTime;

            if (timer <= fadeTime)
            {
                if (fadeIn)
                {
                    fader.color = new Color(0, 0, 0, timer * (1 / fadeTime));
                }
                else
                {
                    fader.color = new Color(0, 0, 0, 1 - timer * (1 / fadeTime));
                }

            }
            else
            {
                // Destroy happens only at the end of a fade-out while exiting, so the fade-in that
                // begins closing does not trigger it. Resetting timer here is what lets the next
                // FadeIn or FadeOut start from zero, since those methods leave timer unchanged.
                if (timer > fadeTime && exiting && !fadeIn)
                {
                    Destroy(gameObject);
                }
                fade = false;
                timer = 0;
            }
        }
        #endregion
    }

    void SetImageAlpha(float alpha)
    {
        cursor.color = new Color(1f, 1f, 1f, alpha);
        screen.color = new Color(1f, 1f, 1f, alpha);
    }

    /// <summary>
    /// The three-argument Color keeps alpha at 1, so the value sets grey brightness (1 white, 0
    /// black) rather than transparency.
    /// </summary>
    void SetWhiteFlashBG(Image type, float alpha)
    {
        type.color = new Color(alpha, alpha, alpha);
    }

    /// <summary>
    /// Fades cursor and screen out in quarter steps 1/3 s apart, hides all task marks, and starts
    /// the scroll and theme. About 12 s later it plays lightning, gives whiteFlashMask four
    /// brightness steps, then turns on the TV and full-screen flashes.
    /// </summary>
    IEnumerator PlayHarryIntro()
    {
        help.SetActive(false);
        yield return new WaitForSeconds(1f);
        SetImageAlpha(3f/4f);
        yield return new WaitForSeconds(1f/3f);
        SetImageAlpha(1f/2f);
        yield return new WaitForSeconds(1f/3f);
        SetImageAlpha(1f/4f);
        yield return new WaitForSeconds(1f/3f);
        SetImageAlpha(0f);
        for (int i = 0; i < tasks.Length; i++)
        {
            tasks[i].SetActive(false);
        }
        yield return new WaitForSeconds(0.75f);
        scrollUp = true;
        PlaySound(wilyIntroTheme);
        yield return new WaitForSeconds(12f);
        PlaySound(lightning);
        yield return new WaitForSeconds(0.17f);
        SetWhiteFlashBG(whiteFlashMask, 1f);
        yield return new WaitForSeconds(0.33f);
        SetWhiteFlashBG(whiteFlashMask, 2f/3f);
        yield return new WaitForSeconds(0.14f);
        SetWhiteFlashBG(whiteFlashMask, 1f / 3f);
        yield return new WaitForSeconds(0.36f);
        SetWhiteFlashBG(whiteFlashMask, 0f);
        yield return new WaitForSeconds(0.43f);
        SetWhiteFlashBG(whiteFlashMask, 1f);
        yield return new WaitForSeconds(0.33f);
        whiteFlashTV.gameObject.SetActive(true);
        yield return new WaitForSeconds(0.14f);
        gigaWhiteFlash.gameObject.SetActive(true);
        // Brightness drops by one third per second of frame time, so the flash goes from white to
        // black in about 3 seconds.
        for(float i = 1f; i > 0f; i-=(Time.deltaTime * (1f/3f)))
        {
            gigaWhiteFlash.color = new Color(i, i, i, 1f);
            yield return null;
        }
        yield return new WaitForSeconds(1f);

        SceneManager.LoadScene("Secret");
    }

    /// <summary>
    /// Plays taskAnimation backwards through index 3 - i, one frame every 0.1 s, then hides the
    /// panel and gives control back to the cursor.
    /// </summary>
    IEnumerator CloseExplanation(bool fastClose = false)
    {
        open = false;
        Image objectaskImg = objectask.GetComponent<Image>();
        objectaskImg.sprite = taskAnimation[3];
        for (int i = 0; i < taskAnimation.Length; i++)
        {
            objectaskImg.sprite = taskAnimation[3 - i];
            yield return new WaitForSeconds(0.1f);
        }
        objectask.SetActive(false);
        canMove = true;
    }

    /// <summary>
    /// Shows the panel and steps forward through taskAnimation at 0.1 s per frame. It then replaces
    /// the last frame with the explanation sprite for id and sets open.
    /// </summary>
    IEnumerator OpenExplanation(int id)
    {
        Image objectaskImg = objectask.GetComponent<Image>();
        objectask.SetActive(true);
        objectaskImg.sprite = taskAnimation[0];
        for (int i = 0; i < taskAnimation.Length; i++)
        {
            objectaskImg.sprite = taskAnimation[i];
            yield return new WaitForSeconds(0.1f);
        }
        objectaskImg.sprite = taskExplanations[id];
        open = true;
    }

    /// <summary>
    /// Maps the eight outer cells to 0..7 row by row from the top left, e.g. (-1,1)=0, (1,1)=2,
    /// (-1,0)=3, (1,0)=4, (1,-1)=7. Any other vector, including the centre (0,0), falls through to
    /// 0, which is why callers exclude the centre first.
    /// </summary>
    int CheckSelection(Vector2 selection)
    {
        int result = 0;

        if (selection.x == -1 && selection.y == 1)
        {
            result = 0;
        }
        if (selection.x == 0 && selection.y == 1)
        {
            result = 1;
        }
        if (selection.x == 1 && selection.y == 1)
        {
            result = 2;
        }
        if (selection.x == -1 && selection.y == 0)
        {
            result = 3;
        }
        if (selection.x == 1 && selection.y == 0)
        {
            result = 4;
        }
        if (selection.x == -1 && selection.y == -1)
        {
            result = 5;
        }
        if (selection.x == 0 && selection.y == -1)
        {
            result = 6;
        }
        if (selection.x == 1 && selection.y == -1)
        {
            result = 7;
        }

        return result;
    }

    /// <summary>
    /// Reads the gc flag that matches task. An index outside 0..7 matches nothing and returns
    /// false.
    /// </summary>
    bool CheckTaskStatus(int task)
    {
        bool done = false;

        if (gc.taxTask && task == 0)
        {
            done = true;
        }
        if (gc.sniperTask && task == 1)
        {
            done = true;
        }
        if (gc.marioTask && task == 2)
        {
            done = true;
        }
        if (gc.lastPlaceTask && task == 3)
        {
            done = true;
        }
        if (gc.bensonTask && task == 4)
        {
            done = true;
        }
        if (gc.taldiTask && task == 5)
        {
            done = true;
        }
        if (gc.mrBeastTask && task == 6)
        {
            done = true;
        }
        if (gc.AmberTask && task == 7)
        {
            done = true;
        }

        return done;
    }

    /// <summary>
    /// Stopping sfx first makes a new sound cut off the one in progress instead of layering over
    /// it.
    /// </summary>
    void PlaySound(AudioClip sound)
    {
        if (sfx.isPlaying)
            sfx.Stop();
        sfx.PlayOneShot(sound);
    }

    void UpdateSelectionVector(Vector2 move)
    {
        // A zero vector (no direction key down this frame) changes nothing, and the kys delay is
        // left as it is.
        if (move == new Vector2(0, 0)) return;
        kys = 0.05f;
        PlaySound(moveCursor);
        // Adding and then clamping each axis keeps the cursor on the board. At (1,0), a right
        // press gives (2,0), which is clamped back to (1,0), though the move sound still plays.
        selectCoordinate += move;
        if (selectCoordinate.x < -1)
        {
            selectCoordinate = new Vector2(-1, selectCoordinate.y);
        }
        if (selectCoordinate.x > 1)
        {
            selectCoordinate = new Vector2(1, selectCoordinate.y);
        }
        if (selectCoordinate.y < -1)
        {
            selectCoordinate = new Vector2(selectCoordinate.x, -1);
        }
        if (selectCoordinate.y > 1)
        {
            selectCoordinate = new Vector2(selectCoordinate.x, 1);
        }

        // Cells sit 100 units apart horizontally and 80 vertically, so (-1,1) places the cursor at
        // (-100, 80).
        cursor.transform.localPosition = new Vector3(selectCoordinate.x * 100, selectCoordinate.y * 80);
    }

    /// <summary>
    /// Each mark shows exactly when its task flag is set, using the same index order as
    /// CheckTaskStatus.
    /// </summary>
    void UpdateTaskStatuses()
    {
        tasks[0].SetActive(gc.taxTask);
        tasks[1].SetActive(gc.sniperTask);
        tasks[2].SetActive(gc.marioTask);
        tasks[3].SetActive(gc.lastPlaceTask);
        tasks[4].SetActive(gc.bensonTask);
        tasks[5].SetActive(gc.taldiTask);
        tasks[6].SetActive(gc.mrBeastTask);
        tasks[7].SetActive(gc.AmberTask);
    }

    /// <summary>
    /// Waits 2 s after the TV sound, fades to black, and updates the marks while the screen is
    /// black. It plays the theme intro, then 1.2 s later fades back in, loops mainTheme, shows the
    /// board and enables input.
    /// </summary>
    IEnumerator OpenObjectasks()
    {
        sfx.PlayOneShot(tvTurnOn);
        yield return new WaitForSeconds(2f);
        FadeIn(0.5f);
        UpdateTaskStatuses();
        music.PlayOneShot(mainThemeIntro);
        yield return new WaitForSeconds(1.2f);
        FadeOut(0.5f);
        music.clip = mainTheme;
        music.Play();
        entireScreen.SetActive(true);
        intro = false;
    }

    /// <summary>
    /// Fades to black and starts a 1.25 s music fade. After 1 s, while the screen is black, it
    /// gives back NPCs and player control and hides the board. It then fades out, and because
    /// exiting is set, the end of that fade destroys this object.
    /// </summary>
    IEnumerator CloseObjectasks()
    {
        FadeIn(0.5f);
        MusicFadeOut(1.25f);
        yield return new WaitForSeconds(1f);
        gc.ActivateNPCs();
        player.inObjectasks = false;
        FadeOut(0.5f);
        entireScreen.SetActive(false);
    }

    /// <summary>
    /// Only sets the length, and Update performs the fade. musicTimer is not reset here, but on the
    /// first call it is still 0, so the fade starts at full volume.
    /// </summary>
    void MusicFadeOut(float time)
    {
        musicTime = time;
        Debug.Log(time);
    }

    /// <summary>
    /// Starts a fade to black, and FadeOut below starts the reverse. Both rely on timer having been
    /// reset to 0 when the previous fade finished in Update.
    /// </summary>
    void FadeIn(float time)
    {
        fade = true;
        fadeTime = time;
        fadeIn = true;
    }

    void FadeOut(float time)
    {
        fade = true;
        fadeTime = time;
        fadeIn = false;
    }
}

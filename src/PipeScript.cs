/*
 * Runs one teleport pipe. A spawned pipe rises out of the floor, becomes active, and after
 * lifeTime seconds sinks and destroys itself, while the base pipe never ages. Standing in an
 * active pipe for waitTime seconds moves the player across. Spawned pipes lead to the object named
 * "BasePipe", and the base pipe leads to gc.spawnedPipe. Entering also updates save counters and
 * may complete objectasks or unlock a trophy.
 */
using UnityEngine;

public class PipeScript : MonoBehaviour
{
    [Header("Pipe Functions")]
    public float lifeTime;
    /// <summary>
    /// currentTime counts the seconds the player has stood inside the trigger, and waitTime is the
    /// threshold for teleporting.
    /// </summary>
    public float currentTime, waitTime = 1.5f;
    public bool active; 
    public float hitboxRadius;
    public CapsuleCollider hitbox;

    [Header("Positions")]
    public Transform basePipe;

    [Header("Flags")]
    public bool popupPipe;
    public bool isBasePipe;
    public bool spawningIn;

    [Header("Assets")]
    public PlayerScript player;
    public GameControllerScript gc;
    public SpriteRenderer sprite;
    public Sprite popUpSprite;

    [Header("Audio")]
    public AudioClip pipeSpawn;
    public AudioClip pipeDespawn;
    public AudioClip pipeEnter;
    AudioSource audioDevice;

    // Start is called before the first frame update
    void Start()
    {
        basePipe = GameObject.Find("BasePipe").transform;
        if (!isBasePipe)
        {
            spawningIn = true;
            // Spawned pipes start hidden at -3.4 and rise to -1.25 at 3 units per second, taking
            // about 0.72 s for the 2.15 units.
            sprite.transform.localPosition = new Vector3(0f, -3.4f);
        }
        
        player = FindObjectOfType<PlayerScript>();
        gc = FindObjectOfType<GameControllerScript>();

        audioDevice = GetComponent<AudioSource>();
        if (popupPipe)
        {
            sprite.sprite = popUpSprite;
        }
    }

    void OnTriggerStay(Collider other)
    {
        // Time accumulates only while this pipe is active, so a pipe that is still rising or
        // sinking never teleports.
        if (active && other.name == "Player")
        {
            if (currentTime < waitTime)
            {
                currentTime += Time.deltaTime;
            }
            else
            {
                // Popup pipes complete objectask 2 except in training mode, and this happens
                // before the player is moved.
                if (popupPipe && gc.mode != "training")
                {
                    gc.CompleteObjectask(2);
                }
                DownPipe();
            }
        }
    }

    void OnTriggerExit(Collider other)
    {
        // Any collider leaving resets the wait, not only the player.
        currentTime = 0f;
    }

    void Update()
    {
        // A timeScale of 0 freezes the pipe's lifetime and its rising and sinking.
        if (!isBasePipe && Time.timeScale != 0)
        {
            lifeTime -= Time.deltaTime;

            if (spawningIn && lifeTime > 0)
            {
                if (sprite.transform.localPosition.y < -1.25f)
                {
                    sprite.transform.localPosition += new Vector3(0, 3f, 0) * Time.deltaTime;
                }
                else
                {
                    sprite.transform.localPosition = new Vector3(0, -1.25f, 0);
                    active = true;
                    spawningIn = false;
                }
            }
            else if (!spawningIn && lifeTime <= 0)
            {
                active = false;
                // The despawn sound starts only when the source is idle, so it is not restarted
                // every frame while the pipe sinks.
                if (!audioDevice.isPlaying)
                {
                    audioDevice.PlayOneShot(pipeDespawn);
                }
                if (sprite.transform.localPosition.y > -3.4f)
                {
                    sprite.transform.localPosition -= new Vector3(0, 3f, 0) * Time.deltaTime;
                }
                else
                {
                    sprite.transform.localPosition = new Vector3(0, -1.25f, 0);
                    Destroy(gameObject);
                }
            }
        }
        // While player.gameOver is set, the trigger radius doubles, making pipes easier to reach.
        hitbox.radius = player.gameOver ? hitboxRadius * 2 : hitboxRadius;

    }

    public void DownPipe()
    {
        // With no target (the base pipe and no spawned pipe), the method returns before any
        // counter or sound changes.
        Vector3? targetPipePosition = GetTargetPipePosition();
        if (targetPipePosition == null)
        {
            return;
        }
        // Only x and z change, so the player keeps its height.
        player.transform.position = new Vector3(targetPipePosition.Value.x, player.transform.position.y, targetPipePosition.Value.z);
        gc.currentSave.Data.pipesUsed++;
        if (!gc.audioDevice.isPlaying)
        {
            gc.audioDevice.PlayOneShot(pipeEnter);
        }
        if (gc.taskScript.benson.playerFired == true)
        {
            Taldi.Trophy.TrophyController.Unlock(Taldi.Trophy.Trophy.BackupPlan);
        }
        // Entering any pipe during game over counts as an escape. Outside training it completes
        // objectask 5, and in every mode it clears the flag, stops gc's audio and increases
        // taldiEscapes.
        if (player.gameOver == true)
        {
            if (gc.mode != "training")
            {
                gc.CompleteObjectask(5);
            }
            player.gameOver = false;
            gc.audioDevice.Stop();
            gc.currentSave.Data.taldiEscapes++;
        }
    }

    /// <summary>
    /// Spawned pipes always lead to the base pipe. The base pipe leads to gc.spawnedPipe if one
    /// exists.
    /// </summary>
    private Vector3? GetTargetPipePosition()
    {
        if (!isBasePipe)
        {
            return basePipe.position;
        }
        if (gc.spawnedPipe != null)
        {
            return gc.spawnedPipe.position;
        }
        return null;
    }
    public void Kill()
    {
        Destroy(gameObject);
    }
}

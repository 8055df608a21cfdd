/*
 * Boss that chases the player with a NavMeshAgent, shoots arrows while it has line of sight, and
 * is hurt or healed by thrown projectiles. Each hit stuns it, raises the chase and player speeds
 * and retunes the two music loops, which Update resyncs when the stun ends. Update also runs the
 * death sequence once; it saves and then loads Results through BreatheNWin.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using Taldi.Trophy;

public class ChaserHarryScript : NPCBase
{
    #region Variables
    private bool db;
    #region Scripts & Objects
    //Scripts
    [Header("Core Variables")]
    public PlayerScript ps;
    public Transform player;
    public Transform wanderTarget;
    public AILocationSelectorScript wanderer;
    public float coolDown;
    public NavMeshAgent agent;
    public GameControllerScript gc;
    AudioSource bowSource;

    [Header("Harry")]
    public float stunTimer;
    public float blinkTimer;
    public float lavaTimer;
    public bool wasHealed;
    public bool refreshMusic;
    public MMXHealthScript healthBar;
    public ProjectileSpawnerScript projectileSpawner;
    public SpriteRenderer spriteRend;
    public Sprite[] harrySprites;

    public bool bossActive;
    public AudioClip ramble;
    public AudioClip rambleLmao;
    public AudioClip gg;
    public AudioSource audioSource;
    public float chaseSpeed;
    public float bowShotTimer = 1;
    public float bowRate = 1;
    public bool lmao;
    public bool dead;

    public int health;
    public int maxHealth;
    public int lastHitid;
    #endregion
    public GameObject arrowProjectile;
    #endregion

     #region Start & Update
    void Start()
    {
        bowSource = GetComponent<AudioSource>();
        bossActive = false;
    }

    void Update()
    {
        if (bossActive == true) {
            TargetPlayer();
            if (lmao) {
                bowRate = 0.8f;
            }
            // TargetPlayer sets agent.speed every frame, so this branch, which zeroes it, must
            // come after it to hold the boss still while stunned.
            if (stunTimer > 0) {
                refreshMusic = false;
                agent.speed = 0;
                stunTimer -= Time.deltaTime;
            } else {
                // refreshMusic makes the resync happen once per stun. The main loop is seeked to
                // the drums' position and tempo, which undoes the near-zero tempo set on a hit; at
                // health 2 or less it is left as it is.
                if (!refreshMusic) {
                    if (health > 2) {
                        gc.loopPlayerMain.Seek(gc.loopPlayerDrums.Ticks);
                        gc.loopPlayerMain.Tempo = gc.loopPlayerDrums.Tempo;
                    }
                    refreshMusic = true;
                }
                // Stops Blink on every frame without a stun and restores the normal sprite, so
                // blinking lasts only as long as the stun.
                StopAllCoroutines();
                wasHealed = false;
                if (!lmao) {
                    spriteRend.sprite = harrySprites[0];
                }
            }
            if (health <= 0 && !dead) {
                if (lmao) {
                    TrophyController.Unlock(Trophy.WillYouRememberMyName);
                    gc.gameOverSim = true;
                }
                TrophyController.Unlock(Trophy.GGWP);
                if (lastHitid == 8) {
                    TrophyController.Unlock(Trophy.ItWasMeantToBe);
                }
                // A 99-second stun keeps Update in the stunned branch, so StopAllCoroutines never
                // cancels BreatheNWin. The dead flag makes this block run once.
                stunTimer = 99;
                dead = true;
                ps.permaSprint = false;
                ps.infStamina = false;
                ps.runSpeed = 24;
                gc.loopPlayerMain.Stop();
                gc.loopPlayerDrums.Stop();
                gc.currentSave.Data.harryModeBeaten = true;
                gc.currentSave.Save();
                StartCoroutine(BreatheNWin());
            }
        }
    }

    public IEnumerator BreatheNWin() {
        if (lmao) {
            audioSource.PlayOneShot(gc.aud_buzzOg);
        } else {
            audioSource.PlayOneShot(gg);
        }
        gc.currentSave.Data.harrysKilled++;
        yield return new WaitForSeconds(5);
        SceneManager.LoadScene("Results");
    }

    void FixedUpdate() {
        if (bossActive && stunTimer <= 0) {
            Vector3 direction = gc.playerTransform.position - transform.position;
            // The ray starts two units up and ignores triggers. Only a first hit tagged Player
            // counts as line of sight, so anything in between blocks firing.
            if (Physics.Raycast(transform.position + (Vector3.up * 2),direction,out RaycastHit hit,Mathf.Infinity,769,QueryTriggerInteraction.Ignore) && hit.transform.tag == "Player") {
                db = true;
            } else {
                db = false;
            }
            if (db && bossActive == true) {
                if (bowShotTimer > 0) {
                    // The cooldown drains faster as health falls, at 2 minus health/32 per second.
                    // For example, health 32 gives 1, health 16 gives 1.5 and health 0 gives 2.
                    bowShotTimer -= (Time.deltaTime * (2f - ((float)health / 32f)));
                } else {
                    bowSource.pitch = Random.Range(0.8f,1.2f);
                    bowSource.Play();
                    // Uses the prefab's rotation, because the arrow re-aims itself at the player
                    // on Start.
                    Instantiate(arrowProjectile,new Vector3(transform.position.x,4,transform.position.z),arrowProjectile.transform.rotation);
                    bowShotTimer = bowRate;
                }
            }
        }
    }
    #endregion

    #region Object Interaction
    public IEnumerator Blink() {
        // Loops forever, swapping sprites about every 1/60 second. It ends only through
        // StopAllCoroutines in Update.
        while (0 <= 0) {
            Debug.Log("Blink");
            spriteRend.sprite = harrySprites[1];
            yield return new WaitForSeconds(0.0166666668f);
            spriteRend.sprite = harrySprites[0];
            yield return new WaitForSeconds(0.0166666668f);
        }
    }
    #endregion

    #region Movement Methods
    void Wander() {
        wanderer.GetNewTarget();
        agent.SetDestination(wanderTarget.position);
        coolDown = 1;
        agent.speed = chaseSpeed;
    }
    void TargetPlayer() {
        agent.SetDestination(player.position);
        coolDown = 1;
        agent.speed = chaseSpeed;
    }
    void OnTriggerEnter(Collider other) {
        CheckHit(other);
    }

    void OnTriggerExit(Collider other) {
        CheckHit(other);
    }

    /// <summary>
    /// Runs on both enter and exit. The stunTimer check makes a projectile count once, because the
    /// first contact sets a stun. Projectiles without thrown set are ignored.
    /// </summary>
    void CheckHit(Collider other) {
        if (bossActive && other.tag == "HarryProjectile") {
            HarryProjectileScript hps = other.GetComponent<HarryProjectileScript>();
            if (!hps.thrown) {
                return;
            }
            Debug.Log("Hit");
            if (stunTimer <= 0) {
                // Positive damage takes 2 off the health bar and speeds up both boss and player.
                // Zero or negative damage heals by its negation, so -3 heals 3, with smaller
                // speed-ups. Either way the main loop nearly stops and the drums speed up until
                // the stun ends.
                if (hps.damage > 0) {
                    chaseSpeed += 2.1f;
                    ps.runSpeed += 2;
                    healthBar.Damage(2);
                    lastHitid = hps.id;
                    if (!lmao) {
                        StartCoroutine(Blink());
                    }
                    gc.loopPlayerMain.Tempo = 0.001f;
                    gc.loopPlayerDrums.Tempo += 0.04f;
                } else {
                    chaseSpeed += 1.1f;
                    ps.runSpeed += 1;
                    StartCoroutine(healthBar.Heal(-hps.damage));
                    wasHealed = true;
                    gc.loopPlayerMain.Tempo = 0.001f;
                    gc.loopPlayerDrums.Tempo += 0.025f;
                }
                Destroy(hps.gameObject);
                stunTimer = 1;
                if (health <= 0) {
                    stunTimer = 3;
                }
            }
        }
    }

    void OnTriggerStay(Collider other) {
        if (bossActive && other.tag == "Player" && !dead) {
            // Contact deals 4 damage at once when lavaTimer is spent, then again every half second
            // while the player stays inside.
            if (lavaTimer > 0) {
                lavaTimer -= Time.deltaTime;
            } else {
                ps.DamagePlayer(4,false);
                lavaTimer = 0.5f;
            }
        }
    }
    #endregion
}

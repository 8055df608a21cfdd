/*
 * Controls an NPC that roams the map and runs at the player once it can see them. On touch it
 * teleports the player into a timed stay-in-the-circle challenge. OnTriggerEnter starts the
 * challenge and sets challengeActive. Update counts circleChallengerTimer down, shows it on screen
 * and keeps the agent still. EndChallenge scores how much time was left, plays a matching clip and
 * hands out items through RewardItems, then resets every challenge timer. FixedUpdate decides
 * between chasing, fleeing a repel and wandering.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using System;
using Taldi.JSON;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Taldi.Trophy;

public class MrBeastScript : NPCBase
{
    [Header("Mr. Beast")]
    public AudioClip foundPlayer;
    public AudioClip lastToLeaveFuckingDies;
    public AudioClip completedChallenge;
    public AudioClip failedChallenge;
    public AudioClip leaveEarly;
    public AudioClip beastTag;

    /// <summary>
    /// The FF clips are the variants played when the familyFriendly option is on.
    /// </summary>
    public AudioClip lastToLeaveFuckingDiesFF;
    public AudioClip completedChallengeFF;
    public AudioClip leaveEarlyFF;
    public AudioClip wait;
    public AudioSource theftTheme;

    public GameObject challengeCircle;
    Transform beastTrans;
    public Transform[] challengeLocations;
    public GameObject circle;
    public float normalSpeed;
    public float chaseSpeed;
    /// <summary>
    /// Seconds before the NPC may chase or challenge again. EndChallenge sets it to 25.
    /// </summary>
    public float challengeCooldown;
    /// <summary>
    /// Seconds left in the current challenge. It starts at 30 and the reward tiers are judged from
    /// it.
    /// </summary>
    public float circleChallengerTimer = 30;
    public bool challengeActive;
    public bool voiceClipPlayed;
    /// <summary>
    /// Extra delay before wandering resumes. Start and EndChallenge set it to 5 seconds.
    /// </summary>
    float moveCooldown;
    int rand;

    public GameObject challengeTextObj;
    TMP_Text challengeText;
    [Header("Item Drops")]
    public string[] commonItems;
    public string[] uncommonItems;
    public string[] rareItems;
    public string[] epicItems;

    [Header("Core Variables")]
    public ItemManager itemManager;
    public PlayerScript ps;
    public Transform player;
    public Transform wanderTarget;
    public AILocationSelectorScript wanderer;
    public float coolDown;
    NavMeshAgent agent;
    public GameControllerScript gc;
    /// <summary>
    /// Set while fleeing a repel, so the flee destination is chosen once rather than every physics
    /// step.
    /// </summary>
    public bool spooked;
    [HideInInspector]
    public AudioSource[] audioDevice;
    public CutsceneController cc;

    // Start is called before the first frame update
    void Start()
    {
        // PlaySound uses AudioSource index 0 and BeastPreFight stops index 1, so the object needs
        // at least two AudioSources.
        audioDevice = GetComponents<AudioSource>();
        beastTrans = GetComponent<Transform>();
        moveCooldown = 5;
        agent = GetComponent<NavMeshAgent>();

        Wander();

        challengeText = challengeTextObj.GetComponent<TMP_Text>();
    }

    // Update is called once per frame
    void Update()
    {
        if (coolDown > 0)
        {
            coolDown -= 1 * Time.deltaTime;
        }

        if (moveCooldown > 0)
        {
            moveCooldown -= 1 * Time.deltaTime;
        }

        if (challengeCooldown > 0)
        {
            challengeCooldown -= Time.deltaTime;
        }
        //Circle Challenger code
        if (challengeActive == true)
        {
            // The timer stops at or just below zero. The final branches of EndChallenge and
            // RewardItems treat that value as a completed challenge.
            if (circleChallengerTimer > 0)
            {
                circleChallengerTimer -= Time.deltaTime;
            }
        }
        if (challengeActive == true)
        {
            challengeTextObj.SetActive(true);
            //seconds timer stuff
            

            challengeText.text = "STAY IN THE CIRCLE!\n" + Mathf.CeilToInt(circleChallengerTimer).ToString() + " SECONDS REMAIN!";
            agent.speed = 0;
        }
        else
        {
            challengeTextObj.SetActive(false);
        }
    }

    private void FixedUpdate()
    {
        Vector3 fwd = player.position - transform.position;
        RaycastHit hit;
        //if the beast can see the player
        if (Physics.Raycast(transform.position, fwd, out hit, Mathf.Infinity, 769, QueryTriggerInteraction.Ignore) && hit.transform.tag == "Player")
        {
            if (challengeCooldown <= 0 && !challengeActive)
            {
                if (!ps.wearingRepel)
                {
                    TargetPlayer();
                    
                }
                else
                {
                    // With a repel worn, the NPC flees once to the furthest wander point instead
                    // of chasing.
                    if (!spooked)
                    {
                        wanderer.FindFurthestTarget(this.transform);
                        agent.SetDestination(wanderTarget.position);
                        spooked = true;
                    }
                }
            }
        }
        else
        {
            // Losing sight clears the flag, so the found-player clip plays again on the next
            // sighting.
            voiceClipPlayed = false;
        }

        //if the agent is not really moving:
        if (agent.velocity.magnitude <= 1f)
        {
            if (coolDown <= 0)
            {
                if (moveCooldown <= 0)
                {
                    Wander();
                }
            }
        }


    }
    void Wander()
    {
        wanderer.GetNewTarget();
        agent.SetDestination(wanderTarget.position);
        coolDown = 1;
        agent.speed = normalSpeed;
        spooked = false;
    }

    void TargetPlayer()
    {
        if (!voiceClipPlayed)
        {
            voiceClipPlayed = true;
            PlaySound(foundPlayer);
        }
        agent.SetDestination(player.position);
        coolDown = 1;
        agent.speed = chaseSpeed;
        spooked = false;
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player" && challengeActive == false && challengeCooldown <= 0 && !ps.wearingRepel)
        {
            // Touching the player during a game over cancels it: it counts an escape and completes
            // objectask 5 unless the mode is training.
            if (ps.gameOver)
            {
                ps.gameOver = false;
                gc.audioDevice.Stop();
                gc.currentSave.Data.taldiEscapes += 1;
                if (gc.mode != "training")
                {
                    gc.CompleteObjectask(5);
                }
            }
            ps.mudEffect.RemoveMudEffect();

            // The integer Random.Range excludes 4, so challengeLocations needs at least four
            // entries.
            rand = UnityEngine.Random.Range(0, 4);
            if (ps.hugging)
            {
                ps.hugging = false;
            }
            player.position = challengeLocations[rand].position;
            
            // The NPC is warped 10 units along world forward from the challenge spot, and the
            // circle is centred where the player was placed.
            agent.Warp(challengeLocations[rand].position + (Vector3.forward * 10f));
            circle = Instantiate(challengeCircle);
            circle.transform.position = player.position;


            if (JSONData<OptionsData>.Current.familyFriendly == true)
            {
                PlaySound(lastToLeaveFuckingDiesFF);
            }
            else
            {
                PlaySound(lastToLeaveFuckingDies);
            }
            challengeActive = true;
            gc.currentSave.Data.timesMrbeastPutYouOnYoutubeForViews++;
        }
    }

    /// <summary>
    /// Coroutine run before the fight. After 0.7 s it silences the music, removes the other NPCs
    /// and freezes the player. 1.25 s later it places the player 10 units behind challenge location
    /// 1, facing world forward, and starts the first cutscene.
    /// </summary>
    public IEnumerator BeastPreFight()
    {
        yield return new WaitForSeconds(.7f);
        audioDevice[1].Stop();
        theftTheme.Stop();
        gc.DeactivateNPCsButMrBeast();
        ps.inObjectasks = true;
        ps.moveDirection = Vector3.zero;
        PlaySound(wait);
        yield return new WaitForSeconds(1.25f);
        player.position = challengeLocations[1].position - Vector3.forward * 10;
        player.LookAt(player.position + Vector3.forward);
        cc.StartCutscene(cc.cutscenes[0]);
    }

    /// <summary>
    /// teleported true skips the item rewards, while the voice clip is still chosen from the time
    /// left. The tiers: more than 25 s left means the player left within the first 5 s. From 25
    /// down to just above 0 means they left early. Zero or less means they finished.
    /// </summary>
    public void EndChallenge(bool teleported) //end the circle challenge
    {
        if (teleported == false)
        {
            RewardItems();
        }
        // During the first 5 seconds the clip depends on ps.mrBeasted. A mrBeasted player hears
        // the tag clip, anyone else hears the failure clip and adds to the explosion counter.
        if (circleChallengerTimer > 25) //failed in 5 seconds
        {
            if (ps.mrBeasted == false)
            {
                PlaySound(failedChallenge);
                gc.currentSave.Data.timesExploded++;
            }
            else
            {
                PlaySound(beastTag);
            }
            
        }
        else if (circleChallengerTimer <= 25 && circleChallengerTimer > 0)
        {
            if (JSONData<OptionsData>.Current.familyFriendly == true)
            {
                PlaySound(leaveEarlyFF);
            }
            else
            {
                PlaySound(leaveEarly);
            }
        }
        else
        {
            if (JSONData<OptionsData>.Current.familyFriendly == true)
            {
                PlaySound(completedChallengeFF);
            }
            else
            {
                PlaySound(completedChallenge);
            }
        }
        // Reset after the rewards, because RewardItems reads circleChallengerTimer before it goes
        // back to 30.
        moveCooldown = 5;
        challengeCooldown = 25;
        circleChallengerTimer = 30;
        challengeActive = false;
        Destroy(circle);
    }
    /// <summary>
    /// Picks items by the time left in circleChallengerTimer. Offsets are in world space around the
    /// NPC. Example: 12 s left spawns three common items, because 12 is below both 20 and 15.
    /// </summary>
    void RewardItems()
    {
        if (circleChallengerTimer > 25) //failed in 5 seconds
        {
            // Leaving in the first 5 seconds deals 14 damage with an explosion sound. If
            // ps.mrBeasted is set it instead grants three epic items and completes objectask 6
            // outside training.
            if (ps.mrBeasted == false)
            {
                ps.DamagePlayer(14, false);
                gc.audioDevice.PlayOneShot(gc.beastExplosion);
                if (ps.ubered)
                {
                    TrophyController.Unlock(Trophy.NahDontFeelLikeIt);
                }
            }
            else
            {
                SpawnItem(new Vector3(-5, 2, -5f), RollItemPool(4));
                SpawnItem(new Vector3(0, 2, -5f), RollItemPool(4));
                SpawnItem(new Vector3(5, 2, -5f), RollItemPool(4));
                if (gc.mode != "training")
                {
                    gc.CompleteObjectask(6);
                }
            }
        }
        else if (circleChallengerTimer <= 25 && circleChallengerTimer > 10)
        {
            SpawnItem(new Vector3(0, 2, -5f), RollItemPool(1));
            if (circleChallengerTimer < 20)
            {
                SpawnItem(new Vector3(5, 2, -5f), RollItemPool(1));
            }
            if (circleChallengerTimer < 15)
            {
                SpawnItem(new Vector3(-5, 2, -5f), RollItemPool(1));
            }
        }
        else
        {
            if (circleChallengerTimer <= 10 && circleChallengerTimer > 5)
            {
                SpawnItem(new Vector3(-5, 2, -5f), RollItemPool(1));
                SpawnItem(new Vector3(0, 2, -5f), RollItemPool(2));
                SpawnItem(new Vector3(5, 2, -5f), RollItemPool(1));
            }
            else if (circleChallengerTimer <= 5 && circleChallengerTimer > 0)
            {
                SpawnItem(new Vector3(-5, 2, -5f), RollItemPool(2));
                SpawnItem(new Vector3(0, 2, -5f), RollItemPool(3));
                SpawnItem(new Vector3(5, 2, -5f), RollItemPool(2));
            }
            else
            {
                // Finishing the full 30 seconds gives a single epic item.
                SpawnItem(new Vector3(0, 2, -5f), RollItemPool(4));
            }
            
        }
    }
    /// <summary>
    /// Rarity 1 to 4 maps to the common, uncommon, rare and epic arrays, each sampled uniformly.
    /// Any other rarity leaves itemName at its initial value.
    /// </summary>
    public string RollItemPool(int rarity)
    {
        string itemName = "";
        switch (rarity)
        {
            case 1:
                itemName = commonItems[UnityEngine.Random.Range(0, commonItems.Length)];
                break;
            case 2:
                itemName = uncommonItems[UnityEngine.Random.Range(0, uncommonItems.Length)];
                break;
            case 3:
                itemName = rareItems[UnityEngine.Random.Range(0, rareItems.Length)];
                break;
            case 4:
                itemName = epicItems[UnityEngine.Random.Range(0, epicItems.Length)];
                break;
            default:
                break;
        }
        return itemName;
    }
    void SpawnItem(Vector3 RelativePos, string nameID)
    {
        // RelativePos is added to the position without being rotated, so the items sit at the same
        // world offsets whichever way the NPC faces.
        PickupScript go = Instantiate(itemManager.itemPrefab, beastTrans.position + RelativePos, beastTrans.rotation);
        go.GetComponent<PickupScript>().SetItem(nameID);
    }

    void PlaySound(AudioClip sound)
    {
        // Stopping channel 0 first cuts off any clip still playing, so voice lines never overlap.
        if (audioDevice[0].isPlaying)
        {
            audioDevice[0].Stop();
        }
        audioDevice[0].PlayOneShot(sound);
    }
}

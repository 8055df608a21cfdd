using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;

public class HealthSystem : MonoBehaviour
{
    [Header("Player Getters")]
    public PlayerScript player;
    SaveLoadSystem currentSave;

    [Header("Heart Implementation")]
    int maxHealthInHearts = 10; // Maxinum amount of hearts baldi has; The health being displayed.
    public List<HeartScript> heartList; // Used to "Persist" hearts
    public GameObject heartObject, heartHandler; // Reference objects.
    public int heartTanks; // How many heart tanks baldi has; Heart Tanks are extra hearts on top of maxHealthInHearts.
    public int uberFrame; // The animation of the hearts when baldi has uber cola.
    public bool regenAnimation; // Animation for regen mode.
    public float uberTimer = 0.2f;
    public bool lightHearts; // Animation for muscle cramps.

    // Audio.

    public AudioClip damage; // Sound played when baldi is damaged.
    public AudioClip shieldDamage; // Sound played when baldi takes damage but has shields.
    public AudioClip subTankFill; // Sound played when a slot in a sub tank is filled.
    public AudioClip subTankComplete; // Sound played when a sub tank is complete.
    AudioSource audioDevice; // Where the audio is played

    // Sub Tanks

    public bool hasSubTanks = true; // FALSE if the player collected all of the sub tanks

    void Start()
    {
        currentSave = Singleton<SaveLoadSystem>.Instance; // Set currentSave to Save ???, duh.
        audioDevice = GetComponent<AudioSource>();
        RefreshHearts();
        StartCoroutine(CorrectHealth());
    }

    void Update()
    {
        if (player.uberTimer > 0)
        {
            uberTimer -= Time.deltaTime;

            if (uberTimer < 0) //animation
            {
                uberTimer += 0.2f;
                uberFrame++;
                uberFrame %= 4;
            }
        }

        UpdateHearts();
    }

    public void UpdateHearts()
    {
        foreach (HeartScript heart in heartList) // Iterate through every heart HP and update them.
        {
            // Every heart gets the full state and works out its own look from its healthPosition.
            heart.UpdateHeartStatus(player.health, player.shield, player.hardcore, lightHearts, (player.uberTimer > 0), uberFrame, player.ghostHealth);
        }
    }

    IEnumerator CorrectHealth()
    {
        // Waits two frames so the save and the hearts set up in WaitForSaveLoad are ready before
        // counting the attempt and healing.
        yield return null;
        yield return null;
        // We've started a new save
        currentSave.Data.totalAttempts++;
        // Save in case they suddenly close.
        currentSave.Save("Save", true);
        // Heal baldi to account for the problem, lol, lmao
        Heal(9999, false, false);
    }

    public void RefreshHearts()
    {
        StartCoroutine(WaitForSaveLoad());
    }

    IEnumerator WaitForSaveLoad()
    {
        // One frame wait lets the save system load before tank flags are counted.
        yield return null;
        CalcMaxHealth();
        CreateHearts(maxHealthInHearts, heartTanks);
    }
    
    void CalcMaxHealth() // Determine Baldi's max health and create an additional heart per collected heart tank.
    {
        maxHealthInHearts = 10;

        int heartTanksToSpawn = 0;

        for (int i = 0; i < currentSave.Data.heartTanksCollected.Length; i++)
        {
            if (currentSave.Data.heartTanksCollected[i])
            {
                heartTanksToSpawn++;
            }
        }
        heartTanks = heartTanksToSpawn;
        player.heartTanks = heartTanksToSpawn;
    }

    public void CreateHearts(int heartsToSpawn, int heartTanks = 0) // Level gen for hearts. Automatically updates heart tiers (regular and heart tanks).
    {
        // Each base heart is worth 2 health; tank hearts are drawn but not counted in maxHealth
        // here.
        player.maxHealth = heartsToSpawn * 2;
        foreach (HeartScript h in heartList)
        {
            Destroy(h.gameObject);
        }
        heartList.Clear();
        for (int i = 0; i < heartsToSpawn + heartTanks; i++)
        {
            GameObject heart;
            heart = Instantiate(heartObject, heartHandler.transform);
            // Ten hearts per row, 8 units apart, with each further row 18 units higher, e.g. heart
            // 13 sits at (24, 18).
            heart.transform.localPosition = new Vector3((i % 10) * 8, Mathf.Floor(i / 10) * 18, 0);
            HeartScript script = heart.GetComponent<HeartScript>();
            script.hs = GetComponent<HealthSystem>();
            script.ps = player.GetComponent<PlayerScript>();
            script.regenAnimCoolDown = 1 + (i * 0.05f);
            // Odd health thresholds: heart i stands for health 2i+1 and 2i+2, so heart 0 covers 1
            // to 2.
            script.healthPosition = (1 + (i * 2));
            script.CorrectPosition();
            heartList.Add(script);

        }
    }

    public void Heal(int health, bool healShield = false, bool countTowardsSubTanks = true) // Heal
    {
        if (countTowardsSubTanks)
        {
            for (int i = 0; i < currentSave.Data.subTanksCollected.Length; i++)
            {
                if (currentSave.Data.subTanksCollected[i])
                {
                    // Only ever sets hasSubTanks to true; it is never cleared here.
                    hasSubTanks = true;
                }
            }
        }
        if (healShield)
        {
            player.shield += health;
        }
        else
        {
            player.health += health;
        }
        if (player.shield > player.maxShield)
        {
            player.shield = player.maxShield;
        }
        DamageAnimation();
    }

    public void AddToSubTanks(int hp) // Add healing to sub tanks
    {
        // Fills only the first collected tank that is below 28, capping at 28, and saves once
        // before returning; the surplus is discarded.
        for (int i = 0; i < currentSave.Data.subTankValues.Length; i++)
        {
            if (currentSave.Data.subTanksCollected[i] == true && currentSave.Data.subTankValues[i] < 28)
            {
                currentSave.Data.subTankValues[i] += hp;
                if (currentSave.Data.subTankValues[i] >= 28)
                {
                    currentSave.Data.subTankValues[i] = 28;
                    audioDevice.PlayOneShot(subTankComplete, 0.75f);
                } else
                {
                    audioDevice.PlayOneShot(subTankFill, 0.75f);
                }
                currentSave.Save("Save", true);
                return;
            }
        }
    }

    public void Damage(int health, bool ignoreShield = false) // Basic damage function, also handles shield.
    {
        // ghostHealth keeps the health from before the first hit of a burst, for the heart
        // display; GO resets it to -1.
        if (player.ghostHealth == -1)
        {
            player.ghostHealth = player.health;
        }
        // Uber cola blocks all damage unless the shield is ignored.
        if (player.uberTimer > 0 && !ignoreShield)
        {
            return;
        }
        if (!ignoreShield && player.shield > 0) // If baldi has shields then damage his shields
        {
            audioDevice.Stop();
            audioDevice.pitch = UnityEngine.Random.Range(0.8f, 1.2f); // Random pitch takedown
            audioDevice.PlayOneShot(shieldDamage);
            // Shield soaks damage at three points per health point; overflow becomes health loss
            // rounded down, e.g. 2 damage against 4 shield leaves -2 shield, which takes 1 health.
            player.shield -= (health * 3); // Shield damage is equal to health * 3
            if (player.shield < 0)
            {
                player.health += Mathf.FloorToInt((player.shield / 3f));
                player.shield = 0;
                audioDevice.PlayOneShot(damage);
            }
        }
        else
        {
            player.gc.currentSave.Data.healthLost += health;
            player.health -= health; // Damage = health
            audioDevice.pitch = UnityEngine.Random.Range(0.8f, 1.2f);
            audioDevice.PlayOneShot(damage);
        }
        DamageAnimation();
    }

    public void DamageAnimation() // A simple coroutine, (Not really GO())
    {
        UpdateHearts();
        StartCoroutine(GO());
    }

    IEnumerator GO()
    {
        // Two blinks of 0.1 s on and off, so about 0.4 s before ghostHealth clears.
        for (int i = 0; i < 2; i++)
        {
            lightHearts = true;
            yield return new WaitForSeconds(0.1f);
            lightHearts = false;
            yield return new WaitForSeconds(0.1f);
        }
        player.ghostHealth = -1;
    }
}

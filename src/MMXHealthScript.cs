/*
 * Shows chaserHarry's health as a row of segment objects and slides the bar onto the screen. Every
 * frame, Update rebuilds the segments from chaserHarry.health. It then places the bar offset to
 * the right of its starting position until showItself is set, after which it tweens the bar back
 * to that position. Heal is a coroutine that adds one point per step and plays a sound each time,
 * while Damage plays a sound and subtracts the whole amount at once. Start must run first, because
 * it captures origin.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;

public class MMXHealthScript : MonoBehaviour
{
    public GameControllerScript gc;

    public ChaserHarryScript chaserHarry;

    public bool showItself = false;

    public float showItselfTimer = 0f;

    public RectTransform rect;

    public float offset;

    public Vector3 origin;

    public Vector3 targetPos;

    [Header("Boss Attributes")]

    public int health;

    public int maxHealth;

    [Header("Objects")]

    public GameObject segment;

    public GameObject segmentParent;

    [Header("Array")]

    public List<GameObject> segmentList;

    [Header("Audio")]

    public AudioClip damage;

    public AudioClip healOg;

    public AudioClip heal;

    void Start()
    {
        maxHealth = chaserHarry.maxHealth;

        rect = GetComponent<RectTransform>();
        // Captured before any offset is applied, so origin is the on-screen resting spot that both
        // branches below measure from.
        origin = new Vector3(rect.anchoredPosition.x, rect.anchoredPosition.y);

        segmentList = new List<GameObject>(maxHealth);
    }

    void Update()
    {
        UpdateBossHealthBar();

        if (Input.GetKeyDown(KeyCode.KeypadMinus))
        {
            showItself = true;
        }

        if (!showItself)
        {
            rect.anchoredPosition = origin + Vector3.right * offset;
        }
        else
        {
            rect.DOAnchorPos(new Vector2(origin.x, origin.y), 0.4f);
        }

        if (Input.GetKeyDown(KeyCode.Backspace) && gc.debugMode)
        {
            Damage(2);
        }

        if (Input.GetKeyDown(KeyCode.H) && gc.debugMode)
        {
            StartCoroutine(Heal(2));
        }
    }

    public IEnumerator Heal(int amount)
    {
        // Clamps the request to the boss's maximum. The loop below also stops early at full
        // health: healing 2 from maxHealth-1 adds only one point.
        if (amount > chaserHarry.maxHealth)
        {
            amount = chaserHarry.maxHealth;
        }

        for (int i = 0; i < amount; i++)
        {
            if(chaserHarry.health == chaserHarry.maxHealth)
            {
                Debug.Log("FUCKIGN STOP");
                yield break;
            }

            chaserHarry.health++;
            Debug.Log(PlayerPrefs.GetInt("OldTaldiSounds"));
            if (PlayerPrefs.GetInt("OldTaldiSounds") == 1)
            {
                PlaySound(healOg);
            } else
            {
                PlaySound(heal);
            }

            // Each point lands about 1/30 s after the previous one, so the bar visibly fills over
            // several frames.
            yield return new WaitForSeconds(0.033333333333f);
        }
    }

    public void UpdateBossHealthBar()
    {
        // The bar is rebuilt from scratch each frame: every old segment is destroyed and one
        // segment is created per health point. At health 0 or below the loop never runs and the
        // bar is empty.
        foreach (GameObject segment in segmentList)
        {
            Destroy(segment);
        }
        health = chaserHarry.health;
        segmentList = new List<GameObject>(chaserHarry.maxHealth);
        for (int i = 0; i < chaserHarry.health; i++)
        {
            segmentList.Add(Instantiate(segment, segmentParent.transform));
        }
    }

    void PlaySound(AudioClip sound)
    {
        // Cuts off whatever the shared gc.audioDevice is playing, so the new clip is heard at
        // once.
        if (gc.audioDevice.isPlaying)
        {
            gc.audioDevice.Stop();
        }
        gc.audioDevice.PlayOneShot(sound);
    }

    public void Damage(int amount)
    {
        PlaySound(damage);
        // There is no lower bound, so health can drop below zero.
        chaserHarry.health -= amount;
    }
}

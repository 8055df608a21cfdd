/*
 * Runs a microgame where the wheat follows the mouse and right-clicking inside horseArea feeds the
 * horse. OnGameStart hides the cursor and picks how many feeds are needed. Once that count is
 * reached, the horse is tamed, hearts appear and the game completes, unless the inherited
 * impossible flag is set. OnGameEnd shows the cursor again.
 */
using NorroVik.Extensions.Collections;
using NorroVik.Extensions.Random;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TameHorseGame : MicroGameBase
{
    public GameObject wheat;
    public GameObject tamedHearts;
    public RectTransform horseArea;
    public int maxFeedingTries;
    public int minFeedingTries;
    private int feedingTriesNeeded;
    private int currentFeedingCount;
    public bool tamed;
    public AudioClip horseFed;

    [Header("Sounds")]
    [SerializeField] private List<AudioClip> feed = new List<AudioClip>();

    public override void OnGameStart()
    {
        Cursor.visible = false;

        // The int Range excludes its maximum, hence the + 1: min 3 and max 5 give 3, 4 or 5.
        feedingTriesNeeded = UnityEngine.Random.Range(minFeedingTries, maxFeedingTries + 1);    
        Debug.Log(audioDevice);    
    }

    public override void OnGameEnd()
    {
        Cursor.visible = true;
    }

    private void Update()
    {
        wheat.transform.position = Input.mousePosition;
        
        if (Input.GetMouseButtonDown(1))
        {
            TryFeedHorse();
        }
    }

    private void TryFeedHorse()
    {
        // Clicks do nothing after taming.
        if (tamed)
            return;

        if (RectTransformUtility.RectangleContainsScreenPoint(horseArea, Input.mousePosition))
        {
            Debug.Log("feed");
            currentFeedingCount++;
            sfx.PlayOneShot(feed.RandomElement());

            // While impossible is set, the count keeps rising but the game never completes from
            // here.
            if (currentFeedingCount >= feedingTriesNeeded)
            {
                if (!impossible)
                {
                    tamed = true;
                    tamedHearts.SetActive(true);
                    sfx.PlayOneShot(horseFed);
                    CompleteGame();
                }
            }
        }
    }
}

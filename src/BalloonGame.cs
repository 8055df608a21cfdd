/*
 * Spawns the balloons for one round and completes the round once every balloon has been popped.
 * OnGameStart copies balloonTemplate under this object, places each copy, links it to this game
 * and then calls OnReady, so the balloon records its spawn point as its origin. Pops lower
 * balloonCount, which Update polls.
 */
using System;
using UnityEngine;

public class BalloonGame : MicroGameBase
{
    public int balloonCount = 5;
    public GameObject balloonTemplate;
    public Sprite[] balloonSprites;

    // Start is called before the first frame update
    public override void OnGameStart()
    {
        // Faster tempos mean fewer balloons: bpm 3 gives 5 - (3 - 1) = 3, bpm 1.5 truncates to 1
        // and keeps 5, and any result at or below zero becomes 1.
        balloonCount -= (int)bpm - 1;
        if (balloonCount <= 0)
            balloonCount = 1;
        

        for (int i = 0; i < balloonCount; i++)
        {
            GameObject temp = Instantiate(balloonTemplate, transform);
            
            float randomDirection = (UnityEngine.Random.Range(1, 99) / 100);
            if (UnityEngine.Random.Range(0, 1) == 1)
                randomDirection *= -1f;

            float randomSine = UnityEngine.Random.Range(-2f, 2f);

            temp.transform.localPosition = new Vector3(UnityEngine.Random.Range(-5, 5),
                                                        UnityEngine.Random.Range(-2f, 2f),
                                                        5);
            Balloon balloon = temp.GetComponent<Balloon>();
            balloon.game = this;
            balloon.OnReady();

            // Index 5 is the impossible-round sprite; the integer Range picks 0 to 4 for a normal
            // balloon.
            if (impossible)
                balloon.spriteRend.sprite = balloonSprites[5];
            else
                balloon.spriteRend.sprite = balloonSprites[UnityEngine.Random.Range(0, 5)];
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (balloonCount < 1)
        {
            CompleteGame();
        }
    }
}

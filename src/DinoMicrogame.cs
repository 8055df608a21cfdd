/*
 * Runs the dino jump round, which is marked won from the start and is lost when the cactus trigger
 * calls DIE. Space starts the jump coroutine while grounded; an impossible round shows a wall of
 * cactus and CompleteGame has no effect there.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class DinoMicrogame : MicroGameBase
{
    public RectTransform dino;
    public bool grounded = true;
    public float jumpheight = 55;
    public GameObject wallOfCactus;
    public Animator dinoAnimator;
    public Animator GroundANimator;
    public Transform Ground;

    public bool dead = false;

    public override void OnGameStart()
    {
        CompleteGame();
        grounded=true;
        if(impossible)
        {
            wallOfCactus.SetActive(true);
        }
    }

    void Update()
    {
        if(dead == true)
        {
            return;
        }

        if(Input.GetKeyDown(KeyCode.Space) && grounded == true)
        {
            StartCoroutine(jump());
        }
    }

    public void DIE()
    {
        dead = true;
        GroundANimator.speed = 0;
        dinoAnimator.SetTrigger("Die");
        FailGame();
        
    }

    IEnumerator jump()
    {
            grounded = false;
            // Rises to 55 + jumpheight (110 by default) over 0.4 s; the true flag runs the tween
            // on unscaled time, matching the realtime wait.
            dino.DOAnchorPosY(55 + jumpheight, 0.4f).SetEase(Ease.OutSine).SetUpdate(UpdateType.Late, true);
            yield return new WaitForSecondsRealtime(0.4f);
            dino.DOAnchorPosY(55, 0.4f).SetEase(Ease.InSine).SetUpdate(UpdateType.Late, true);
            grounded = true;
    }
}

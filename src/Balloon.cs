/*
 * Drives one clickable balloon that bobs around a recorded origin on a sine/cosine path and pops
 * on a left click. BalloonGame places the balloon, sets game and then calls OnReady, which stores
 * the current local position as the origin, so the position must be set first. Each pop lowers the
 * balloonCount that BalloonGame watches.
 */
using System;
using UnityEngine;
using DG.Tweening;

public class Balloon : ClickableObject
{
    public Vector3 originPoint;
    public BalloonGame game;
    public float timer = 0;
    public float randomMovementx;
    public float randomMovementy;
    public float xSpeed;
    public float ySpeed;
    public AudioClip popSound;
    public AudioClip leadSound;
    public SpriteRenderer spriteRend;

    public void OnReady()
    {
        randomMovementx = UnityEngine.Random.Range(0.01f, 4);
        randomMovementy = UnityEngine.Random.Range(0.01f, 4);

        // Dividing by 5 keeps the amplitude between 0.0002 and 1 local units; for example a draw
        // of 2.5 gives 0.5.
        xSpeed = UnityEngine.Random.Range(0.001f, 5);
        xSpeed /= 5;

        ySpeed = UnityEngine.Random.Range(0.001f, 5);
        ySpeed /= 5;

        originPoint = transform.localPosition;
        Debug.Log(originPoint);
    }

    public override void Update()
    {
        base.Update();
        timer += Time.deltaTime;
        if (transform.position.y > 3)
        {
            transform.position = new Vector3(transform.position.x, 3, transform.position.z);
        }
        // The offset is rebuilt from the origin every frame rather than added, so the path never
        // drifts; at timer 0 the x offset is 0 and the y offset equals ySpeed.
        transform.localPosition = originPoint + new Vector3(Mathf.Sin(timer * randomMovementx) * xSpeed,
                                             (Mathf.Cos(timer * randomMovementy) * ySpeed),
                                             0f);
    }

    public override void OnLeftClick()
    {
        base.OnLeftClick();
        Pop();
    }

    public void Pop()
    {
        // In an impossible round the balloon only plays the lead sound and stays, so the count
        // cannot reach zero by popping.
        if (game.impossible == false)
        {
            game.balloonCount -= 1;
            game.sfx.PlayOneShot(popSound);
            Destroy(this.gameObject);   
        }
        else
        {
            game.sfx.PlayOneShot(leadSound);
        }
    }
}

/*
 * Moves a Flowey bullet in a straight line toward where the soul was on the bullet's first frame,
 * at 4 times the game's bpm units per second, without re-aiming afterwards.
 */
using System;
using UnityEngine;
using TMPro;
public class MGBulletScript : MonoBehaviour
{
    public float moveSpeed = 1f;

    public Transform soul;
    public bool gotTransform;

    public Vector3 direction;

    public FloweyGame microgame;
    void Start()
    {
        moveSpeed = 4* microgame.bpm;

    }

    // Update is called once per frame
    void Update()
    {
        if (!gotTransform)
        {
            direction = this.transform.position - soul.position;
            gotTransform = true;
        }

        direction.Normalize();

        this.transform.position -= direction * moveSpeed * Time.deltaTime;
    }
    
}

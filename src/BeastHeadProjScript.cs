/*
 * Moves a projectile along its local left axis at a fixed speed through its Rigidbody, pinning its
 * depth to the spawn value each frame.
 */
using UnityEngine;

public class BeastHeadProjScript : BaseDeltaObject
{
    public bool spawned;
    private Rigidbody rigBod;
    private float ogzpos;
    public bool targetsoul;
    public float speed;
    void Start()
    {
        ogzpos = transform.position.z;
        rigBod= GetComponent<Rigidbody>();
    }

    // Update is called once per frame
    void Update()
    {
        rigBod.velocity = -transform.right * speed;
        rigBod.position = new Vector3(rigBod.position.x,rigBod.position.y, ogzpos);
    }
}

/*
 * Moves a projectile straight along its facing at a fixed speed and removes it after 30 seconds.
 * On touching an object named "1st Prize" or "Playtime", it triggers that character's reaction and
 * destroys itself.
 */
using UnityEngine;

public class ShurikenScript : MonoBehaviour
{
    public float speed;
    float lifeSpan;
    Rigidbody rb;
    public FirstPrizeScript lastPlace;
    public PlaytimeScript sniper;
    public GameControllerScript gc;

    // Start is called before the first frame update
    void Start()
    {
        rb = GetComponent<Rigidbody>();
        rb.velocity = transform.forward * speed;

        lifeSpan = 30f;
    }

    // Update is called once per frame
    void Update()
    {
        // Velocity is rewritten every frame, so whatever else changed it, the projectile keeps
        // flying along its current forward at exactly speed.
        rb.velocity = transform.forward * speed;

        lifeSpan -= Time.deltaTime;
        if(lifeSpan < 0)
        {
            Destroy(this.gameObject, 0f);
        }
    }

    void OnTriggerEnter(Collider other)
    {
        // Targets are matched by exact GameObject name, so a renamed object no longer reacts.
        if(other.name == "1st Prize")
        {
            // Objectask 3 is completed only outside training mode, but GoCrazy runs in every mode.
            if (gc.mode != "training")
            {
                gc.CompleteObjectask(3);
            }
            lastPlace.GoCrazy();
            Destroy(this.gameObject, 0f);
        }
        else if (other.name == "Playtime")
        {
            sniper.StartCoroutine(sniper.GetKilled());
            Destroy(this.gameObject, 0f);
        }
    }}

/*
 * Arrow that, on Start, aims at the player's horizontal position and flies at four times the
 * player's run speed. It damages the player once, or lodges in the first solid collider it meets,
 * and removes itself after 15 seconds.
 */
using UnityEngine;

public class ArrowScript : MonoBehaviour
{
    private float despawnTimer = 15;
    public bool harmless;
    public Rigidbody rb;
    PlayerScript ps;
    GameControllerScript gc;
    public AudioClip[] arrowSounds;
    AudioSource arrowSource;
    // Start is called before the first frame update
    void Start()
    {
        ps = GameObject.Find("Player").GetComponent<PlayerScript>();
        gc = GameObject.Find("GameController").GetComponent<GameControllerScript>();
        rb = GetComponent<Rigidbody>();
        arrowSource = GetComponent<AudioSource>();

        // The fixed height of 4 matches the height at which ChaserHarryScript spawns arrows, so
        // the flight stays level.
        transform.LookAt(new Vector3(gc.playerTransform.position.x,4,gc.playerTransform.position.z));
        rb.velocity = transform.forward * gc.player.runSpeed * 4;
    }

    // Update is called once per frame
    void Update()
    {
        despawnTimer -= Time.deltaTime;
        if (despawnTimer <= 0) {
            Destroy(gameObject);
        }
    }

    private void OnTriggerEnter(Collider other) {
        if (other.tag == "Player" && harmless == false) {
            ps.DamagePlayer(1,false);
            Destroy(gameObject);
        } else {
            // Trigger volumes are passed through. A solid hit stops the arrow and marks it
            // harmless, so later contact with the player does no damage.
            if (other.isTrigger == false) {
                arrowSource.clip = arrowSounds[Random.Range(0,arrowSounds.Length)];
                arrowSource.pitch = Random.Range(0.8f,1.2f);
                arrowSource.Play();
                rb.velocity = new Vector3(0,0,0);
                harmless = true;
            }
            
        }
    }
}

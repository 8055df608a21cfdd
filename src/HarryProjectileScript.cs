/*
 * Runs a projectile that the player picks up by walking into it, carries in front of the camera,
 * and then throws with a left click or uses with a right click. Start picks a random id that
 * selects the sound, the sprite and the kind of projectile. Ids above 9 turn damage negative,
 * which makes Use heal instead of hurt. A thrown projectile is destroyed once lifetime runs out,
 * and OnDestroy tells the spawner to remove it.
 */
using Newtonsoft.Json.Linq;
using Taldi.Trophy;
using UnityEngine;

public class HarryProjectileScript : MonoBehaviour
{
    [Header("Basic Parameters")]
    public PlayerScript ps;
    public int damage = 2;
    public float lifetime = 10f;
    public AudioSource audioDevice;
    public Rigidbody rb;
    public ProjectileSpawnerScript projectileSpawner;
    public GameObject ProjUi;
    [Header("Internals")]
    public int id;
    public float heldTime;


    [Header("Projectile Parameters")]
    public AudioClip[] projectileSound;

    public bool beingCarried;
    public bool thrown;
    public bool ron;

    [Header("Visuals")]
    public RealBillboard billboard;
    public SpriteRenderer spriteRenderer;
    public Sprite[] projectileSprite;

    void Start()
    {
        // The int Random.Range leaves out its upper bound, so id runs from 0 to
        // projectileSound.Length - 1, and projectileSprite needs at least that many entries.
        id = Random.Range(0, projectileSound.Length);
        if (id == 8)
        {
            ron = true;
        }

        spriteRenderer.sprite = projectileSprite[id];
        if (id > 9)
        {
            // With the default damage of 2, ids 10 and up get -2.
            damage *= -1;
        }
    }

    void Update()
    {
        if (beingCarried==true)
        {
            if (Input.GetMouseButtonDown(0)==true && !ps.gc.gamePaused)
            {
                Throw();
            }
            if (Input.GetMouseButtonDown(1) == true && !ps.gc.gamePaused)
            {
                Use();
            }
            heldTime += Time.deltaTime;
        }
        if (thrown==true)
        {
            // Lifetime only drops after a throw, so a carried or resting projectile never expires.
            lifetime -= Time.deltaTime;
        }

        if (lifetime < 0)
        {
            Destroy(gameObject);
        }
    }

    void LateUpdate()
    {
        if (beingCarried)
        {
            billboard.enabled = false;
            // The projectile is held 3 units ahead, or 3 behind and turned 180 degrees while Space
            // is down, and half a unit below the player.
            transform.position = (ps.transform.position + (ps.transform.forward * (Input.GetKey(KeyCode.Space) ? -3 : 3)) - Vector3.up / 2);
            transform.rotation = ps.transform.rotation * Quaternion.Euler(0, Input.GetKey(KeyCode.Space) ? 180 : 0, 0);
            billboard.transform.rotation = transform.rotation;
            Color newColor = spriteRenderer.color;
            newColor.a = 0.5f;
            spriteRenderer.color = newColor;
        }
    }

    // Item pickup is based the the trigger collider attached to the object, when the player collides
    // with the object the player is no longer holding a projectile and another is not being held
    // then the player will get the projectile.
    void OnTriggerEnter(Collider other)
    {
        // A thrown projectile can never be picked up again, and only one can be carried at a time.
        if (other.CompareTag("Player") && !ps.holdingProjectile && !thrown)
        {
            beingCarried = true;
            ps.holdingProjectile = true;
            ProjUi.SetActive(true);
        }
    }

    // Throws the projectile, botton the player is no longer holding the projectile and the heavy beans calculations
    void Throw()
    {
        thrown = true;
        beingCarried = false;

        // Launch speed is 15 plus the player's baseRun, along the camera's forward direction.
        rb.velocity = ps.cam.transform.forward * (15f + ps.baseRun);
        ps.holdingProjectile = false;

        transform.position = ps.transform.position;

        transform.rotation = ps.cam.transform.rotation;
        transform.position = ps.transform.position;
        transform.position = ps.transform.position;
        Debug.Log(ps.transform.position.ToString() + " " + transform.position.ToString());
        audioDevice.PlayOneShot(projectileSound[id]);
        
        billboard.enabled = true;
        ProjUi.SetActive(false);

        // The trophy unlocks when a healing projectile is thrown within half a second of being
        // picked up.
        if (id > 9 && heldTime < 0.5f)
        {
            TrophyController.Unlock(Trophy.WrongButton);
        }
    }

    void Use()
    {
        ps.holdingProjectile = false;
        Destroy(gameObject);
        ProjUi.SetActive(false);
        // For healing, -damage + 2 with the default damage of -2 gives 4. It heals health if below
        // max, else shield if below max, else nothing, though the sound still plays. Otherwise the
        // player takes damage + 1, which is 3 by default.
        if (damage <0 && id >= 10)
        {
            if (ps.health < ps.maxHealth)
            {
                ps.HealPlayer(-damage + 2, false, false);
            }
            else
            {
                if (ps.shield < ps.maxShield)
                {
                    ps.HealPlayer(-damage + 2, true, false);
                }
            }
            ps.gc.audioDevice.PlayOneShot(projectileSound[id]);
        }
        else
        {
            ps.DamagePlayer(damage + 1, false);
        }
    }

    void OnDestroy()
    {
        projectileSpawner.RemoveProjectile(this);
    }
}

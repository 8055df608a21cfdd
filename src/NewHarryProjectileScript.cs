/*
 * Carryable projectile. The player picks it up on contact, left click throws it along the camera,
 * and right click consumes it for healing or damage. A random id picks both its sound and its
 * sprite, and ids above 9 turn damage negative, which marks a healing item. The lifetime countdown
 * only starts once it is thrown.
 */
using Newtonsoft.Json.Utilities;
using Taldi.Trophy;
using UnityEngine;

public class NewHarryProjectileScript : MonoBehaviour
{
    [Header("Basic Parameters")]
    public PlayerScript ps;
    public AudioSource audioDevice;
    public Rigidbody rb;

    [Header("Internals")]
    int id;

    [Header("Projectile Parameters")]
    public AudioClip[] projectileSound;
    public bool beingCarried;
    public bool thrown;
    public int damage = 2;
    public float lifetime = 10;

    [Header("Visuals")]
    public RealBillboard billboard;
    public SpriteRenderer spriteRenderer;
    public Sprite[] projectileSprite;

    // Start is called before the first frame update
    void Start()
    {
        // id is bounded by the sound count and also indexes projectileSprite, so that array needs
        // at least as many entries.
        id = UnityEngine.Random.Range(0, projectileSound.Length);
        spriteRenderer.sprite = projectileSprite[id];

        if (id > 9)
        {
            damage *= -1;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (beingCarried)
        {
            if (Input.GetMouseButtonDown(0))
            {
                Throw();
            }

            if (Input.GetMouseButtonDown(1))
            {
                Use();
            }
        }

        if (thrown)
        {
            lifetime -= Time.deltaTime;
        }

        // lifetime only drops once thrown, so a projectile left lying is not destroyed here.
        if (lifetime < 0)
        {
            Destroy(this.gameObject);
        }
    }

    // LateUpdate is called right before render
    private void LateUpdate()
    {
        if (beingCarried)
        {
            billboard.enabled = false;
            // While carried, the projectile sits 3 units in front of the player and half a unit
            // down, shown half transparent. Holding Space moves it 3 units behind and turns it 180
            // degrees.
            transform.position = ps.transform.position + ps.transform.forward * (Input.GetKey(KeyCode.Space) ? -3 : 3) - Vector3.up / 2f;
            transform.rotation = ps.transform.rotation * Quaternion.Euler(0, Input.GetKey(KeyCode.Space) ? 180 : 0, 0);
            billboard.transform.rotation = transform.rotation;
            Color sprcolor = spriteRenderer.color;
            sprcolor.a = .5f;
            spriteRenderer.color = sprcolor;
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        // Pickup needs the player not to be holding another projectile, and a thrown one cannot be
        // caught again.
        if(other.CompareTag("Player") && !ps.holdingProjectile && !thrown)
        {
            beingCarried = true;
            ps.holdingProjectile = true;
        }
    }

    void Throw()
    {
        thrown = true;
        beingCarried = false;
        // The launch speed adds 15 to the player's run speed, so a muddy player throws more
        // slowly.
        rb.velocity = ps.cam.transform.forward * (15f + ps.baseRun);
        ps.holdingProjectile = false;
        transform.position = ps.transform.position;
        transform.rotation = ps.cam.transform.rotation;

        Debug.Log(ps.cam.transform.rotation + " " + transform.rotation);
        audioDevice.PlayOneShot(projectileSound[id]);
        billboard.enabled = true;
    }

    /// <summary>
    /// A healing item restores -damage + 2: with the default damage of 2 that is 4. Health is
    /// healed first, and the shield only if health is full. Its sound plays through the
    /// controller's source because this object is being destroyed. Otherwise the player takes
    /// damage + 1, which is 3 by default.
    /// </summary>
    void Use()
    {
        ps.holdingProjectile = false;
        Destroy(this.gameObject);

        if (damage < 0 && id > 9)
        {
            if (ps.health < ps.maxHealth)
            {
                ps.HealPlayer(-damage + 2);
            }
            else if (ps.shield < ps.maxShield)
            {
                ps.HealPlayer(-damage + 2, true);
            }

            ps.gc.audioDevice.PlayOneShot(projectileSound[id]);
        }
        else
        {
            ps.DamagePlayer(damage + 1);
        }
    }
}

/*
 * Runs a timed attack that spawns a projectile every 0.75 seconds, parented to this object. Once
 * attackDuration reaches zero, it hands control back through EnemyTurnOver.
 */
using UnityEngine;

public class TenSecondTest : DeltaAttack
{
    public float cooldown;
    public GameObject beastProj;
    public Transform spawner;
    void Start()
    {
        Debug.Log("attacking lol");
    }

    // Update is called once per frame
    void Update()
    {
        if (attackDuration <= 0)
        {
            Debug.Log("attackings done");
            battleParent.EnemyTurnOver();
        } else
        {
            attackDuration -= Time.deltaTime;
        }
        // A starting cooldown of zero or less spawns the first projectile immediately.
        if (cooldown <= 0)
        {
            CreateProjectile();
            cooldown = 0.75f;
        } else
        {
            cooldown -= Time.deltaTime;
        }
    }
    void CreateProjectile()
    {
        GameObject proj = Instantiate(beastProj, spawner.position, Quaternion.identity);
        // Parenting ties each projectile to this attack object.
        proj.transform.SetParent(transform);
        proj.GetComponent<BeastHeadProjScript>().spawned = true;
    }
}

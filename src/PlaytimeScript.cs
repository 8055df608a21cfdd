/*
 * Each frame she picks a new wander point once the agent has all but stopped, counts the shot
 * timer down, and only when it is spent tries a shot. A shot needs a clear ray to the player, and
 * a miss leaves the timer at zero, so she fires on the first frame he comes into view. GetKilled
 * is a coroutine that the caller must start.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.AI;

// Playtime, the sniper: wanders and shoots the player (1 damage) every shotRate seconds while she sees
// him. A safety star kills her (objectask 1).
public class PlaytimeScript : NPCBase
{
    public GameControllerScript gc;
    public Transform wanderTarget;
    public AILocationSelectorScript wanderer;
    public float shotRate = 3f;
    public AudioClip shot;
    public AudioClip killed;
    AudioSource audioDevice;
    NavMeshAgent agent;
    float shotTimer;
    bool dead;

    void Start()
    {
        agent = GetComponent<NavMeshAgent>();
        audioDevice = GetComponent<AudioSource>();
        shotTimer = shotRate;
    }

    void Update()
    {
        if (dead)
        {
            agent.speed = 0f;
            return;
        }
        // A speed of 1 or less counts as arrived or stuck, so she is sent to a fresh wander point.
        if (agent.velocity.magnitude <= 1f)
        {
            wanderer.GetNewTarget();
            agent.SetDestination(wanderTarget.position);
        }
        if (shotTimer > 0f)
        {
            shotTimer -= Time.deltaTime;
            return;
        }
        Vector3 toPlayer = gc.playerTransform.position - transform.position;
        if (Physics.Raycast(transform.position, toPlayer, out RaycastHit hit, Mathf.Infinity, 769, QueryTriggerInteraction.Ignore) && hit.transform.tag == "Player")
        {
            audioDevice.PlayOneShot(shot);
            gc.player.DamagePlayer(1);
            gc.currentSave.Data.ShotsFiredBySniper++;
            shotTimer = shotRate;
        }
    }

    public IEnumerator GetKilled()
    {
        dead = true;
        // A kill in training mode does not complete objectask 1.
        if (gc.mode != "training")
        {
            gc.CompleteObjectask(1);
        }
        audioDevice.PlayOneShot(killed);
        yield return new WaitForSeconds(1f);
        gameObject.SetActive(false);
    }
}

/*
 * Moves an NPC around the navmesh and leaves pipes behind. It wanders to new targets whenever it
 * has almost stopped, or chases the player at a faster speed while whistled. When its pipe
 * cooldown has run out, touching the player, or a swinging door while not whistled, drops a pipe
 * at its position. That also ends the whistle, restores normal speed and restarts the 60-second
 * cooldown.
 */
using UnityEngine;
using UnityEngine.AI;

public class SuperFuckingScript : NPCBase
{
    public ItemManager itemManager;
    public Transform player;
    public Transform wanderTarget;
    public AILocationSelectorScript wanderer;
    public float coolDown;
    private NavMeshAgent agent;
    public GameControllerScript gc;
    public float pipeCoolDown = 60f;
    public bool pipeSave;
    public bool whistled;
    public float normalSpeed;
    public float whistledSpeed;

    // Start is called before the first frame update
    void Start()
    {
        agent = GetComponent<NavMeshAgent>();
        Wander();
    }

    // Update is called once per frame
    void Update()
    {
        // Both timers count down in seconds and stop once they reach zero or below.
        if(coolDown > 0)
        {
            coolDown -= 1f * Time.deltaTime;
        }

        if(pipeCoolDown > 0)
        {
            pipeCoolDown -= 1f * Time.deltaTime;
        }
    }

    void FixedUpdate()
    {
        // A new wander target is picked only when the agent is nearly stopped (speed ≤ 1), the
        // 1-second cooldown has passed and it is not whistled. While whistled, it re-targets the
        // player every physics step.
        if(agent.velocity.magnitude <= 1f & coolDown <= 0f & !whistled)
        {
            Wander();
        }
        else if (whistled)
        {
            TargetPlayer();
            agent.speed = whistledSpeed;
        }
    }

    void Wander()
    {
        // Asks the selector for a new target, then sends the agent to wanderTarget's current
        // position.
        wanderer.GetNewTarget();
        agent.SetDestination(wanderTarget.position);
        coolDown = 1f;
    }

    void OnTriggerEnter(Collider other)
    {
        if (pipeCoolDown <= 0 & !pipeSave)
        {
            // & binds tighter than ||, so this reads (door and not whistled) or player: the player
            // triggers a pipe even while whistled.
            if(other.tag == "SwingingDoor" & !whistled || other.tag == "Player")
            {
                whistled = false;
                pipeCoolDown = 60f;
                // pipeSave blocks another drop until the NPC leaves a trigger.
                pipeSave = true;
                // The pipe is placed at the NPC's x and z with a fixed height of 4.
                Vector3 position = new Vector3(transform.position.x, 4, transform.position.z);
                itemManager.SpawnPipe(position, false, true);
                agent.speed = normalSpeed;
            }
        }

    }

    void OnTriggerExit(Collider other)
    {
        // Leaving any collider clears the guard, not only the one that caused the drop.
        pipeSave = false;
    }

    void TargetPlayer()
    {
        agent.SetDestination(player.position);
        coolDown = 1f;
    }
}

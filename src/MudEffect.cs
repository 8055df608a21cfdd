/*
 * Slows a NavMeshAgent NPC or the player while it touches an object whose name contains "Mud".
 * OnTriggerStay refreshes a short timer on every physics step of contact. Update applies the slow
 * once when the timer is running and restores speed once it runs out, with inMud marking which
 * state is active. RemoveMudEffect drops the slow at once.
 */
using UnityEngine;
using UnityEngine.AI;

public class MudEffect : MonoBehaviour
{
    NavMeshAgent agent;
    public float mudTimer;
    public float defSpeed;
    public bool inMud;
    public bool isPlayer;
    public PlayerScript playerScript;
    void Start()
    {
        agent = GetComponent<NavMeshAgent>();
        if (!isPlayer)
        {
            defSpeed = agent.speed;
        }
        else
        {
            // For the player the reference speed is taken from baseWalk at start.
            defSpeed = playerScript.baseWalk;
        }
        
    }

    void Update()
    {
        if (mudTimer > 0)
        {
            mudTimer -= Time.deltaTime;
            // inMud makes the slow apply once on entry rather than every frame. The player's
            // speeds are scaled by a quarter. Example: defSpeed 15 gives walk 3.75 and run (15 +
            // 9) × 0.25 = 6. With boots active the speeds are left alone, but inMud is still set.
            if(!inMud)
            {
                if (!isPlayer)
                {
                    agent.speed = defSpeed * 0.5f;
                }
                else
                {
                    if (!playerScript.bootsActive)
                    {
                        playerScript.walkSpeed = defSpeed * 0.25f;
                        playerScript.runSpeed = (defSpeed + 9) * 0.25f;
                        playerScript.baseWalk = defSpeed * 0.25f;
                        playerScript.baseRun = (defSpeed + 9) * 0.25f;
                    }
                    
                }
                inMud = true;
            }
        }
        else
        {
            if(inMud)
            {
                if (!isPlayer)
                {
                    agent.speed = defSpeed;
                }
                else
                {
                    // The player is restored to fixed values of 15 walk and 24 run, not to
                    // defSpeed.
                    playerScript.walkSpeed = 15f;
                    playerScript.runSpeed = 24f;
                    playerScript.baseWalk = 15f;
                    playerScript.baseRun = 24f;
                }
                inMud = false;
            }
        }
    }

    private void OnTriggerStay(Collider other)
    {
        if(other.transform.name.Contains("Mud"))
        {
            // 0.1 s outlasts the gap between physics steps, so the slow holds while contact
            // continues and ends about 0.1 s after leaving.
            mudTimer = 0.1f;
            Debug.Log("MUDDDDD");
        }
    }

    public void RemoveMudEffect()
    {
        mudTimer = 0;
        inMud = false;
        if (!isPlayer)
        {
            agent.speed = defSpeed;
        }
        else
        {
            playerScript.walkSpeed = 15f;
            playerScript.runSpeed = 24f;
            playerScript.baseWalk = 15f;
            playerScript.baseRun = 24f;
        }
    }
}

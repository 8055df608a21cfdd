using UnityEngine;
using UnityEngine.AI;

// 1st Prize: wanders and carries the player along while the player is in his way (hugging). A safety
// star makes him go crazy: he lets go and races around for crazyTime seconds.
public class FirstPrizeScript : NPCBase
{
    public GameControllerScript gc;
    public Transform wanderTarget;
    public AILocationSelectorScript wanderer;
    public float normalSpeed = 10f;
    public float crazySpeed = 40f;
    public float crazyTime = 15f;
    NavMeshAgent agent;
    float crazyTimer;

    void Start()
    {
        agent = GetComponent<NavMeshAgent>();
    }

    void Update()
    {
        if (crazyTimer > 0f)
        {
            crazyTimer -= Time.deltaTime;
        }
        agent.speed = crazyTimer > 0f ? crazySpeed : normalSpeed;
        if (agent.velocity.magnitude <= 1f)
        {
            wanderer.GetNewTarget();
            agent.SetDestination(wanderTarget.position);
        }
        if (gc.player.hugging)
        {
            gc.player.transform.position += agent.velocity * Time.deltaTime;
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player" && crazyTimer <= 0f)
        {
            gc.player.hugging = true;
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.tag == "Player")
        {
            gc.player.hugging = false;
        }
    }

    public void GoCrazy()
    {
        crazyTimer = crazyTime;
        gc.player.hugging = false;
        wanderer.GetNewTarget();
        agent.SetDestination(wanderTarget.position);
    }
}

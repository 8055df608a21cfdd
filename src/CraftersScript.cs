using UnityEngine;
using UnityEngine.AI;

// Crafters: stands still until the player, carrying angerNotebooks or more notebooks, comes within
// angerDistance; then rushes him and throws him to a random spot. Water makes him die ("die" animation,
// whose event calls DieFr).
public class CraftersScript : NPCBase
{
    public GameControllerScript gc;
    public Transform wanderTarget;
    public AILocationSelectorScript wanderer;
    public Animator anim;
    public AudioSource audioDevice;
    public AudioClip die;
    public float chaseSpeed = 30f;
    public float angerDistance = 20f;
    public int angerNotebooks = 7;
    public bool angry;
    public bool dying;
    NavMeshAgent agent;

    void Start()
    {
        agent = GetComponent<NavMeshAgent>();
    }

    void Update()
    {
        if (dying)
        {
            agent.speed = 0f;
            return;
        }
        Vector3 playerPosition = gc.playerTransform.position;
        if (!angry && gc.notebooks >= angerNotebooks && Vector3.Distance(transform.position, playerPosition) < angerDistance)
        {
            angry = true;
        }
        if (angry)
        {
            agent.speed = chaseSpeed;
            agent.SetDestination(playerPosition);
        }
        else
        {
            agent.speed = 0f;
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player" && angry && !dying)
        {
            wanderer.GetNewTarget();
            gc.player.StartCoroutine(gc.player.Teleport(wanderTarget));
            angry = false;
        }
    }

    public void DieFr()
    {
        gameObject.SetActive(false);
    }
}

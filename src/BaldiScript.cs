using UnityEngine;
using UnityEngine.AI;

// The chaser (Taldi). Still until he gets angry; then he walks to the loudest noise he heard, chases the
// player on sight and wanders otherwise, faster the angrier he is. Touching the player catches him.
public class BaldiScript : NPCBase
{
    public GameControllerScript gc;
    public Transform wanderTarget;
    public AILocationSelectorScript wanderer;
    public TaldicatorScript taldicator;
    public float baseSpeed = 8f;
    public float angerSpeed = 4f;
    // Temporary anger fades at this rate per second, e.g. 0.25 lasts 5 s.
    public float tempAngerDecay = 0.05f;
    public float anger;
    public float tempAnger;
    NavMeshAgent agent;
    float heardPriority;
    Vector3 heardPosition;

    // OnEnable, not Start: Hear may come in the frame he is switched on.
    void OnEnable()
    {
        agent = GetComponent<NavMeshAgent>();
    }

    void Update()
    {
        tempAnger = Mathf.Max(0f, tempAnger - tempAngerDecay * Time.deltaTime);
        float totalAnger = anger + tempAnger;
        // Frozen while calm, during a learning screen and while a catch is pending.
        if (totalAnger <= 0f || gc.learningActive || gc.player.gameOver)
        {
            agent.speed = 0f;
            return;
        }
        agent.speed = baseSpeed + totalAnger * angerSpeed;

        Vector3 toPlayer = gc.playerTransform.position - transform.position;
        if (Physics.Raycast(transform.position, toPlayer, out RaycastHit hit, Mathf.Infinity, 769, QueryTriggerInteraction.Ignore) && hit.transform.tag == "Player")
        {
            agent.SetDestination(gc.playerTransform.position);
        }
        else if (heardPriority > 0f)
        {
            if (Vector3.Distance(transform.position, heardPosition) < 2f)
            {
                heardPriority = 0f;
                if (taldicator != null)
                {
                    taldicator.GoDown();
                }
            }
        }
        else if (agent.velocity.magnitude <= 1f)
        {
            wanderer.GetNewTarget();
            agent.SetDestination(wanderTarget.position);
        }
    }

    // A noise at position; he goes there unless he is already after a louder one.
    public void Hear(Vector3 position, float priority)
    {
        bool goes = priority >= heardPriority;
        if (goes)
        {
            heardPriority = priority;
            heardPosition = position;
            agent.SetDestination(position);
        }
        if (taldicator != null)
        {
            taldicator.PlayAnimation(goes);
        }
    }

    public void GetAngry(float value)
    {
        anger += value;
    }

    public void GetTempAngry(float value)
    {
        tempAnger += value;
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player" && anger + tempAnger > 0f && !gc.learningActive && !gc.player.gameOver)
        {
            gc.GameOver();
        }
    }
}

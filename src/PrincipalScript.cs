using System.Linq;
using UnityEngine;
using UnityEngine.AI;

// The principal (Benson). Wanders; chases the player when he sees him breaking a rule (guilt) or once
// the chores are overdue (fired). A guilty catch gives a detention with new chores; a fired catch ends
// the run.
public class PrincipalScript : NPCBase
{
    public GameControllerScript gc;
    public Transform wanderTarget;
    public AILocationSelectorScript wanderer;
    public float normalSpeed = 10f;
    public float chaseSpeed = 20f;
    public int detentions;
    public bool playerFired;
    NavMeshAgent agent;

    void Start()
    {
        agent = GetComponent<NavMeshAgent>();
    }

    void Update()
    {
        TaskManagingScript tasks = gc.taskScript;
        playerFired = tasks.assigned && !tasks.allTasksDone && tasks.firedTimer >= tasks.timeUntilFired;

        PlayerScript player = gc.player;
        Vector3 toPlayer = player.transform.position - transform.position;
        bool seen = Physics.Raycast(transform.position, toPlayer, out RaycastHit hit, Mathf.Infinity, 769, QueryTriggerInteraction.Ignore) && hit.transform.tag == "Player";
        if (seen && (playerFired || player.guilt > 0f) && !player.gameOver)
        {
            agent.speed = chaseSpeed;
            agent.SetDestination(player.transform.position);
        }
        else if (agent.velocity.magnitude <= 1f)
        {
            agent.speed = normalSpeed;
            wanderer.GetNewTarget();
            agent.SetDestination(wanderTarget.position);
        }
    }

    void OnTriggerEnter(Collider other)
    {
        PlayerScript player = gc.player;
        if (other.tag != "Player" || player.gameOver)
        {
            return;
        }
        if (playerFired)
        {
            gc.currentSave.Data.timesFired++;
            gc.GameOver();
        }
        else if (player.guilt > 0f)
        {
            // One more chore per detention, up to the number of different chores.
            TaskManagingScript tasks = gc.taskScript;
            detentions = Mathf.Min(detentions + 1, tasks.taskIDs.Distinct().Count());
            gc.currentSave.Data.detentions++;
            player.guilt = 0f;
            tasks.ResetTasks();
            tasks.allTasksDone = false;
            tasks.ChooseTasks();
        }
    }
}

/*
 * Starts training for targetNpc when the player enters this trigger. For every target except 2, it
 * also drains one watering_can and one eraser through the ItemManager. If tasks were assigned, it
 * also clears assigned and allTasksDone and resets the tasks.
 */
using UnityEngine;

public class TrainingSpawnerScript : MonoBehaviour
{
    public int targetNpc;
    public TrainingController trainingController;

    private TaskManagingScript taskManagingScript;
    private ItemManager itemManager;

    private void Start()
    {
        // Takes the first matching objects in the scene at Start.
        taskManagingScript = FindObjectOfType<TaskManagingScript>();
        itemManager = FindObjectOfType<ItemManager>();
    }

    private void OnTriggerEnter(Collider lol)
    {
        if(lol.tag == "Player")
        {
            trainingController.StartTrain(targetNpc);

            if(targetNpc != 2)
            {
                itemManager.DrainItemType("watering_can", 1);
                itemManager.DrainItemType("eraser", 1);

                if(taskManagingScript.assigned)
                {
                    taskManagingScript.assigned = false;
                    taskManagingScript.allTasksDone = false;
                    taskManagingScript.ResetTasks();
                }
            }
        }
    }
}

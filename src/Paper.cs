/*
 * Makes a paper pickup for the papers task, which hides itself and raises the paper count when
 * clicked while the task is assigned and not yet finished. ResetPapers shows it again.
 */
using UnityEngine;

public class Paper : Interactable
{
    public override void OnInteract()
    {
        TaskManagingScript taskManager = FindObjectOfType<TaskManagingScript>();
        if (taskManager.assigned && taskManager.papersTask && taskManager.papers < taskManager.maxPapers)
        {
            gameObject.SetActive(false);
            taskManager.papers++;
            taskManager.PlaySoundArray(taskManager.paperCollect);
            // Before the last paper the progress sound plays; when papers reaches maxPapers, the
            // complete sound plays and the save counts one more finished task.
            if (taskManager.papers < taskManager.maxPapers)
            {
                taskManager.PlaySound(taskManager.taskProgress);
                return;
            }
            taskManager.PlaySound(taskManager.taskComplete);
            taskManager.gc.currentSave.Data.tasksDone++;
        }
    }

    public void ResetPapers()
    {
        gameObject.SetActive(true);
    }
}

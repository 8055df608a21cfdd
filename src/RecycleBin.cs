/*
 * Acts as the drop point for carried lunch: it hides the held lunch, raises the lunch count and
 * toggles the item lock back. It checks only the count and whether a lunch is held, not whether
 * the task is assigned.
 */
using UnityEngine;
using TMPro;
using Taldi.Trophy;

public class RecycleBin : Interactable
{
    public bool AchivementCan; // For Trying to keep up with the recycling!! (can this even BE obtained lmao)
    public override void OnInteract()
    {
        TaskManagingScript taskManager = FindObjectOfType<TaskManagingScript>();
        if (taskManager.lunch < taskManager.maxLunch && taskManager.gc.heldLunch.gameObject.activeSelf)
        {
            taskManager.gc.heldLunch.gameObject.SetActive(false);
            taskManager.lunch++;
            taskManager.PlaySound(taskManager.recycle);
            taskManager.gc.player.itemManager.ToggleItemLock();
                // When AchivementCan is set, every deposit unlocks the trophy.
                if (AchivementCan) { TrophyController.Unlock(Trophy.UnnecessaryEffort); }
            // The final deposit, which brings lunch up to maxLunch, plays the complete sound
            // instead of the progress sound and counts one finished task in the save.
            if (taskManager.lunch < taskManager.maxLunch)
            {
                taskManager.PlaySound(taskManager.taskProgress);
                return;
            }
            taskManager.PlaySound(taskManager.taskComplete);
            taskManager.gc.currentSave.Data.tasksDone++;
            
        }
    }
}

/*
 * Makes a lunch pickup that hides itself, shows the held lunch and toggles the item lock. This
 * happens only while the cafeteria task is assigned, fewer than maxLunch have been recycled, and
 * none is already carried. ResetLunch shows it again.
 */
using UnityEngine;

public class Lunch : Interactable
{
    public override void OnInteract()
    {
        TaskManagingScript taskManager = FindObjectOfType<TaskManagingScript>();
        if (taskManager.assigned && taskManager.cafeTask && taskManager.lunch < taskManager.maxLunch && !taskManager.gc.heldLunch.gameObject.activeSelf)
        {
            gameObject.SetActive(false);
            taskManager.gc.heldLunch.gameObject.SetActive(true);
            taskManager.gc.player.itemManager.ToggleItemLock();
        }
    }

    public void ResetLunch()
    {
        gameObject.SetActive(true);
    }
}

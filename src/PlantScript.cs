/*
 * Tracks one plant for a watering task. Water marks it watered for 30 seconds and counts it toward
 * the task, and Update restores its original look once the cooldown runs out.
 */
using UnityEngine;

public class PlantScript : MonoBehaviour
{
    public SpriteRenderer sprite;
    public bool watered;
    float cooldown;
    Material originalMat;
    // Start is called before the first frame update
    void Start()
    {
        originalMat = sprite.material;
    }

    // Update is called once per frame
    public void Update()
    {
        if (cooldown > 0)
        {
            cooldown -= 1 * Time.deltaTime;
        }
        else
        {
            // DryUp runs every frame while the cooldown is 0 or less, so an unwatered plant keeps
            // its original material. Drying does not lower taskScript.plants.
            DryUp();
        }
    }

    public void Water()
    {
        TaskManagingScript
            taskScript = FindObjectOfType<TaskManagingScript>();

        // Watering needs an assigned plants task, a plant not yet watered, and a count still below
        // maxPlants.
        if (taskScript.assigned && taskScript.plantsTask && !watered && taskScript.plants < taskScript.maxPlants)
        {
            sprite.material = taskScript.wateredMaterial;
            watered = true;
            taskScript.plants++;
            cooldown = 30f;
            taskScript.PlaySoundArray(taskScript.waterSpray);
            // The watering that reaches maxPlants plays the complete sound and adds one to
            // tasksDone.
            if (taskScript.plants < taskScript.maxPlants)
            {
                taskScript.PlaySound(taskScript.taskProgress);
            }
            else
            {
                taskScript.PlaySound(taskScript.taskComplete);
                taskScript.gc.currentSave.Data.tasksDone++;
            }
        }
    }

    public void DryUp()
    {
        sprite.color = Color.white;
        sprite.material = originalMat;
        watered = false;
    }
}

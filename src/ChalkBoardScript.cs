/*
 * Chalkboard that counts toward the chalk task when erased. Update reapplies the material every
 * frame from the erased flag, so UnErase alone restores the original look.
 */
using UnityEngine;

public class ChalkBoardScript : MonoBehaviour
{
    public MeshRenderer mesh;
    public Material erasedMaterial;
    private Material originalMaterial;
    public bool erased = false;
    void Start()
    {
        mesh = GetComponent<MeshRenderer>();
        originalMaterial = mesh.material;
    }

    // Update is called once per frame
    void Update()
    {
        if (erased) {
            mesh.material = erasedMaterial;
        } else {
            mesh.material = originalMaterial;
        }

    }

    public void Erase() {
        TaskManagingScript tms = FindObjectOfType<TaskManagingScript>();
        // Counts only while the chalk task is assigned, this board is not yet erased and the task
        // is below its maximum. Reaching maxChalk plays the completion sound and adds one to the
        // saved tasksDone.
        if (tms.assigned && tms.chalkTask && !erased && tms.chalk < tms.maxChalk) {
            erased = true;
            tms.chalk++;
            tms.PlaySound(tms.chalkboardWipe);
            if (tms.chalk >= tms.maxChalk) {
                tms.PlaySound(tms.taskComplete);
                tms.gc.currentSave.Data.tasksDone++;
            }
            else {
                tms.PlaySound(tms.taskProgress);
            }
        }
    }

    public void UnErase() {
        erased = false;
    }
}

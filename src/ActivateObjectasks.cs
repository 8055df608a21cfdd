/*
 * Opens the objectask screen for the player. On the first call it records the unlock in the save,
 * saves it and grants a trophy. After that it spawns the screen only if the player is not already
 * in one, and wires it to the controller and the player.
 */
using Taldi.Trophy;
using UnityEngine;

public class ActivateObjectasks : MonoBehaviour
{
    public GameControllerScript gc;
    public Transform player;
    public PlayerScript playerScript;
    public GameObject objectasks;
    public float openingDistance;

    public void TurnOnNES()
    {
        if(!gc.currentSave.Data.objectasksUnlocked)
        {
            gc.currentSave.Data.objectasksUnlocked = true;
            gc.currentSave.Save();
            TrophyController.Unlock(Trophy.AndSoItBeginsAgain);
        }
        // The inObjectasks flag stops repeated calls from opening a second screen. Zeroing
        // moveDirection stops the player from drifting while the screen is open.
        if (!playerScript.inObjectasks)
        {
            GameObject nes = Instantiate(objectasks);
            nes.GetComponent<ObjectaskSystem>().gc = gc;
            nes.GetComponent<ObjectaskSystem>().player = playerScript;
            nes.GetComponent<ObjectaskSystem>().intro = true;
            playerScript.inObjectasks = true;
            playerScript.moveDirection = Vector3.zero;
        }
    }
}

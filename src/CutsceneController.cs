/*
 * Switches from the player and main cameras to the cutscene camera and back. EndCutscene turns
 * both cameras on whatever their earlier state, and each call shows or hides only the cutscene
 * passed in.
 */
using UnityEngine;
using UnityEngine.UI;

public class CutsceneController : MonoBehaviour
{
    public GameObject playerCam;
    public GameObject mainCam;
    public GameObject cutsceneCam;

    public GameObject[] cutscenes;

    public void StartCutscene(GameObject cutscene) {
        playerCam.SetActive(false);
        mainCam.SetActive(false);
        cutsceneCam.SetActive(true);
        cutscene.SetActive(true);
    }
    public void EndCutscene(GameObject cutscene) {
        playerCam.SetActive(true);
        mainCam.SetActive(true);
        cutsceneCam.SetActive(false);
        cutscene.SetActive(false);
    }
}

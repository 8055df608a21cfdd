/*
 * Starts the intro on the player's doomHand when the player looks straight at this object while it
 * is active. The object is hit by a ray from the centre of the screen. The intro moves the hand
 * and its parent, sets walk and run speeds to 15 and 24, and turns off both this object and the
 * one in bruh, so it fires only once. Awake shows places[1] instead of places[0] when the save's
 * failure flag is set, and abodeAudio plays only when that flag is false.
 */
using UnityEngine;

public class ImLazySoImGivingTheSecretSceneAFaderScript : MonoBehaviour
{
    public PlayerScript player;
    public ImLazySoImGivingTheSecretSceneAFaderScript bruh;
    public bool main;
    public AudioSource abodeAudio;
    public bool active = true;
    public SaveLoadSystem currentSave;

    public GameObject[] places;



    private void Awake()
    {
        currentSave = Singleton<SaveLoadSystem>.Instance;
        if (currentSave.Data.failure == true)
        {
            places[0].SetActive(false);
            places[1].SetActive(true);
        }
    }

    private void Update()
    {
        RaycastHit hit;
        // The ray has no distance limit, but this object must be the first collider it hits.
        if (active && Physics.Raycast(Camera.main.ScreenPointToRay(new Vector3(Screen.width/2, Screen.height / 2, 0)), out hit) && hit.collider.gameObject == gameObject)
        {
            if (Singleton<SaveLoadSystem>.Instance.Data.failure == false)
            {
                abodeAudio.Play();
            }
            Debug.Log("ball");
            player.doomHand.transform.localPosition = new Vector3(0, -100, 0);
            player.doomHand.transform.parent.localPosition = new Vector3(0, 940, 0);
            Debug.Log(player.doomHand.transform.parent.localPosition);
            player.baseWalk = 15;
            player.baseRun = 24;
            player.walkSpeed = 15;
            player.runSpeed = 24;
            player.doomHand.harryIntro = true;
            player.doomHand.gameObject.SetActive(true);
            active = false;
            bruh.active = false;
        }
    }
}

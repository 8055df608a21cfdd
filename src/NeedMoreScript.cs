/*
 * Plays the door clip once when the player enters this trigger while fewer than two notebooks are
 * collected.
 */
using UnityEngine;
using UnityEngine.UI;

public class NeedMoreScript : MonoBehaviour
{
    public GameControllerScript gc;
    public AudioSource audioDevice;
    public AudioClip baldiDoor;
    private void OnTriggerEnter(Collider other)
    {
        if (gc.notebooks < 2 & other.tag == "Player")
        {
            this.audioDevice.PlayOneShot(this.baldiDoor, 1f);
        }
    }
}

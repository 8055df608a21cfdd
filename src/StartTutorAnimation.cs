/*
 * When the player enters the trigger, it sets the tutor's "Wave" animator flag and plays the wave
 * sound half a second later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class StartTutorAnimation : MonoBehaviour
{
    public Animator baldiTutor;
    public AudioSource audioDevice;
    public AudioClip baldiWaveAudio;
    void OnTriggerEnter(Collider other)
    {
        if(other.tag == "Player")
        {
            // The flag is checked before it is set, so the sound plays only on the first entry.
            if(baldiTutor.GetBool("Wave") != true)
            {
                StartCoroutine(StupidWaveShit());
            }

            baldiTutor.SetBool("Wave", true);
        }
    }

    IEnumerator StupidWaveShit()
    {
        yield return new WaitForSeconds(0.5f);
        audioDevice.PlayOneShot(baldiWaveAudio);
    }
}

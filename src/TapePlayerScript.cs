using UnityEngine;

// The tape player or pay phone: used with a tape or a quarter it plays its clip.
public class TapePlayerScript : MonoBehaviour
{
    public AudioClip tape;
    AudioSource audioDevice;

    void Start()
    {
        audioDevice = GetComponent<AudioSource>();
    }

    public void Play()
    {
        audioDevice.PlayOneShot(tape);
    }
}

using UnityEngine;

// A dropped alarm clock: rings after ringTime seconds, Baldi hears it, then it goes away.
public class AlarmClockScript : MonoBehaviour
{
    public BaldiScript baldi;
    public float ringTime = 15f;
    public AudioClip ring;
    AudioSource audioDevice;
    bool rang;

    void Start()
    {
        audioDevice = GetComponent<AudioSource>();
    }

    void Update()
    {
        ringTime -= Time.deltaTime;
        if (ringTime <= 0f && !rang)
        {
            rang = true;
            audioDevice.PlayOneShot(ring);
            if (baldi != null && baldi.isActiveAndEnabled)
            {
                baldi.Hear(transform.position, 8f);
            }
            Destroy(gameObject, 5f);
        }
    }
}

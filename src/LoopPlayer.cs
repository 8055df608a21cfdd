using UnityEngine;

// One music loop of the Harry fight (gc.loopPlayerMain / gc.loopPlayerDrums). The position is kept in
// ticks and advances with time at Tempo (1 = normal speed), which also sets the pitch of the source.
public class LoopPlayer : MonoBehaviour
{
    public AudioSource source;
    public float ticksPerSecond = 480f;
    // Length of the loop in ticks; the position wraps there. 0 never wraps.
    public long loopLength;
    public float Tempo = 1f;
    double position;
    bool playing;

    public long Ticks => (long)position;

    void Update()
    {
        if (!playing)
        {
            return;
        }
        position += Time.deltaTime * ticksPerSecond * Tempo;
        if (loopLength > 0)
        {
            position %= loopLength;
        }
        source.pitch = Tempo;
    }

    public void Play()
    {
        playing = true;
        source.Play();
    }

    public void Seek(long ticks)
    {
        position = ticks;
    }

    public void Stop()
    {
        playing = false;
        source.Stop();
    }
}

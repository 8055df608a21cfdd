/*
 * Shared base for the microgames: Start treats the object's first AudioSource as sfx and the
 * second as music, sets the music pitch to bpm, plays the theme and then calls OnGameStart.
 * Subclasses report results through CompleteGame and FailGame, which only set success.
 */
using UnityEngine;

public class MicroGameBase : MonoBehaviour
{
    public enum MicrogameTypes
    {
        Mouse,
        Arrows,
        Keyboard,
        Spacebar,
        ArrowsUD,
        Numbers
    }
    private protected AudioSource[] audioDevice;

    public float bpm;
    public string instruction;
    public AudioClip theme;
    public MicrogameTypes microgameType;
    public float timeLeft = 8;
    [NaughtyAttributes.ReadOnly]
    public bool success;
    [NaughtyAttributes.ReadOnly]
    public bool impossible;

    
    public AudioSource sfx => audioDevice[0];
    public AudioSource music => audioDevice[1];


    private void Start()
    {
        audioDevice = GetComponents<AudioSource>();
        music.pitch = bpm;
        music.PlayOneShot(theme);
        OnGameStart();
    }
    
    public virtual void OnGameStart() {}
    public virtual void OnGameEnd() {}
    public virtual void OnMusicBeat() {}

    /// <summary>
    /// Ignored in an impossible round, so this method never sets success to true there.
    /// </summary>
    public void CompleteGame()
    {
        if (impossible)
           return;

       success = true;
    }
    public void FailGame()
    {
        success = false;
    }
}

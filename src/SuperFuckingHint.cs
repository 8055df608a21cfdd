/*
 * Plays a timed text sequence and then ends the game through the game controller. The cutscene
 * coroutine starts one typing coroutine per line and waits between lines. Each typing coroutine
 * writes its line into the shared text one character at a time.
 */
using System.Collections;
using System.Collections.Generic;
using NorroVik.Extensions.Coroutines;
using UnityEngine;
using TMPro;

public class SuperFuckingHint : MonoBehaviour
{
    public TMP_Text text;
    public GameControllerScript gc;
    public bool lmao;
    public float timer = 6f;
    public float basicTextTime = 0.2f;
    string typing;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    public IEnumerator FuckassCutscene()
    {
        // lmao is set to true when the sequence begins.
        lmao = true;
        // Each wait should cover the typing time; a line still typing stops when the next one starts.
        StartCoroutine(Type("can you hear me...?"));
        yield return new WaitForSecondsUnscaled(6f);
        StartCoroutine(Type("..."));
        yield return new WaitForSecondsUnscaled(2f);
        StartCoroutine(Type("listen to me closely."));
        yield return new WaitForSecondsUnscaled(6f);
        StartCoroutine(Type("for us to face eachother, there is a challenge ahead of you."));
        yield return new WaitForSecondsUnscaled(14f);
        StartCoroutine(Type("win this game, but do worse. fail, if you will"));
        yield return new WaitForSecondsUnscaled(15f);
        StartCoroutine(Type("the rest lies within a stolen prized possession"));
        yield return new WaitForSecondsUnscaled(10f);
        StartCoroutine(Type("i cannot see you, i cannot hear you, i cannot feel you."));
        yield return new WaitForSecondsUnscaled(11f);
        StartCoroutine(Type("farewell."));
        yield return new WaitForSecondsUnscaled(3f);
        // The sequence ends by calling ExitGame on the game controller after the last wait.
        gc.ExitGame();
    }

    public IEnumerator Type(string ballsack)
    {
        // Stores this line as the one being typed and clears the text. A later call overwrites
        // typing, which makes this loop's check fail so it stops adding characters.
        typing = ballsack;
        text.text = "";
        for (int i = 0; i < ballsack.Length && typing == ballsack; i++)
        {
            text.text += ballsack[i];
            yield return new WaitForSecondsUnscaled(basicTextTime + Random.Range(-50, 50) / 100);
        }
    }
}

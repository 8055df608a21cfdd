/*
 * Runs a key-mashing round that types out a generated passkey: each key press plays a random
 * typing sound and reveals the next character. Awake gathers the text boxes among textArray's
 * children and builds the uppercase passkey; once every character is shown, FinishedPassword shows
 * a win or error box and completes the round unless it is impossible.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using NorroVik.Extensions.Encryption;
using NorroVik.Extensions.Random;

public class MicroGame_WinXP : MicroGameBase
{
    private String passkey = "";
    private int curChar = 0;
    private List<TMP_Text> texts = new List<TMP_Text>();
    [SerializeField]
    private Transform textArray;
    private bool completed => curChar >= passkey.Length;
    [SerializeField]
    private List<AudioClip> typey = new List<AudioClip>();
    [SerializeField]
    private GameObject mashText;
    [SerializeField]
    private Image errorBox;
    [SerializeField]
    private GenericDictionary<string, Sprite> errorBoxes = new GenericDictionary<string, Sprite>();
    [SerializeField]
    private GenericDictionary<string, AudioClip> errorSounds = new GenericDictionary<string, AudioClip>();

    private void Awake()
    {
        foreach (Transform transform in textArray)
        {
            if (transform.TryGetComponent<TMP_Text>(out TMP_Text text))
            {
                texts.Add(text);
                text.text = "";
            }
        }

        passkey = Encryptor.PasskeyGenerator(25).ToString().ToUpper();
    }
    private void Update()
    {
        if (completed)
            return;

        if (Input.anyKeyDown)
        {
            sfx.PlayOneShot(NorroVik.Extensions.Random.Random.RandomElement(typey));
            RevealPass();
        }
    }

    private void RevealPass()
    {
        if (completed)
            return;

        // Integer division sends characters 0 to 4 to the first box and 5 to 9 to the second, and
        // the modulo wraps around, so character 17 with three boxes lands in box 0.
        texts[Mathf.FloorToInt(curChar / 5) % texts.Count].text += passkey[curChar];
        curChar++;

        if (completed)
            FinishedPassword();
    }

    private void FinishedPassword()
    {
        // The same key picks both the box sprite and the sound from the two serialized
        // dictionaries.
        string key = impossible ? "Error" : "Win";

        mashText.SetActive(false);
        errorBox.gameObject.SetActive(true);
        errorBox.sprite = errorBoxes[key];

        sfx.PlayOneShot(errorSounds[key]);

        if (!impossible)
            CompleteGame();
    }
}

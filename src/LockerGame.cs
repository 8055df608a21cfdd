/*
 * Runs the locker keypad round: OnGameStart writes a random digit code to the sticky note,
 * NumberPadButton clicks append digits through AddNumber, and NumberPadOkay calls CheckCode to
 * compare the display with the note. A match opens the locker and completes the round; a miss
 * clears the display for another try.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;


public class LockerGame : MicroGameBase
{
    public AudioClip keyPadPress;
    public AudioClip incorrect;
    public AudioClip lockerOpen;

    [Header("Sprite")]
    public Image lockerSprite;
    public Sprite openLocker;

    [Header("Keypad")]
    public GameObject keyPad;

    [Header("Digital Display")]
    public GameObject digitalDisplay;
    public TMP_Text display;

    [Header("Sticky Note")]
    public TMP_Text code;
    public string randomCode;
    public string[] impossibleCode;

    // Start is called before the first frame update
    public override void OnGameStart()
    {
        display.text = "";
        randomCode = "";
        if(impossible == false)
            GenerateCode(UnityEngine.Random.Range(2,3));
        else
            GenerateCode(14);

        code.text = randomCode;
    }

    private void Update()
    {
        // In an impossible round the note gets a fresh 14-digit code every frame.
        if (impossible)
        {
            randomCode = "";
            GenerateCode(14);
            code.text = randomCode;
        }
    }

    private void GenerateCode(int length)
    {
        for (int i = 0; i < length; i++)
        {
            randomCode += UnityEngine.Random.Range(0, 10).ToString();
        }
    }

    public void AddNumber(int num)
    {
        display.text += num.ToString();
        sfx.PlayOneShot(keyPadPress);
    }

    public void CheckCode()
    {
        // Entries too long for an int fail to parse and skip this check; 8888 or 12345 qualify.
        if(int.TryParse(display.text, out int entered) && entered >= 8888)
        {
            //Easter eggg!!!!!!!!!!!!?????
            Taldi.Trophy.TrophyController.Unlock(Taldi.Trophy.Trophy.QuadEight);
        }

        if(display.text == code.text)
        {
            keyPad.SetActive(false);
            digitalDisplay.SetActive(false);
            sfx.PlayOneShot(lockerOpen);
            lockerSprite.sprite = openLocker;
            CompleteGame();
        }
        else
        {
            sfx.PlayOneShot(incorrect);
            display.text = "";
        }
    }
}

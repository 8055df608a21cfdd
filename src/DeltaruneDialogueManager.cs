/*
 * Types battle dialogue pages into a TMP box, one character per typingSpeed wait with a blip on
 * each. An optional shadow box gets the same text with the highlight gradient tags removed.
 * SetText starts a page, Typewriter raises maxVisibleCharacters on both boxes in step, Z moves to
 * the next page once typing ends, and X reveals the rest. The last page acts only while
 * battle.aboutToBeastTurn is set. A Bubble writer then starts the enemy's attack, and a Bottom
 * writer loads a line into battle.speechBubble, starts that writer and closes itself.
 */
using NorroVik.Extensions.Random;
using System;
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class DeltaruneDialogueManager : MonoBehaviour
{

    [Header("Dialogue Display")]
    public TMP_Text textBox;
    public TMP_Text backgroundTextBox;
    /// <summary>
    /// Starts empty, but OnEnable types inputText[page], so lines must be set before the object is
    /// enabled.
    /// </summary>
    public string[] inputText = new string[0];
    public float typingSpeed = 0.033333335f;
    Coroutine typewriterCoroutine;
    [SerializeField] int page;
    public bool isPlaying;

    [Header("Dialogue Function")]
    public bool isInteractable;
    int currentVisibleCharacterIndex;
    /// <summary>
    /// Chooses what the last page does in TextContinue.
    /// </summary>
    public DeltaDialogueType dialogueType;

    [Header("Dialogue Emotion")]
    public Image imageToChange;
    public Sprite[] sprites;
    public int[] spriteIndex;
    /// <summary>
    /// Set directly as the pitch of every blip.
    /// </summary>
    public float pitchRange;
    AudioSource audioDevice;
    public AudioClip textSound;

    [Header("Misc")]
    public DeltaruneBattleController battle;

    public enum DeltaDialogueType
    {
        Bottom,
        Bubble
    }

    void Awake()
    {
        // Done in Awake, so the source exists before OnEnable's first SetText.
        audioDevice = GetComponent<AudioSource>();
    }

    void OnEnable()
    {
        SetText(inputText);
    }

    /// <summary>
    /// Resets to page 0 with no lines and deactivates, which also halts the typewriter coroutine.
    /// </summary>
    public void Disable()
    {
        page = 0;
        inputText = new string[0];
        currentVisibleCharacterIndex = 0;
        isPlaying = false;
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Does the same reset without deactivating the object.
    /// </summary>
    public void ResetWriter()
    {
        page = 0;
        inputText = new string[0];
        currentVisibleCharacterIndex = 0;
        isPlaying = false;
    }

    void Update()
    {
        if (isInteractable)
        {
            if (Input.GetKeyDown(KeyCode.Z))
            {
                if (isPlaying == false)
                {
                    TextContinue();
                }
            }

            if (Input.GetKeyDown(KeyCode.X))
            {
                if (textBox.maxVisibleCharacters != textBox.textInfo.characterCount - 1)
                {
                    Skip();
                }
            }
        }
    }

    /// <summary>
    /// Advances a page while more remain. On the last page nothing happens unless
    /// battle.aboutToBeastTurn is set, so the final page stays up and Z does nothing further.
    /// </summary>
    public void TextContinue()
    {
        if (page < inputText.Length - 1)
        {
            page++;
            SetText(inputText);
        }
        else
        {
            if(battle.aboutToBeastTurn)
            {
                Debug.Log("closed itself");

                // A Bubble writer ends the talking: the enemy attacks, the player's turn ends,
                // NextAttack runs and battle.speechBubble is closed.
                if (dialogueType == DeltaDialogueType.Bubble)
                {
                    battle.enemyAttacking = true;
                    battle.yourTurn = false;
                    battle.NextAttack();
                    battle.speechBubble.Disable();
                }
                else
                {
                    // A Bottom writer hands over to the speech bubble: the bubble's lines are set,
                    // its typewriter is started, and then this box closes itself.
                    Debug.Log("TESTICLE");
                    battle.SetDialogue(Dialogue.GetDialogue("BeastBubble", "Testicle"), true, battle.speechBubble);
                    battle.EnableTypewritter(battle.speechBubble);
                    Disable();
                }
            }
        }
    }

    /// <summary>
    /// Starts typing text[page] without storing text, so TextContinue keeps counting pages with
    /// inputText. Activation may fire OnEnable, and the stop below cancels that run, so only one
    /// typewriter drives the boxes.
    /// </summary>
    public void SetText(string[] text)
    {
        isPlaying = true;
        gameObject.SetActive(true);

        if (typewriterCoroutine != null)
        {
            StopCoroutine(typewriterCoroutine);
        }

        textBox.text = text[page];
        // Both boxes start hidden and are revealed together by Typewriter.
        textBox.maxVisibleCharacters = 0;

        if (backgroundTextBox != null)
        {
            FilterBackgroundText(text[page]);
            backgroundTextBox.maxVisibleCharacters = 0;
        }

        currentVisibleCharacterIndex = 0;
        typewriterCoroutine = StartCoroutine(Typewriter());
    }

    /// <summary>
    /// Stops typing and shows every character in both boxes, each box by its own characterCount.
    /// </summary>
    void Skip()
    {
        StopCoroutine(typewriterCoroutine);
        isPlaying = false;
        textBox.maxVisibleCharacters = textBox.textInfo.characterCount;

        if (backgroundTextBox != null)
        {
            backgroundTextBox.maxVisibleCharacters = backgroundTextBox.textInfo.characterCount;
        }
    }

    /// <summary>
    /// Strips only the three highlight gradient openers and every closing gradient tag, so
    /// '&lt;gradient="redHighlight"&gt;No&lt;/gradient&gt;!' becomes 'No!' in the shadow box. Any
    /// other rich-text tag is copied unchanged.
    /// </summary>
    void FilterBackgroundText(string dialogue)
    {
        string output = dialogue
            .Replace("<gradient=\"yellowHighlight\">", "")
            .Replace("<gradient=\"blueHighlight\">", "")
            .Replace("<gradient=\"redHighlight\">", "")
            .Replace("</gradient>", "");

        backgroundTextBox.text = output;
        isPlaying = true;
    }

    /// <summary>
    /// Sets the pitch to range and then plays the clip once; Typewriter calls it for every revealed
    /// character.
    /// </summary>
    void PlaySound(AudioClip clip, float range = 1f)
    {
        audioDevice.pitch = range;
        audioDevice.PlayOneShot(clip);
    }

    /// <summary>
    /// Reveals one character per step and waits typingSpeed after it. The last index goes through
    /// the end branch, which adds the final character without a sound and clears isPlaying.
    /// </summary>
    IEnumerator Typewriter()
    {
        TMP_TextInfo textInfo = textBox.textInfo;

        while (currentVisibleCharacterIndex < textInfo.characterCount + 1)
        {
            var visibleCount = textInfo.characterCount - 1;

            if (currentVisibleCharacterIndex == visibleCount)
            {
                textBox.maxVisibleCharacters += 1;

                if (backgroundTextBox != null)
                {
                    backgroundTextBox.maxVisibleCharacters += 1;
                }

                isPlaying = false;
                yield break;
            }

            char letter = textInfo.characterInfo[currentVisibleCharacterIndex].character;
            // For non-empty text, index + 1 stays within the counted characters, because the loop
            // leaves through the end branch at index characterCount - 1.
            char nextLetter = textInfo.characterInfo[currentVisibleCharacterIndex + 1].character;
            PlaySound(textSound, pitchRange);

            // A '*' or a run of two spaces shows two extra characters in this step: for '* Hi',
            // index 0 shows '* H' at once after a single wait.
            if (letter == '*' || (letter == ' ' && nextLetter == ' '))
            {
                // The shadow copy jumps with the main box so the two stay in step.
                textBox.maxVisibleCharacters += 2;

                if (backgroundTextBox != null)
                {
                    backgroundTextBox.maxVisibleCharacters += 2;
                }
            }

            bool isRich = false;
            textBox.maxVisibleCharacters += 1;

            if (backgroundTextBox != null)
            {
                backgroundTextBox.maxVisibleCharacters += 1;
            }

            if (letter == '<' || isRich == true)
            {
                isRich = true;
                textBox.maxVisibleCharacters += 1;
                if (letter == '>')
                {
                    isRich = false;
                }
            }
            else
            {
                yield return new WaitForSeconds(typingSpeed);
            }

            currentVisibleCharacterIndex++;
        }
    }
}

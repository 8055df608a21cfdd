/*
 * Types general dialogue pages into a TMP box, one character per typingSpeed wait with a blip on
 * each. An optional shadow box holds the same text minus the highlight gradient tags. SetText
 * stores the lines and starts a page, Typewriter reveals it on both boxes together, Z advances
 * once typing ends, and X shows the rest. After the last page the object simply deactivates.
 */
using NorroVik.Extensions.Random;
using System;
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class DialogueManager : MonoBehaviour
{
    [Header("Dialogue Display")]
    public TMP_Text textBox;
    public TMP_Text backgroundTextBox;
    /// <summary>
    /// One string per page; `page` must stay below its length whenever the object is enabled.
    /// </summary>
    public string[] inputText;
    public float typingSpeed = 0.033333335f;
    Coroutine typewriterCoroutine;
    [SerializeField] int page;
    public bool isPlaying;

    [Header("Dialogue Function")]
    public bool isInteractable;
    int currentVisibleCharacterIndex;

    [Header("Dialogue Emotion")]
    public Image imageToChange;
    public Sprite[] sprites;
    public int[] spriteIndex;
    public float pitchRange;
    AudioSource audioDevice;
    public AudioClip textSound;

    /// <summary>
    /// Fetched in Awake, so the source exists before OnEnable's first SetText.
    /// </summary>
    void Awake()
    {
        audioDevice = GetComponent<AudioSource>();
    }

    /// <summary>
    /// Enabling retypes inputText from the current page.
    /// </summary>
    void OnEnable()
    {
        SetText(inputText);
    }

    /// <summary>
    /// Resets to page 0 with no lines and deactivates, which also halts typing.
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
    /// Does the same reset and leaves the object active.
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
    /// Each Z after typing ends moves one page: with 2 pages, the first call types page 1 and the
    /// second deactivates the object.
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
            // Unlike Disable, this keeps page and inputText, so a later activation retypes the
            // same last page unless ResetWriter runs first.
            gameObject.SetActive(false);
        }
    }

    public void SetText(string[] text)
    {
        // Kept first, so the OnEnable that activation fires types these lines.
        inputText = text;
        isPlaying = true;
        // Activation may fire OnEnable, and the stop below cancels that run, so only one
        // typewriter drives the boxes.
        gameObject.SetActive(true);

        if (typewriterCoroutine != null)
        {
            StopCoroutine(typewriterCoroutine);
        }

        textBox.text = text[page];
        // Starts hidden; Typewriter raises the limit.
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
    /// Stops typing and shows all characters of each box, each by its own characterCount.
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
    /// Removes only these highlight openers and every closing gradient tag, so
    /// 'a&lt;gradient="blueHighlight"&gt;b&lt;/gradient&gt;' becomes 'ab' in the shadow box.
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
    /// The pitch is set to range before each blip.
    /// </summary>
    void PlaySound(AudioClip clip, float range = 1f)
    {
        audioDevice.pitch = range;
        audioDevice.PlayOneShot(clip);
    }

    /// <summary>
    /// Reveals text one step at a time. The last index takes the end branch, which adds the final
    /// character without a sound and clears isPlaying so Z can continue.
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
            // For non-empty text, index + 1 is within the counted characters, since the end branch
            // catches index characterCount - 1.
            char nextLetter = textInfo.characterInfo[currentVisibleCharacterIndex + 1].character;
            PlaySound(textSound, pitchRange);

            // A '*' or two spaces in a row show two extra characters in this step with one wait;
            // for '* Hi' the first step shows '* H'.
            if (letter == '*' || (letter == ' ' && nextLetter == ' '))
            {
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

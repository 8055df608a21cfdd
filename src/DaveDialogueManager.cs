/*
 * Types dialogue pages into a TMP text box one character at a time. A blip plays every other
 * character, and the `dave` object bobs between two positions as each character appears. SetText
 * starts a page, and the Typewriter coroutine reveals it by raising maxVisibleCharacters. Z
 * (TextContinue) moves to the next page once typing ends, and X (Skip) shows the whole page at
 * once. The `page` index and currentVisibleCharacterIndex are shared by all of these, so each new
 * page restarts both. With inDaveShop set, each page also sets the portrait, and the last page can
 * open ds.options instead of the continue indicator.
 */
using NorroVik.Extensions.Random;
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class DaveDialogueManager : MonoBehaviour
{
    [Header("Dialogue Display")]
    public TMP_Text textBox;
    /// <summary>
    /// One string per page. `page` indexes into it, so it must hold at least page + 1 entries when
    /// the object is enabled.
    /// </summary>
    public string[] inputText;
    /// <summary>
    /// Seconds waited after each revealed character.
    /// </summary>
    public float typingSpeed = 0.033333335f;
    Coroutine typewriterCoroutine;
    [SerializeField] int page;
    /// <summary>
    /// True while a page is being typed; Update ignores Z until it goes false.
    /// </summary>
    public bool isPlaying;

    /// <summary>
    /// isInteractable gates both keys in Update. Typewriter and Skip clear it when they open
    /// ds.options.
    /// </summary>
    [Header("Dialogue Function")]
    public bool isInteractable;
    /// <summary>
    /// Shared by Typewriter and Skip; SetText resets it to 0 for each page.
    /// </summary>
    int currentVisibleCharacterIndex;
    
    [Header("Dave's Shop Stuff")]
    public DaveShopScript ds;
    public GameObject dave;
    public bool inDaveShop;
    public bool showOptions;
    public GameObject indicator;
    public int annoyances;

    [Header("Dialogue Emotion")]
    public Image imageToChange;
    public Sprite[] sprites;
    /// <summary>
    /// For each page, the index into sprites for the portrait: on page 1, spriteIndex {0, 2} shows
    /// sprites[2].
    /// </summary>
    public int[] spriteIndex;
    /// <summary>
    /// Set directly as the audio pitch before each blip.
    /// </summary>
    public float pitchRange;
    AudioSource audioDevice;
    public AudioClip textSound;

    void OnEnable()
    {
        // Fetched before SetText, so PlaySound has a source on the first page.
        audioDevice = GetComponent<AudioSource>();
        SetText(inputText);
    }

    /// <summary>
    /// Does the same reset as ResetWriter and then deactivates, which also halts this object's
    /// coroutines, so typing stops.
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
    /// Returns to page 0 and empties inputText but leaves the object active, so lines must be
    /// assigned again before the next enable or TextContinue.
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
                // Skipping is allowed until the box shows every character, which is where the
                // typewriter finishes.
                if (textBox.maxVisibleCharacters != textBox.textInfo.characterCount)
                {
                    Skip();
                }
            }
        }
    }

    /// <summary>
    /// Advances one page, or closes on the last one. With 3 pages, calls on page 0 and page 1 type
    /// pages 1 and 2, and the call on page 2 closes.
    /// </summary>
    public void TextContinue()
    {
        // Hidden here; in the shop, Typewriter shows it again when the next page finishes.
        indicator.SetActive(false);

        if (page < inputText.Length - 1)
        {
            page++;
            SetText(inputText);
        }
        else
        {
           // Closing in the shop resets the portrait and, when leaving, fades out and clears
           // inShop and the leaving flag, so the next visit can leave too.
           if(inDaveShop)
                {
                imageToChange.sprite = sprites[0];

                   if(ds.isLeaving)
                   {
                     ds.FadeIn(1f);
                     ds.gc.inShop = false;
                     ds.isLeaving = false;
                   }
                }

                Disable();
        }
    }

    /// <summary>
    /// Starts typing text[page]. The passed array is not stored, so TextContinue still counts pages
    /// with inputText.
    /// </summary>
    public void SetText(string[] text)
    {
        isPlaying = true;
        // If the object was inactive, this fires OnEnable, which starts typing inputText[page].
        // The stop below then cancels that run.
        gameObject.SetActive(true);

        // Two running typewriters would both raise maxVisibleCharacters and reveal the page twice
        // as fast.
        if (typewriterCoroutine != null)
        {
            StopCoroutine(typewriterCoroutine);
        }

            if(inDaveShop)
            {
            // Pages past the end of spriteIndex keep the previous portrait and only log a warning.
            if(page < spriteIndex.Length)
            {
                imageToChange.sprite = sprites[spriteIndex[page]];
            }
            else
            {
                Debug.LogWarning($"shit wants {page + 1} entries but we only have fucking {spriteIndex.Length}");
            }
            }

        textBox.text = text[page];
        // Hides the whole page; Typewriter raises this limit one character at a time.
        textBox.maxVisibleCharacters = 0;
        currentVisibleCharacterIndex = 0;
        typewriterCoroutine = StartCoroutine(Typewriter());
    }

    /// <summary>
    /// Reveals the full page at once. In the shop it also opens ds.options and clears
    /// isInteractable when an item is being inspected on the last page, and it leaves the coroutine
    /// running.
    /// </summary>
    void Skip()
    {
        if(inDaveShop)
        {
            if(ds.inspectingItem && page == inputText.Length - 1)
            {
                ds.options.SetActive(true);
                isInteractable = false;
            }
        }
        else
        {
        StopCoroutine(typewriterCoroutine);
        }

       // Typewriter reads this shared index, so a run left going in the shop ends after its
       // current wait and does not show the indicator.
       currentVisibleCharacterIndex = textBox.textInfo.characterCount;
       textBox.maxVisibleCharacters = currentVisibleCharacterIndex;
        isPlaying = false;
    }

    /// <summary>
    /// Plays the clip only on odd indices, so characters 1, 3 and 5 blip while 0, 2 and 4 stay
    /// silent. The pitch is set on every call.
    /// </summary>
    void PlaySound(AudioClip clip, int visibleCharacterIndex, float range = 1f)
    {
        audioDevice.pitch = range;

        if (visibleCharacterIndex % 2 == 1)
        {
            audioDevice.PlayOneShot(clip);
        }
    }

    /// <summary>
    /// Even indices place `dave` 5 units higher in local y than odd ones, so it bobs as text types.
    /// </summary>
    public void DaveMove(int visibleCharacterIndex)
    {
        if (visibleCharacterIndex % 2 == 0)
    {
        dave.transform.localPosition = new Vector3(-175f, -85f, 0f);
    }
        else
    {
             dave.transform.localPosition = new Vector3(-175f, -90f, 0f);
    }
    }

    /// <summary>
    /// Reveals one character per typingSpeed wait, and the end branch adds the last one silently.
    /// For "Hi!" (3 characters) the steps show 1, 2 and then 3 characters, leaving
    /// maxVisibleCharacters equal to characterCount, the value at which X stops skipping.
    /// </summary>
    IEnumerator Typewriter()
    {
        TMP_TextInfo textInfo = textBox.textInfo;

        while (currentVisibleCharacterIndex < textInfo.characterCount + 1)
        {
            var visibleCount = textInfo.characterCount - 1;

            // Reached on the last index. In the shop it either hands control to ds.options on the
            // final page of an item inspection or shows the continue indicator.
            if (currentVisibleCharacterIndex == visibleCount)
            {
                textBox.maxVisibleCharacters += 1;

                if(inDaveShop)
                {
                    if(ds.isTalking && ds.inspectingItem && page == inputText.Length - 1)
                    {
                        ds.options.SetActive(true);
                        // Z and X are ignored from here while isInteractable stays false.
                        isInteractable = false;
                    }
                    else
                    {
                        indicator.SetActive(true);
                    }
                }

                // Clearing this lets Z move on in Update.
                isPlaying = false;
                yield break;
            }

            char letter = textInfo.characterInfo[currentVisibleCharacterIndex].character;
            // The sound and the bob run before the reveal and are keyed to the index of the
            // character about to appear.
            PlaySound(textSound, currentVisibleCharacterIndex, pitchRange);
            DaveMove(currentVisibleCharacterIndex);
            bool isRich = false;

            textBox.maxVisibleCharacters += 1;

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

/*
 * On start, shows one random character, a random background and, with a 1 in 100 chance, the rare
 * logo.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TF2CharacterScript : MonoBehaviour
{
    public List<GameObject> characters;
    public GameObject harry;
    public Sprite[] Backgrounds;
    public Image BackgroundImg;
    public Image LogoImg;
    public Sprite LogoRare;

    private void Start()
    {
        RandomizeCharacter();
        RandomizeBackground();
        RareLogo();
    }

    /// <summary>
    /// While harry mode is unlocked but not beaten, only harry is activated and the others are left
    /// as they are. Once it is beaten, harry joins the pool the pick is made from.
    /// </summary>
    public void RandomizeCharacter()
    {
        PlayerData data = Singleton<SaveLoadSystem>.Instance.Data;

        if (data.harryModeUnlocked && !data.harryModeBeaten)
        {
            harry.SetActive(true);
            return;
        }

        if (data.harryModeBeaten)
        {
            characters.Add(harry);
        }

        foreach (GameObject character in characters)
        {
            character.SetActive(false);
        }
        // The int Range excludes its maximum, so the index is 0 to Count - 1.
        int randomIndex = Random.Range(0, characters.Count);
        characters[randomIndex].SetActive(true);
    }

    public void RandomizeBackground()
    {
        BackgroundImg.sprite = Backgrounds[Random.Range(0, Backgrounds.Length)];
    }

    public void RareLogo()
    {
        // Range(0, 100) gives 0 to 99, so a match with 50 happens once in 100 on average.
        if(Random.Range(0, 100) == 50)
        {
            LogoImg.sprite = LogoRare;
        }
    }
}

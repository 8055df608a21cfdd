/*
 * In Awake, reads the current options. When family-friendly mode is on, it swaps the hand image to
 * ffHand and turns on funnyGun.
 */
using UnityEngine;
using UnityEngine.UI;
using Taldi.JSON;

public class FamilyFriendlyManager : MonoBehaviour
{
    OptionsData optionsData;

    public Image doomHand;
    public Sprite ffHand;

    public GameObject funnyGun;
    void Awake()
    {
        optionsData = OptionsData.Current;
        if (optionsData.familyFriendly)
        {
            Debug.Log("OH KMY FUCKING GOD I WANT TO KILL SOMEONE I WANT TO KILL SOMEONE AND KILL MYSELF AFTERWARDS I CANT DO THIS SHIT ANYMORE I HATE EVER6YONE DIE DIE DIE DIE DIE DIE KILL EVERYONE KILL EVERYONE I HOPE EVERYONE DIES");
            doomHand.sprite = ffHand;
            funnyGun.SetActive(true);
        }
    }
}

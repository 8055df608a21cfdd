/*
 * Handles a one-time card decline. Decline shows an alert, plays a sound and starts ShowText,
 * which waits three seconds, puts one of two messages in propText and then shows propText's parent
 * for five seconds. Once declined is set, further calls do nothing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class ATM : MonoBehaviour
{
    public bool declined;
    public GameObject alert;
    public AudioClip declineSound;
    public AudioSource audioSource;
    public TMP_Text propText;

    public void Decline() {
        if (declined) {return;}
        declined = true;
        alert.SetActive(true);
        audioSource.PlayOneShot(declineSound);
        StartCoroutine(ShowText());
    }
    public IEnumerator ShowText() {
        PlayerData saveData = Singleton<SaveLoadSystem>.Instance.Data;
        // Integer Random.Range excludes the upper bound, so this yields 1 to 19, and the second
        // message appears only on a 1, about one time in 19.
        int randNum = Random.Range(1,20);
        yield return new WaitForSeconds(3);
        if (randNum > 1) {
            propText.text = "On closer inspection, the credit card seems to be made out of cardboard.. Is it just a prop?";
        } else {
            propText.text = saveData.name + ".. i remember you're <color=#FF0000>THEFTS";
        }
        propText.transform.parent.gameObject.SetActive(true);
        yield return new WaitForSeconds(5);
        propText.transform.parent.gameObject.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}

/*
 * Implements a card swipe: while the left button is held over CardThingaMabob the card follows the
 * mouse horizontally between MinX and MaxX, and reaching MaxX triggers CheckCard, which judges the
 * swipe by the current Mouse X axis value. Once the game reports success, Update stops moving the
 * card, so an accepted card stays at MaxX.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class Card : MonoBehaviour
{
    public MicroGameBase game;
    public int MaxX;
    public int MinX;
    public RectTransform CardThingaMabob;
    public TMP_Text FunkyDunkyTxt;
    public string FailedSlowText;
    public string FailedFastText;
    public string ImpossibleText;
    public string AcceptedText;
    public AudioSource aud;
    public AudioClip CardAcceptedSfx;
    public AudioClip CardDeclinedSfx;

    public bool Checked;
   
    void Update()
    {
        if (game.success)
            return;

        if(Input.GetMouseButton(0) && RectTransformUtility.RectangleContainsScreenPoint(CardThingaMabob, Input.mousePosition))
        {
            transform.position = new Vector3(Input.mousePosition.x, transform.position.y, transform.position.z);
            transform.position = new Vector3(Mathf.Clamp(transform.position.x, MinX, MaxX), transform.position.y, transform.position.z);
        }
        else
        {
            transform.position = new Vector3(MinX, transform.position.y, transform.position.z);
        }
         // The exact comparison works because the clamp pins x to MaxX once the mouse passes it;
         // Checked keeps this from firing again while the card stays there.
         if(transform.position.x == MaxX && Checked==false)
        {
            Checked = true;
            CheckCard();
        }
    }

    public void CheckCard()
    {
         transform.position = new Vector3(MinX, transform.position.y, transform.position.z);
        // Speeds outside 0.5 to 0.85 are rejected, while the messages use bpm-scaled cutoffs, for
        // example bpm 1.5 gives slow below 0.34 and fast above 1.01.
        if (game.impossible || Input.GetAxis("Mouse X") > 0.85f || Input.GetAxis("Mouse X") < 0.5f)
        {
            if (game.impossible == true)
                DeclineCard(ImpossibleText);
            if (Input.GetAxis("Mouse X") < (0.35f - (game.bpm / 150f)))
                DeclineCard(FailedSlowText);
            if (Input.GetAxis("Mouse X") > (1f + (game.bpm / 150f)))
                DeclineCard(FailedFastText);
            // Cleared so the next swipe to MaxX is checked again.
            Checked = false;
        }
        else
        {
            transform.position = new Vector3(MaxX, transform.position.y, transform.position.z);
            aud.PlayOneShot(CardAcceptedSfx);
            FunkyDunkyTxt.text = AcceptedText;
            game.CompleteGame();
        }
    }

    public void DeclineCard(string Text)
    {
        aud.PlayOneShot(CardDeclinedSfx);
        FunkyDunkyTxt.text = Text;
    }
}

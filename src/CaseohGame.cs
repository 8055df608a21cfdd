/*
 * Adds two inspector fields to MicroGameBase; its FixedUpdate performs no work.
 */
using UnityEngine;

public class CaseohGame : MicroGameBase
{
    public float caseohSpeed;
    public RectTransform caseoh;

    void FixedUpdate()
   {
   }

}

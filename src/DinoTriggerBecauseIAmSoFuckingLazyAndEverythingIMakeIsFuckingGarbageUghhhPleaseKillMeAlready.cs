/*
 * Any 2D trigger contact on this object calls dion.DIE, losing the dino round.
 */
using UnityEngine;
using DG.Tweening;

public class DinoTriggerBecauseIAmSoFuckingLazyAndEverythingIMakeIsFuckingGarbageUghhhPleaseKillMeAlready : MonoBehaviour
{
    public DinoMicrogame dion;
    private void OnTriggerEnter2D(Collider2D col)
    {
        dion.DIE();
    }
}

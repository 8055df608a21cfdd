/*
 * Bruh forwards to crafters.DieFr() on the assigned CraftersScript.
 */
using UnityEngine;

public class UnityIsVeryStupiddd : MonoBehaviour
{
    public CraftersScript crafters;
    public void Bruh()
    {
        crafters.DieFr();
    }
}

/*
 * Turns on the PC menu object when the scene starts.
 */
using UnityEngine;

public class PlatformSpecificMenu : MonoBehaviour
{
    private void Start()
    {
        this.pC.SetActive(true);
    }

    public GameObject pC;

    public GameObject mobile;
}

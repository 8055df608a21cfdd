/*
 * On any 3D trigger contact the object destroys itself and sets farded on the TestMicroGame.
 */
using UnityEngine;


public class SampleSoulScript : MonoBehaviour
{
    public TestMicroGame microGame;
    private void OnTriggerEnter(Collider other)
    {
        Destroy(gameObject);
        microGame.farded = true;
    }
}

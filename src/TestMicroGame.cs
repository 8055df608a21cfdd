/*
 * Each frame ends the microgame: it completes if farded is true and fails otherwise.
 */
using UnityEngine;

public class TestMicroGame : MicroGameBase
{
    public Rigidbody soul;

    public bool farded;
    void Update()
    {
        if (!farded)
        {
            FailGame();
        }
        else
        {
            CompleteGame();
        }
    }
}

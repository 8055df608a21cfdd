/*
 * Re-judges the round every frame from collected, which QuarterObject sets when clicked.
 */
using UnityEngine;
using UnityEngine.UI;
using Taldi.Trophy;

public class QuarterGame : MicroGameBase
{
    public bool collected;
    
    void Update()
    {
        if(!collected)
        {
            FailGame();
        }
        else
        {
            CompleteGame();
        }
    }
}

/*
 * Runs the bottle-flip round: pressing Space plays the flip animation and sets flipped, which
 * decides the result and starts panning the background. All timing uses unscaled delta time, so it
 * keeps running when the time scale changes.
 */
using UnityEngine;
using UnityEngine.UI;
public class BottleFlipGame : MicroGameBase
{
    public Transform backgroundTransform;
    public bool flipped;
    public Animator bottleAnimator;
    public Slider timeSlider;
    public float minPos = 730;
    public float maxXPos = -205;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // The slider moves away from 1 in whichever direction it already sits, by one unit per
        // real second.
        if (timeSlider.value < 1)
        {
            timeSlider.value -= Time.unscaledDeltaTime;
        }
        else
        {
            timeSlider.value += Time.unscaledDeltaTime;  
        }

        if (Input.GetKeyDown(KeyCode.Space))
        {
            Debug.Log("spaced");
            bottleAnimator.SetTrigger("flip");
            flipped = true;
        }

        if (flipped)
        {
            // After the flip the result is re-applied every frame, and an impossible round fails.
            if (impossible == true)
            {
                FailGame();
            }
            else
            {
                CompleteGame();
            }
            // Pans left at 1000 units per second until x reaches maxXPos (-205 by default); once x
            // is at or below minPos / 3 (about 243 with the default 730) it also rises at 500
            // units per second.
            if (backgroundTransform.position.x > maxXPos)
            {
                backgroundTransform.Translate(Vector3.left * Time.unscaledDeltaTime * 1000, Space.World);
                //force camera position once it hits a certain point
                if (backgroundTransform.position.x <= minPos / 3)
                {
                    backgroundTransform.Translate(Vector3.up * Time.unscaledDeltaTime * 500, Space.World);
                }
            }
        }
        
        
    }
}

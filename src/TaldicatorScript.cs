/*
 * Controls a HUD indicator that starts hidden. PlayAnimation shows it, plays the "NoiseHeard"
 * trigger and sets whether the location is known. GoDown then makes it slide downward every frame
 * until it is shown again, which snaps it back to its starting position.
 */
using UnityEngine;
using UnityEngine.UI;

public class TaldicatorScript : MonoBehaviour
{
    public Animator anim;
    public bool goDown;
    RectTransform taldTransform;
    public Vector3 origin;

    void Start()
    {
        gameObject.SetActive(false);
        taldTransform = GetComponent<RectTransform>();
        // origin is taken here, so the snap-back position is wherever the indicator sat when it
        // first started.
        origin = taldTransform.position;
    }

    void Update()
    {
        // Scales the step to frame time: at a 0.0167 s frame and 0.02 s fixed step the factor is
        // about 0.83, so the move is about 33 units that frame, or 2000 units per second.
        float deltaTimeMultiplier = Time.deltaTime / Time.fixedDeltaTime;
        if (goDown)
        {
            taldTransform.position = taldTransform.position - new Vector3(0, 40f) * deltaTimeMultiplier;
        }
        else
        {
            // When not going down, the position is reset every frame, so any other movement is
            // undone.
            taldTransform.position = origin;
        }
    }

    public void GoDown()
    {
        goDown = true;
    }

    public void Disable()
    {
        gameObject.SetActive(false);
    }

    public void PlayAnimation(bool noiseHeard)
    {
        gameObject.SetActive(true);
        // Showing the indicator cancels a slide that is still running.
        goDown = false;
        anim.SetTrigger("NoiseHeard");
        if (noiseHeard)
        {
            anim.SetBool("KnowsLocation", true);
        }
        else
        {
            anim.SetBool("KnowsLocation", false);
        }
    }
}

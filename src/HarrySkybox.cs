/*
 * Steps RenderSettings.skybox through the skyboxes array every third of a second and wraps back to
 * the first entry after the last one.
 */
using UnityEngine;

public class HarrySkybox : MonoBehaviour
{
    private float regTimer;
    private float skyTimer = 0.3333333f;

    public Material[] skyboxes;
    int index;

    // Update is called once per frame
    void Update()
    {
        regTimer += Time.deltaTime;

        if (regTimer >= skyTimer)
        {
            regTimer = 0;
            index++;
            if (index>=skyboxes.Length)
            {
                index = 0;
            }
            RenderSettings.skybox = skyboxes[index];
        }
    }
}

using UnityEngine;
using UnityEngine.SceneManagement;

public class YouWonScript : MonoBehaviour
{
    float delay;
    // Start is called before the first frame update
    void Start()
    {
        // MainMenu loads after 1.6 seconds of scaled time, so a zero timeScale holds this scene.
        delay = 1.6f;
    }

    // Update is called once per frame
    void Update()
    {
        delay -= Time.deltaTime;
        if (delay <= 0f)
        {
            SceneManager.LoadScene("MainMenu");
        }
    }
}

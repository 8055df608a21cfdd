using TMPro;
using UnityEngine;

public class ScoreScript : MonoBehaviour
{
    public GameObject scoreText;
    public TMP_Text text;
    // Start is called before the first frame update
    void Start()
    {
        // Only endless mode shows the score; a missing CurrentBooks reads as 0.
        if (PlayerPrefs.GetString("CurrentMode") == "endless")
        {
            scoreText.SetActive(true);
            text.text = "Score:\n" + PlayerPrefs.GetInt("CurrentBooks").ToString() + " Notebooks";
        }
    }

    // Update is called once per frame
    void Update()
    {
    }
}

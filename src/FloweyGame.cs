/*
 * Runs the dodge round: the result follows the soul's damaged flag every frame, succeeding until a
 * hit and failing after it. floweyBeats counts down on a real-time timer and changes Flowey's
 * sprite near the end; OnGameStart shows one of two boxes depending on impossible.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class FloweyGame : MicroGameBase
{
    public SoulScript soul;
    public GameObject[] bullets;
    public Image floweyImage;
    public Sprite[] floweySprites;
    public Slider healthBar;
    public TMP_Text healthText;
    public AudioClip damaged;
    public float floweyTimer = 0;
    public float floweyBeats = 8;

    public int health = 20;
    public int maxHealth = 20;

    public GameObject[] boxes;


    public override void OnGameStart()
    {
        boxes[0].SetActive(!impossible);
        boxes[1].SetActive(impossible);
    }

    // Update is called once per frame
    void Update()
    {
        if(soul.damaged == false)
        {
            if (floweyBeats <= 1)
            {
                floweyImage.sprite = floweySprites[1];
            }
            CompleteGame();
        } 
        else
        {
            floweyImage.sprite = floweySprites[2];
            FailGame();
        }

        healthBar.value = health;
        healthText.text = health.ToString() + " / " + maxHealth.ToString();

         floweyTimer -= Time.unscaledDeltaTime;
        if(floweyTimer <= 0)
        {
            floweyBeats -= 1;
            // One beat lasts 60 / (bpm * 140) seconds, for example about 0.43 s at bpm 1.
            floweyTimer = 60/(bpm*140);
        }


    }
}

/*
 * Runs the detention task system and its HUD panel. ChooseTasks picks as many distinct task types
 * as the principal's detentions count, sets each type's target and a time limit of 10 + 60 per
 * task in seconds. Update counts the timer up, blinks the bar and shows the principal's distance
 * once time runs out. While tasks are assigned it calls UpdateActiveTasks to check progress and
 * mark completion. Other code raises the counters (papers, plants, lunch, chalk). ResetTasks
 * clears the counters, flags and timers and restores the task objects.
 */
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

public class TaskManagingScript : MonoBehaviour
{
    [Header("Basic Stuff")]
    public GameControllerScript gc;
    public Transform player;
    public bool assigned;
    public PrincipalScript benson;
    public Transform bensonTransform;
    public Slider taskBar;

    [Header("Task Tracker")]
    public string[] taskIDs;
    public string[] currentTaskArray;
    public int taskAmount;
    /// <summary>
    /// Rebuilt from zero on every UpdateActiveTasks call, not kept between frames.
    /// </summary>
    public int tasksComplete;
    [Space]
    public bool allTasksDone;
    [Space]
    public bool papersTask;
    public bool plantsTask;
    public bool cafeTask;
    public bool chalkTask;

    [Header("Task Values")]
    public int papers = 0;
    public int maxPapers;
    [Space]
    public int plants = 0;
    public int maxPlants;
    [Space]
    public int lunch = 0;
    public int maxLunch;
    [Space]
    public int chalk = 0;
    public int maxChalk;

    [Header("Bensonicator")]
    public GameObject bensonicator;
    public TMPro.TMP_Text kilosAway;
    public float distanceAway;

    [Header("Audio")]
    public AudioClip taskProgress;
    public AudioClip taskComplete;
    public AudioClip allTasksComplete;
    [Space]
    public AudioClip[] paperCollect;
    public AudioClip[] waterSpray;
    public AudioClip recycle;
    public AudioClip chalkboardWipe;

    [Header("Timers")]
    public float firedTimer;
    public float timeUntilFired;
    public bool flashing;
    public float flashTimer;

    [Header("Items")]
    public ItemManager itemManager;
    public Transform wateringCan;
    public Transform chalkEraser;

    [Header("HUD Stuff")]
    public Color fillNormalColor;
    public Color fillCompleteColor;
    public Color bgNormalColor;
    public Color bgCompleteColor;
    public Color bgFlashColor;
    public Image fill;
    public Image background;
    public bool completeAnimation;
    public float completeTimer;

    [Header("Transition")]
    public Vector3 originalPos;
    RectTransform rect;

    [Header("Task Objects")]
    public Paper[] paperObjects;
    public Lunch[] lunchObjects;
    public ChalkBoardScript[] chalkObjects;
    public PlantScript[] plantObjects;


    [Header("Specific Stuff")]
    public Material wateredMaterial;

    void Start()
    {
        rect = GetComponent<RectTransform>();
        originalPos = transform.localPosition;
        // Starts the panel one panel-width to the left of its placed position, off to the side
        // until tasks are assigned.
        transform.localPosition = new Vector2(originalPos.x - rect.sizeDelta.x, originalPos.y);
    }

    void Update()
    {
        // Over time with tasks left, and not during a learning session: the bar blinks and the
        // distance readout is shown.
        if (firedTimer > timeUntilFired & !allTasksDone & assigned && !gc.learningActive)
        {
            // Advances 2 per second and wraps at 2, so the floor is 0 for half a second (white)
            // and 1 for half a second (normal colour).
            flashTimer += Time.deltaTime * 2;
            if(flashTimer >= 2)
            {
                flashTimer = 0;
            }

            if(Mathf.FloorToInt(flashTimer) == 0)
            {
                fill.color = Color.white;
            }
            else 
            {
                fill.color = fillNormalColor;
            }

            if (!bensonicator.activeSelf) bensonicator.SetActive(true);
            distanceAway = Vector3.Distance(player.position, bensonTransform.position);
            // Distance is rounded up, so 12.3 units shows as "13 km".
            kilosAway.text = Mathf.CeilToInt(distanceAway) + " km";
        }
        else
        {
            if (bensonicator.activeSelf) bensonicator.SetActive(false);
        }

        // Counts up only while below the limit, which also resets the colours that the blinking
        // changed.
        if (firedTimer < timeUntilFired & assigned & !allTasksDone)
        {
            firedTimer += Time.deltaTime;

            fill.color = fillNormalColor;
            background.color = bgNormalColor;
        }


        if (assigned)
        {
            // The panel tweens to anchor x 0 when assigned and back out by its width when not,
            // over 0.8 seconds.
            rect.DOAnchorPosX(0, 0.8f);
        }
        else
        {
            rect.DOAnchorPosX(-rect.sizeDelta.x, 0.8f);
        }


        // The bar shows elapsed time against the limit, so it fills as time runs out.
        taskBar.maxValue = timeUntilFired;
        taskBar.value = firedTimer;

        if (assigned)
        {
            UpdateActiveTasks();
        }
    }

    void LateUpdate()
    {
        if(allTasksDone)
        {
            // On the first frame after completion it only sets the flag and returns. The colours
            // set by UpdateActiveTasks stay for that frame.
            if(!completeAnimation)
            {
                completeAnimation = true;
                return;
            }

            // Over about a second the fill fades from white and the background from the flash
            // colour to their complete colours. Lerp clamps, so a timer just past 1 still gives
            // the end colour.
            if (completeTimer <= 1)
            {
                completeTimer += Time.deltaTime;
                Color fillColor = Color.Lerp(Color.white, fillCompleteColor, completeTimer);
                Color bgColor = Color.Lerp(bgFlashColor, bgCompleteColor, completeTimer);

                fill.color = fillColor;
                background.color = bgColor;
            }

        }
    }

    public void PlaySound(AudioClip clip)
    {
        gc.audioDevice.PlayOneShot(clip);
    }

    public void PlaySoundArray(AudioClip[] soundArray)
    {
        // The integer Range excludes Length, so every index is valid for a non-empty array.
        AudioClip soundToPlay = soundArray[Random.Range(0, soundArray.Length)];
        Debug.Log(soundToPlay);
        gc.audioDevice.PlayOneShot(soundToPlay);
    }

    /// <summary>
    /// Shows the counter text only for active tasks. Each frame it counts finished tasks and clamps
    /// finished counters to their maximum.
    /// </summary>
    public void UpdateActiveTasks() 
    {
        gc.papelsText.gameObject.SetActive(papersTask);
        gc.cafeText.gameObject.SetActive(cafeTask);
        gc.plantsText.gameObject.SetActive(plantsTask);
        gc.chalkText.gameObject.SetActive(chalkTask);

        tasksComplete = 0;
        if(!allTasksDone & assigned)
        {
            if(CheckTaskProgress(papers, maxPapers, papersTask))
            {
                // Clamps the counter so it never shows more than the target.
                papers = maxPapers;
                gc.papelsText.color = Color.green;
                tasksComplete++;
            }
            else
            {
                gc.papelsText.color = new Color(255, 255, 255);
            }

            if (CheckTaskProgress(plants, maxPlants, plantsTask))
            {
                plants = maxPlants;
                gc.plantsText.color = Color.green;
                tasksComplete++;
            }
            else
            {
                gc.plantsText.color = new Color(255, 255, 255);
            }

            if (CheckTaskProgress(lunch, maxLunch, cafeTask))
            {
                lunch = maxLunch;
                gc.cafeText.color = new Color(0, 255, 0);
                tasksComplete++;
            }
            else
            {
                gc.cafeText.color = new Color(255, 255, 255);
            }

            if (CheckTaskProgress(chalk, maxChalk, chalkTask))
            {
                chalk = maxChalk;
                gc.chalkText.color = new Color(0, 255, 0);
                tasksComplete++;
            }
            else
            {
                gc.chalkText.color = new Color(255, 255, 255);
            }

            // Completion is reached once every assigned task is finished. taskAmount is -1 after
            // ResetTasks, so this cannot match until ChooseTasks runs again.
            if(tasksComplete == taskAmount)
            {
                // Objectask 4 is completed only when all tasks finish after the time limit has
                // passed, and outside training mode.
                if (firedTimer > timeUntilFired)
                {
                    if (gc.mode != "training")
                    {
                        gc.CompleteObjectask(4);
                    }
                }

                allTasksDone = true;
                gc.audioDevice.PlayOneShot(allTasksComplete);
                fill.color = fillCompleteColor;
                background.color = bgCompleteColor;
            }
        }
    }

    public bool CheckTaskProgress(int currentValue, int maxValue, bool activeTask)
    {
        bool success = false;

        // An inactive task never counts as complete, even when its maximum is 0.
        if (currentValue >= maxValue & activeTask) // checks if value is max and if task is active
        {
            success = true;
        }

        return success;
    }

    public void ChooseTasks()
    {
        assigned = true;
        List<string> taskValues = new List<string>(0);

        // Keeps drawing random IDs and removing duplicates until there are as many distinct tasks
        // as detentions. With 2 detentions, draws go on until two different IDs have come up.
        while (currentTaskArray.Length < benson.detentions)
        {
            taskValues.Add(taskIDs[UnityEngine.Random.Range(0, taskIDs.Length)]);
            currentTaskArray = taskValues.Distinct().ToArray();
        }

        taskAmount = currentTaskArray.Length;

        // For example, 2 tasks give 10 + 2 × 60 = 130 seconds before the time limit.
        timeUntilFired = 10 + (taskAmount * 60);

        foreach (string task in currentTaskArray)
        {
            switch(task)
            {
                case "papers":
                    papersTask = true;
                    // The target grows with detentions but is capped by the objects in the scene:
                    // 2 detentions ask for 10 papers, or fewer if there are fewer paper objects.
                    int pMax = 5 * benson.detentions;
                    maxPapers = Mathf.Min(pMax, paperObjects.Length);
                    break;
                case "lunch":
                    cafeTask = true;
                    int lMax = 2 * benson.detentions;
                    maxLunch = Mathf.Min(lMax, lunchObjects.Length);
                    break;
                case "plants":
                    plantsTask = true;
                    int plMax = 2 * benson.detentions;
                    maxPlants = Mathf.Min(plMax, plantObjects.Length);
                    // The plants and chalk tasks also drop their tool item at a fixed spot.
                    itemManager.CreateDroppedItem(false, wateringCan.position, "watering_can");
                    break;
                case "chalk":
                    chalkTask = true;
                    // The chalk target follows the notebook count, capped at 5 and then at the
                    // number of chalkboards.
                    int cMax = gc.notebooks >= 5 ? 5 : gc.notebooks;
                    maxChalk = Mathf.Min(cMax, chalkObjects.Length);
                    itemManager.CreateDroppedItem(false, chalkEraser.position, "eraser");
                    break;
            }
        }
    }

    /// <summary>
    /// Clears the counters, flags and timers, then restores every task object so the next
    /// ChooseTasks starts from scratch.
    /// </summary>
    public void ResetTasks()
    {
        papers = 0;
        lunch = 0;
        plants = 0;
        chalk = 0;

        papersTask = false;
        cafeTask = false;
        plantsTask = false;
        chalkTask = false;

        taskAmount = -1;

        firedTimer = 0;
        completeTimer = 0;
        completeAnimation = false;
        ResetObjects();
    }

    /// <summary>
    /// Puts every paper, lunch, chalkboard and plant back to its unfinished state.
    /// </summary>
    public void ResetObjects()
    {
        foreach (Paper paper in paperObjects)
        {
            paper.ResetPapers();
        }

        foreach (Lunch lunch in lunchObjects)
        {
            lunch.ResetLunch();
        }

        foreach (ChalkBoardScript chalkBoard in chalkObjects)
        {
            chalkBoard.UnErase();
        }

        foreach (PlantScript plant in plantObjects)
        {
            plant.DryUp();
        }
    }
}

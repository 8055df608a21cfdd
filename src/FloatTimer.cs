/*
 * Countdown timer driven by calling Tick each frame: it subtracts scaled frame time and, once at
 * or below zero, stops and calls onComplete, which defaults to an empty handler.
 */
using UnityEngine;

[System.Serializable]
public class FloatTimer
{
    public System.Action<float> onComplete;

    public float time;
    public float startTime;
    
    private bool TimerActive = false;

    public bool timerActive
    {
        get => TimerActive;
        set
        {
            if (value) Start();
            else Stop();
            TimerActive = value;
        }
    }
    public float speed = 1f;

    public FloatTimer(float startTime, bool startOnFirstFrame = true, System.Action<float> onComplete = null)
    {
        this.time = startTime;
        this.startTime = startTime;
        if (onComplete == null) this.onComplete = OnComplete;
        else this.onComplete = onComplete;

        if (startOnFirstFrame) Start();
    }

    public void Start(float time = 0f)
    {
        // Zero means restart from startTime, so an explicit zero length cannot be requested.
        this.time = (time == 0f) ? startTime : time;
        this.TimerActive = true;
    }

    public void Stop()
    {
        time = 0f;
        TimerActive = false;
        this.onComplete?.Invoke(startTime);
    }

    public void Tick()
    {
        if (TimerActive)
        {
            if (time <= 0f)
            {
                // Stopping fires onComplete with startTime, not elapsed time, and setting
                // timerActive to false fires it as well.
                Stop();
                return;
            }
            time -= Time.deltaTime * speed;
        }
    }
    
    void OnComplete(float endTime) {}
}

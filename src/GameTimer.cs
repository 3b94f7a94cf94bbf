/*
 * Counts a float down (or up) each frame while running and, on reaching TimeLimit, stops, clamps
 * the value to TimeLimit and fires timeout once. It also draws the value as seconds and
 * hundredths. It raises pause when the pause button is tapped, but does not stop itself then.
 */
using System;
using UnityEngine;

public class GameTimer : MonoBehaviour
{
    private const string timeFmt = "{0:00}.{1:00}";

    public GUIText display;
    public GUITexture btn_pause;

    public event Action timeout, pause;

    private float state;
    private bool running;

    void Awake()
    {
        running = false;
        CountDown = true;
        TimeLimit = 0;
    }

    public bool Running
    {
        get
        {
            return running;
        }
    }

    public bool CountDown
    {
        get;
        set;
    }

    public float TimeLimit
    {
        get;
        set;
    }

    public void StartCountdown(float startingValue = 45)
    {
        running = true;
        state = startingValue;
    }

    public void Pause()
    {
        running = false;
    }

    public void Continue()
    {
        running = true;
    }

    public void AddTime(float dt)
    {
        state += dt;
    }

    void Update()
    {
        if (running)
        {
            if (CountDown)
            {
                state -= Time.deltaTime;
            }
            else
            {
                state += Time.deltaTime;
            }

            // Counting down, the limit counts as reached at equality, e.g. exactly 0; counting up,
            // only once it is passed.
            if ((CountDown && state <= TimeLimit) || (!CountDown && state > TimeLimit))
            {
                running = false;
                state = TimeLimit;
                if (timeout != null)
                {
                    timeout();
                }
            }

            int sec = Mathf.FloorToInt(state);
            // Example: state 12.347 gives sec 12 and frac 34, shown as "12.34".
            int frac = Mathf.FloorToInt((state - sec) * 100);

            display.text = String.Format(timeFmt, sec, frac);

            // Checked only while running, so taps after timeout are ignored.
            if (Input.GetMouseButtonDown(0) && btn_pause.HitTest(Input.mousePosition))
            {
                if (pause != null)
                {
                    pause();
                }
            }
        }
    }
}

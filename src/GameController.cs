/*
 * Runs one round of the hunt: a countdown from startTime, scoring for animals and birds shot, and
 * the pause and end menus. Start wires the timer, menu and spawner events to closures and
 * handlers, and Update periodically sends a flock of four birds from a random flock spawner. Each
 * bird hit adds both points and time, so the round lasts as long as the player keeps hitting
 * birds. When time runs out, controls stop and the end menu shows both scores.
 */
using System;
using UnityEngine;

public class GameController : MonoBehaviour
{
    public GameTimer timer;
    public GameScore score, missed;
    public AS_ActionCamera actionCam;
    public AnimalSpawner[] spawners;
    public FlockSpawner[] flocks;
    public EndGameMenu endmenu;
    public PauseMenu pauseMenu;
    public MobileControls controls;
    public float flockTimeout = 10;
    public float flockTimeoutJitter = 2;
    public float startTime = 40f;
    public float birdBonusTime = 10f;

    private float ts, nextTime;

    // Use this for initialization
    void Start()
    {
        timer.TimeLimit = 0;
        timer.CountDown = true;
        timer.StartCountdown(startTime);
        timer.timeout += () =>
        {
            controls.Enabled = false;
            endmenu.SetScore(score.Score, missed.Score);
            endmenu.SetVisible(true);
            if (AdsControl.instance != null)
            {
                AdsControl.instance.ShowAd();
            }
        };
        // The timer keeps running after this event; it stands still only because showing the pause
        // menu sets Time.timeScale to 0.
        timer.pause += () =>
        {
            actionCam.enabled = false;
            pauseMenu.SetVisible(true);
            controls.Enabled = false;
        };

        pauseMenu.resume += () =>
        {
            actionCam.enabled = true;
            controls.Enabled = true;
            pauseMenu.SetVisible(false);
        };

        pauseMenu.home += () =>
        {
            Application.LoadLevel(0);
        };

        actionCam.PresetIndex = 0;
        ts = Time.time;
        // The gap until the next flock is flockTimeout plus up to flockTimeoutJitter seconds, e.g.
        // 10 to 12 s with the defaults.
        nextTime = UnityEngine.Random.value * flockTimeoutJitter + flockTimeout;
        for (int i = 0; i < spawners.Length; ++i)
        {
            spawners[i].animalDeath += animalDeath;
        }

        endmenu.home += () =>
        {
            Application.LoadLevel(0);
        };

        endmenu.retry += () =>
        {
            Application.LoadLevel(Application.loadedLevel);
        };
        if (AdsControl.instance != null)
        {
            AdsControl.instance.CacheAds();
        }
    }

    void Update()
    {
        if (Time.time - ts > nextTime)
        {
            int f = UnityEngine.Random.Range(0, flocks.Length);
            flocks[f].SpawnFlock(4, birdDeath, missedCallback);
            ts = Time.time;
            nextTime = UnityEngine.Random.value * flockTimeoutJitter + flockTimeout;
        }
    }

    void birdDeath(FlyingAnimalController bird)
    {
        timer.AddTime(birdBonusTime);
        score.Score += 10;
    }

    void animalDeath(AnimalController animal)
    {
        ++score.Score;
    }

    void missedCallback()
    {
        missed.Score++;
    }

}

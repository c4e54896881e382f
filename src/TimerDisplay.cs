/*
 * Shows time survived as minutes and seconds, adding time only while the game is neither paused
 * nor over, and passes the final time to CustomEventSystem.SetScore when the game-over event
 * fires.
 */
using System;
using TMPro;
using UnityEngine;

public class TimerDisplay : MonoBehaviour
{
    public TextMeshProUGUI timer;
    public float time;
    float seconds;
    int minutes;

    bool gameEnded;
    bool paused;

    float pauseTime;
    float resumeTime;

    [SerializeField] CustomEventSystem customEventSystem;


    void Start()
    {
        timer = this.GetComponent<TextMeshProUGUI>();
    }

    void OnEnable()
    { 
        CustomEventSystem.OnGameOver += onGameEnd;
 
        CustomEventSystem.OnPauseStateChange += GamePause;

        // Re-enabling clears any pause left over from before, so the clock starts counting again.
        if(paused)
        {
            paused = false;
            resumeTime = Time.time;
        }
    }

    void OnDisable() 
    {
        CustomEventSystem.OnPauseStateChange -= GamePause;
        CustomEventSystem.OnGameOver -= onGameEnd;

        if (paused && !gameEnded)
        {
            pauseTime += Time.deltaTime;
        }
    }

    void onGameEnd()
    {
        gameEnded = true;
        customEventSystem.SetScore(time);

    }

    void GamePause(System.Object sender, bool newState)
    {
        paused = newState;

        if (paused)
        {
            pauseTime = Time.time;
        }
    }



    void Update()
    {
        if(!gameEnded)
        {
            if (!paused)
            {
                time += Time.deltaTime;
                // The cast applies to time before the division, so 125.7 seconds gives 125 / 60 =
                // 2 minutes and 5 seconds, shown as 2:5 with no zero padding.
                minutes = (int)time / 60;
                seconds = (time) % 60;
                timer.text = String.Format("Time Survived - {0}:{1}", minutes, Mathf.FloorToInt(time % 60));
            }
        }
    }

    void FixedUpdate()
    {

    }
}

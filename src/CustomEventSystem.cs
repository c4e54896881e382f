/*
 * Central hub of static events: whichever instance raises game over, player death or a pause
 * change, every subscriber hears it. Attack, PlayerCam, PlayerMovement, PlayerSettings and
 * RespawnHandler subscribe in OnEnable and unsubscribe in OnDisable, while score is kept per
 * instance.
 */
using UnityEngine;

public class CustomEventSystem : MonoBehaviour
{
    public delegate void GameOver();
    public delegate void PlayerDied();
    public delegate void PauseStateChanged(object sender, bool newState);

    /// <summary>
    /// At the end of a minigame
    /// </summary>
    public static event GameOver OnGameOver;
    public static event PlayerDied OnPlayerDied;
    public static event PauseStateChanged OnPauseStateChange;

    private float score = 0;

    protected bool pauseState;
    
    public void PlayerDeath()
    {
        if (OnPlayerDied != null)
        {
            OnPlayerDied();
        }
    }

    public void GameEnded()
    {
        // A game over with no subscribers is logged as an error instead of passing silently.
        if (OnGameOver != null)
        {
            OnGameOver();
        }
        else
        {
            Debug.LogError("Event is null! Cannot call it");
        }
    }

    public void Gamemode()
    {
        
    }

    public void ChangePauseState(bool newState)
    {
        pauseState = newState;
        if (OnPauseStateChange != null)
        {
            OnPauseStateChange(this, newState);
        }
    }

    public void SetScore(float score)
    {
        this.score = score;
    }

    public float GetScore()
    {
        return score;
    }
}

/*
 * Raises the static OnGameOver and OnPlayerDied events on request; the null checks make each call
 * a no-op while no handler is subscribed.
 */
using UnityEngine;
using UnityEngine.Events;

public class MyEventSystem : MonoBehaviour
{
    public delegate void GameOver();

    public delegate void PlayerDied();

    public static event GameOver OnGameOver;
    public static event PlayerDied OnPlayerDied;

    private UnityEvent m_MyEvent;

    public void PlayerDeath()
    {
        if (OnPlayerDied != null)
        {
            OnPlayerDied();
        }
    }

    public void GameEnded()
    {
        if (OnGameOver != null)
        {
            OnGameOver();
        }
    }
}

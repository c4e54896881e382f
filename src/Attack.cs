using UnityEngine;

/// <summary>
/// Base for attacks: it subscribes GameOver while enabled and unsubscribes when disabled.
/// </summary>
public abstract class Attack : MonoBehaviour
{
    // Called at the end of a minigame
    public abstract void GameOver();

    public virtual void OnEnable()
    {
        CustomEventSystem.OnGameOver += GameOver;
    }

    public virtual void OnDisable()
    {
        CustomEventSystem.OnGameOver -= GameOver;
    }
}

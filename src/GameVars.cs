using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// A scene counts as single player when its name appears in minigameScenesNames.
/// </summary>
public class GameVars : MonoBehaviour
{
    public bool isSinglePlayer;
    public string[] minigameScenesNames = { "DroneRush" };

    private void Start()
    {
        Debug.LogError(minigameScenesNames.Contains(SceneManager.GetActiveScene().name));
        isSinglePlayer = SetSinglePlayer();
    }
    
    /// <summary>
    /// Set in Awake as well as Start so other objects reading it during their own Start see a
    /// value.
    /// </summary>
    void Awake()
    {
        isSinglePlayer = SetSinglePlayer();
    }

    void Update()
    {
        
    }

    /// <summary>
    /// Used by other gameobjects to get the isSinglePlayer var
    /// </summary>
    /// <returns>bool ISSSINGLEPLAYER (varname)</returns>
    public bool IsSinglePlayer()
    {
        return isSinglePlayer;
    }
    
    /// <summary>
    /// Used to set issingleplayer var.
    /// If the current scene name matches any in the minigamescenesnames, then it returns true.
    /// </summary>
    /// <returns>bool ISSSINGLEPLAYER (varname)</returns>
    public bool SetSinglePlayer()
    {
        return minigameScenesNames.Contains(SceneManager.GetActiveScene().name);
    }
}

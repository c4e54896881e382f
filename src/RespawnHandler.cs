using System.Linq;
using UnityEngine;

/// <summary>
/// Places the player at a random tagged spawn point, raised by heightOffset.
/// </summary>
public class RespawnHandler : MonoBehaviour
{
    public float heightOffset = 150f;

    private GameObject playerObj;

    // GameObject containing all spawns
    private GameObject[] spawns;

    //Just creates a random object
    private System.Random picker = new System.Random();

    public GameObject serverGameHandler;   // Set this var to the gamehandler object (so can check is single player)

    public GameObject gameVars;

    private bool miniGame;

    public void Respawn(){
        //Picks random spawn and teleports the player there with height offset
        var spawnPoint = spawns[picker.Next(spawns.Length)];
        var spawnPos = new Vector3(spawnPoint.transform.position.x,
            spawnPoint.transform.position.y + heightOffset, spawnPoint.transform.position.z);

        playerObj.transform.position = spawnPos;
        
        Debug.Log(spawnPos);
        
        
        //This just makes the player camera active again (for dying)
        playerObj.transform.Find("Main Camera").gameObject.SetActive(true);

        
        
    }
    
    /// <summary>
    /// Ends the game only in single player scenes; otherwise a death does nothing here.
    /// </summary>
    public void Dead()
    {
        if(miniGame == true)
        {
            serverGameHandler.GetComponentInChildren<CustomEventSystem>().GameEnded();
        }
    }

    /// <summary>
    /// A null attack returns early without moving the player.
    /// </summary>
    public void Respawn(string attack)
    {
        if (attack == null)
        {
            Debug.Log("No attack provided!");
            return;
        }

        if (attack == "rocket")
        {
            Debug.Log("Respawned " + playerObj.name + " from attack " + attack);
        }

        // The camera is switched off before the move and back on after it, so the jump is not
        // shown.
        playerObj.transform.Find("Main Camera").gameObject.SetActive(false);
        var spawnPoint = spawns[picker.Next(spawns.Length)].transform.position;
        spawnPoint.y += heightOffset;
        playerObj.transform.position = spawnPoint;
        playerObj.transform.Find("Main Camera").gameObject.SetActive(true);
    }

    // Start is called before the first frame update
    void Start()
    {
        //Just gets play/spawn object vars
        miniGame = serverGameHandler.GetComponentInChildren<GameVars>().IsSinglePlayer();
        playerObj = GameObject.Find("Player");
        // Spawns are found only once; a spawn point added later is not picked up.
        if (spawns == null)
            spawns = GameObject.FindGameObjectsWithTag("SpawnPoint");

        //Just respawns the player to a random spawn
        this.Respawn();
    }
    
    /// <summary>
    /// Reads the mode again on enable, since OnEnable can run before Start.
    /// </summary>
    private void OnEnable()
    {
        miniGame = serverGameHandler.GetComponentInChildren<GameVars>().IsSinglePlayer();
        CustomEventSystem.OnGameOver += GameOver;
    }

    private void OnDisable()
    {
        CustomEventSystem.OnGameOver -= GameOver;
    }


[ContextMenu("Respawn Player")]
    void ContextRespawn()
    {
        Debug.Log("Respawned player");
        
        this.Respawn();
    }


    /// <summary>
    /// Removes every object tagged "Drone" when the game ends.
    /// </summary>
    private void GameOver()
    {
        var drones = GameObject.FindGameObjectsWithTag("Drone");

        foreach (var drone in drones)
        {
            Destroy(drone);
        }
    }
}

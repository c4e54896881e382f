using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
/// <summary>
/// Spawns drones in growing batches over the ground found under a circle of FindRadius() around
/// groundHeight, and scores drone-to-drone collisions.
/// </summary>
public class AttackHandler : MonoBehaviour
{

    /// <summary>
    /// Update does nothing unless this is true, so no batch ever spawns while it is off.
    /// </summary>
    public bool modeEnabled;//Enables/Disables entire script
    public int score;//Game score- Drones you've destroyed(x2)
    
    public GameObject dronePrefab; //Prefab That Holds The Drone
    private GameObject droneClone; //Attaches To The Clone

    //Used for settings of NavAgent
    [Header("DroneNavSettings")]
    public float speed = 3.5f;
    public float angularSpeed = 120f;
    public float acceleration = 8;
    public float stoppingDistance;
    public bool autoBraking = true;
    public float baseOffset;
    public float heightOffset = 5;

    // Components
    public Transform groundHeight;
    /// <summary>
    /// When left empty, useObject is set in Start.
    /// </summary>
    [SerializeField]public GameObject target; //Should Be Player
    public LayerMask layerMask;//Triggers Only If These Layers Are Detected
    public LayerMask spawnGround;//Used For Raycasting Starting Positions Of Units
    public string playerTag;
    [Tooltip("How far away from detected wall should it go")]
    public float arenaWallBuffer;
    public GameObject spawnObject;//Used For Units Starting Position

    private bool useObject;//Automaticly Turns To True If Target Is Null
    private bool spawnDrones;//Automatically Starts Drones When An Attack Starts
    
    /// <summary>
    /// Never assigned here, so arenaWallBuffer and these bounds have no effect on spawning.
    /// </summary>
    private float xMin, xMax, zMin, zMax;//Bounds Of Arena
    private GameObject[] drones;
    /// <summary>
    /// FindPoint writes rayDistances and rayDirections at rayIndex and then increments it, so a fifth
    /// call would index past the four-slot arrays.
    /// </summary>
    private int backRayIndex = 0, rayIndex = 0;//Used For Spawnpoint Raycast, (backRayIndex backwards raycast)(rayIndex is increasing raycast)
    private float radius = 0;//Used For Raycasting Starting Position of enemies
    private float lastFrameTime = 0;//Used For Increasing Enemy Counter
    private float spawnTimerStart = 0;//Used For Checking spawn interval
    private float[] rayDistances = new float[4];
    private Vector3[] rayDirections = new Vector3[4];
    /// <summary>
    /// Starts at 1 and rises once per batch; it multiplies spawnInterval in the spawn timer check.
    /// </summary>
    private int count = 1;
    public float spawnInterval;
    /// <summary>
    /// Ramping mechanic for how much time on spawn interval should increase
    /// </summary>
    [Tooltip("How much time it should increase by each time it spawns the next batch")]
    public float spawnIntervalIncreaseAmount;
    /// <summary>
    /// Ramping mechanic for how many drones on spawn interval should increase each interval
    /// </summary>
    [Tooltip("How much should each batch increase each time they spawn?")]
    public int spawnCountRate;
   public int startSpawnAmount;
    public float gracePeriod;

    private bool started;
    private int currentBatchAmount;
    private float tempCount;
    private int totalDrones;
    private int activeDrones;
    private bool gameEnded;//For game ending
    private GameVars gameVars;
    /// <summary>
    /// Mirrors the pause event; Update and both CreateDrone overloads stop while it is true.
    /// </summary>
    private bool paused; //Handles the spawning if the game is unpaused

    [SerializeField]
    private CustomEventSystem customEventSystem;
    private List<Vector3> attemptedPoints = new List<Vector3>();

    private void OnDisable()
    {
        CustomEventSystem.OnGameOver -= GameEnded;
        CustomEventSystem.OnPauseStateChange -= GamePause;
    }
    private void OnEnable()
    {
        CustomEventSystem.OnGameOver += GameEnded;
        CustomEventSystem.OnPauseStateChange += GamePause;
    }

    private void GameEnded() {
        gameEnded = true;
    }

    /// <summary>
    /// Unpausing sets spawnDrones back to true, even if ToggleAttacks had turned it off before the
    /// pause.
    /// </summary>
    private void GamePause(object sender, bool newState) {
        paused = newState;
        spawnDrones = paused ? false : true;
    }

    void Start()
    {
        score = 0;
        //if target isnt assigned
        if (target == null)
        {
            useObject = true;
        }
        // Must run before the first batch; if the forward ray hits nothing the radius is 1000.
        radius = FindRadius();
        // Marks the start of the grace period, which counts from this frame.
        spawnTimerStart = Time.time;
        currentBatchAmount = startSpawnAmount;

    }


    void Update()
    {
        //Used For Setting Values
        if (modeEnabled && !paused && !gameEnded)
        {
            //Wait until after grace period
            if (Time.time >= gracePeriod + spawnTimerStart && !started)
            {
                StartAttacks();
                started = true;
                CreateDrone(currentBatchAmount);
                totalDrones += currentBatchAmount;
                spawnTimerStart = Time.time;
                currentBatchAmount += 1;
                count += 1;
            }
            //Mechanic to check spawn timer
            tempCount = lastFrameTime / (spawnInterval * count);
            // A batch is due when lastFrameTime reaches spawnInterval * count + spawnTimerStart.
            // Example: interval 10, count 2, spawnTimerStart 5 gives a batch once the previous
            // frame's time reaches 25. lastFrameTime lags Time.time by one frame.
            if (started && lastFrameTime / (spawnInterval * count + spawnTimerStart) >= 1 && spawnDrones)
            {
                CreateDrone(currentBatchAmount);
                totalDrones += currentBatchAmount;
                //Increase Batch size and spawn interval rate
                currentBatchAmount += spawnCountRate;
                // Both the batch size and the interval grow after every batch, so waits lengthen
                // while batches get larger.
                spawnInterval += spawnIntervalIncreaseAmount;
                count += 1;
            }

            // Debug rays only; they show what FindPoint recorded and every spawn ray that missed
            // the ground.
            if (rayDistances != null)
            {

                for (int i = 0; i < rayDistances.Length; i++)
                {

                    Debug.DrawRay(groundHeight.position, transform.TransformDirection(rayDirections[i]) * rayDistances[i], Color.red);
                }
            }
            if (attemptedPoints != null)
            {
                foreach (Vector3 x in attemptedPoints)
                {
                    Debug.DrawRay(x, transform.TransformDirection(Vector3.down) * 500, Color.blue);
                }
            }
            // Recounted each frame by tag, so drones must carry the "Drone" tag to be counted.
            activeDrones = GameObject.FindGameObjectsWithTag("Drone").Length;
            // Set last so the spawn check on the next frame compares against this frame's time.
            lastFrameTime = Time.time;
        }
    }

    /// <summary>
    /// Used For Attaching Things After Menu
    /// </summary>
    public void StartAttacks()
    {
        spawnDrones = true;
    }


    /// <summary>
    /// Toggles The Attack
    /// </summary>
    public void ToggleAttacks()
    {
        spawnDrones = !spawnDrones;
    }


    /// <summary>
    /// Sets The Drone's State
    /// </summary>
    /// <param name="state"></param>
    public void ToggleAttacks(bool state)
    {
        spawnDrones = state;
    }


    /// <summary>
    /// Changes The Navigation On Drones
    /// </summary>
    public void ChangeNavSetting(float speed, float angularSpeed, float acceleration, float stoppingDistance, bool autoBraking, float baseOffset)
    {
        this.speed = speed;
        this.angularSpeed = angularSpeed;
        this.acceleration = acceleration;
        this.stoppingDistance = stoppingDistance;
        this.autoBraking = autoBraking;
        this.baseOffset = baseOffset;
    }



    /// <summary>
    /// Creates A New Drone at a random spot
    /// </summary>
    [ContextMenu("Create a Drone")]
    private void CreateDrone()
    {
        if (!paused && !gameEnded)
        {
            RaycastHit spawnGroundhit;
            //start new raycast over map
            Vector3 raycastPos = (Random.insideUnitCircle * (radius));
            raycastPos.z = raycastPos.y;
            raycastPos.y = 300;
            raycastPos.x += groundHeight.gameObject.transform.position.x;
            raycastPos.z += groundHeight.gameObject.transform.position.z;
            // The ray reaches 500 down, so ground lower than y = -200 is never found.
            if (Physics.Raycast(raycastPos, Vector3.down, out spawnGroundhit, 500, spawnGround))
            //If raycast hit something
            {
                //new start position, where raycast hit
                Vector3 startPos = spawnGroundhit.point;
                startPos.y += heightOffset;
                //set random position
                spawnObject.transform.position = startPos;
                //instantiate the drone
                droneClone = GameObject.Instantiate(dronePrefab, spawnObject.transform.position, spawnObject.transform.rotation);
                //Make sure drone is on navmesh
                NavMeshHit navHit;
                // Searches up to 500 units for area mask 1; the drone is destroyed if no navmesh
                // point is found.
                if (NavMesh.SamplePosition(spawnObject.transform.position, out navHit, 500, 1))
                {
                    droneClone.transform.position = navHit.position;
                    //Enable drone
                    droneClone.AddComponent<NavMeshAgent>();
                    droneClone.SetActive(true);
                    DroneMove droneMoveScript = droneClone.GetComponent<DroneMove>();
                    droneClone.GetComponent<DroneMove>().enabled = true;
                    // Loops without yielding, so if the component never reports active and enabled
                    // the frame never ends.
                    do
                    {
                        Debug.Log("Still not enabled");
                    } while (!droneClone.GetComponent<DroneMove>().isActiveAndEnabled);
                    droneMoveScript.UpdateSettings(speed, angularSpeed, acceleration, stoppingDistance, autoBraking, baseOffset);


                }
                else {
                    Debug.LogWarning("Failed to get a valid navmesh position");
                    Destroy(droneClone);

                }
            }
            else
            {
                Debug.Log("Tried spawning drone over map, trying again...");
                attemptedPoints.Add(raycastPos);
            }
        }
    }
    /// <summary>
    /// Create a drone based of an amount
    /// </summary>
    /// <param name="amount"></param>
    private void CreateDrone(int amount)
    {
        // A batch requested while spawning is off, paused or ended is dropped whole, not deferred.
        if (!gameEnded && spawnDrones && !paused)
        {
                //Create a given amount of drones
                RaycastHit spawnGroundhit;

                for (int i = 0; i < amount; i++)
                {
                    //start new raycast over map
                    Vector3 raycastPos = (Random.insideUnitCircle * (radius));
                    raycastPos.z = raycastPos.y;
                    raycastPos.y = 300;
                    raycastPos.x += groundHeight.gameObject.transform.position.x;
                    raycastPos.z += groundHeight.gameObject.transform.position.z;
                    if (Physics.Raycast(raycastPos, Vector3.down, out spawnGroundhit, 500, spawnGround))
                    //If raycast hit something
                    {
                        //new start position, where raycast hit
                        Vector3 startPos = spawnGroundhit.point;
                        startPos.y += heightOffset;
                        //set random position
                        spawnObject.transform.position = startPos;
                        //instantiate the drone
                        droneClone = GameObject.Instantiate(dronePrefab, spawnObject.transform.position, spawnObject.transform.rotation);
                        //Make sure drone is on navmesh
                        NavMeshHit navHit;
                        if (NavMesh.SamplePosition(spawnObject.transform.position, out navHit, 500, 1))
                        {
                            droneClone.transform.position = navHit.position;
                            //Enable drone
                            droneClone.AddComponent<NavMeshAgent>();
                            droneClone.SetActive(true);
                            DroneMove droneMoveScript = droneClone.GetComponent<DroneMove>();
                            droneClone.GetComponent<DroneMove>().enabled = true;
                            do
                            {
                                Debug.Log("Still not enabled");
                            } while (!droneClone.GetComponent<DroneMove>().isActiveAndEnabled);

                            droneMoveScript.UpdateSettings(speed, angularSpeed, acceleration, stoppingDistance, autoBraking, baseOffset);

                        }
                        else
                        {
                            Debug.LogWarning("Failed to get a valid navmesh position");
                            // Retries the same slot so the batch still reaches the requested size.
                            i -= 1;
                            Destroy(droneClone);

                        }
                    }
                    else
                    {
                        Debug.Log("Tried spawning drone over map, trying again...");
                        attemptedPoints.Add(raycastPos);
                        i -= 1;
                    }
                }
           
        }
    }


    /// <summary>
    /// Used For Finding The Spawnpoints For The Drones(how many walls do we have)
    /// </summary>
    private Vector3 FindPoint(Vector3 direction, string backtrackDirection)
    {
       Debug.Log("Top of raycast method");
        //Starts our raycast
        if (Physics.Raycast(groundHeight.position, groundHeight.TransformDirection(direction), out RaycastHit hit, 1000f, layerMask))
        {
            rayDistances[rayIndex] = hit.distance;
            rayDirections[rayIndex] = direction;
            Debug.DrawRay(groundHeight.position, transform.TransformDirection(Vector3.back) * hit.distance, Color.yellow);
            rayIndex++;
            Debug.Log("Hit a wall!");
            return hit.point;

        }
        else
        {

            rayDistances[rayIndex] = 1000f;
            rayDirections[rayIndex] = direction;
            Debug.DrawRay(groundHeight.position, transform.TransformDirection(direction) * 1000, Color.white);
            rayIndex++;
            Debug.Log("Did not hit a wall");
            return new Vector3(0, 0, 0);
        }
    }


    /// <summary>
    /// Used To Find Sphere Raius Above Map
    /// </summary>
    /// <returns></returns>
    private float FindRadius()
    {
        //Gets the distance from the ground height object to the wall in front of it
        Debug.Log("Finding Radius");
        //Starts our raycast
        if (Physics.Raycast(groundHeight.position, groundHeight.TransformDirection(Vector3.forward), out RaycastHit hit, 1000f, layerMask))
        {
            Debug.Log("Hit a wall!");
            return hit.distance;
        }
        else
        {
            Debug.Log("Did not hit a wall");
            return 1000;
        }
    }

    /// <summary>
    /// Updates all Drone Values
    /// </summary>
    [ContextMenu("Update All Drones")]
    public void UpdateAllDrones()
    {
        drones = GameObject.FindGameObjectsWithTag("Drone");
        for (int i = 0; i < drones.Length; i++)
        {
            drones[i].GetComponent<DroneMove>().UpdateSettings(this.speed, this.angularSpeed, this.acceleration, this.stoppingDistance, this.autoBraking, this.baseOffset);
        }
    }


    /// <summary>
    /// Deletes Drones if they collider into each other, or damages Player
    /// </summary>
    /// <param name="triggerObject"></param>
    /// <param name="triggeredObject"></param>
    public void DroneToDroneCollision(GameObject triggerObject, GameObject triggeredObject)
    {
        // Only the first object's tag is checked; when it is "Drone" both objects are destroyed,
        // whatever the second one is.
        if (triggerObject.tag == "Drone")
        {
            // Each collision scores 2, once for each destroyed drone.
            score += 2;
            Destroy(triggerObject);
            Destroy(triggeredObject);
        }
        else if (triggerObject.tag == "Player")
        {
            RespawnHandler respawnHandler;
            if (triggeredObject.TryGetComponent<RespawnHandler>(out respawnHandler))
            {
                respawnHandler.Dead();
            }
        }
        else
        {
            Debug.LogWarning("Collided with something that wasn't a player or other drone! Collided with " + triggeredObject.name + " with a tag of " + triggeredObject.tag);
        }
    }


    /// <summary>
    /// Names are matched case-insensitively; an unknown name returns -1.
    /// </summary>
    public float GetNumericStat(string statName)
    {
        switch (statName.ToLower())
        {
            case "total drones":
                return totalDrones;
            case "active drones":
                return activeDrones;
            default:
                return -1;
        }
    }

    public ArrayList ListStatNames()
    {
        ArrayList stats = new ArrayList();
        stats.Add("total drones");
        stats.Add("active drones");
        return stats;

    }

    /// <summary>
    /// An unrecognised type falls back to the full list of stat names.
    /// </summary>
    public ArrayList ListStatNamesOfType(string type)
    {
        if (type.ToLower().Equals("float") || type.ToLower().Equals("int") || type.ToLower().Equals("numeric"))
        {
            ArrayList stats = new ArrayList();
            stats.Add("total drones");
            stats.Add("active drones");
            return stats;
        }
        else if (type.ToLower().Equals("string"))
        {
            ArrayList stats = new ArrayList();
            stats.Add("There is no string stats");
            return stats;
        }
        else if (type.ToLower().Equals("other"))
        {
            ArrayList stats = new ArrayList();
            stats.Add("There is no other type stats");
            return stats;
        }
        else
        {
            return ListStatNames();
        }

    }

    public void PlayerDead()
    {
        // The game ends only when no object tagged "Player" remains; otherwise nothing happens.
        if (GameObject.FindGameObjectsWithTag("Player").Length == 0)
        {
            customEventSystem.GameEnded();
            GameObject canvasObject = GameObject.Find("Canvas");
            
            // Expects a root object named "Canvas" with "Default" and "Dead" children, and throws
            // if either is missing.
            canvasObject.transform.Find("Default").gameObject.SetActive(false);
            GameObject dead = canvasObject.transform.Find("Dead").gameObject;
            gameEnded = true;
            dead.SetActive(true);

        }
        else
        {
            return;
        }
    }

    
}

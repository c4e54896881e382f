/*
 * Moves a drone toward the Player-tagged object using a NavMeshAgent, and decides what happens
 * when the drone touches something. Start finds the player and makes sure an agent exists.
 * OnEnable and OnDisable attach and detach the pause and game-over handlers, which set the paused
 * and gameEnded flags. Each frame Update reads those flags to either stop the agent or re-path it,
 * rebuilding and warping the agent when it is off the navmesh. Contact callbacks send Dead to the
 * player's Handlers child or, with destroyOnDroneToDrone set, remove the other drone and report
 * the pair to the AttackHandler, then destroy this drone.
 */
using TMPro;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Rendering;

public class DroneMove : MonoBehaviour
{
    /// <summary>
    /// Set by any contact callback that kills the player or another drone, and checked at the end
    /// of that callback to destroy this drone.
    /// </summary>
    bool queueDestroy;


    public bool printColliderTriggers = false;

    private GameObject _destination;
    /// <summary>
    /// Drawn to by OnDrawGizmos; it stays at the origin until SetDestination first stores a point.
    /// </summary>
    Vector3 destinationPoint = new Vector3();
    bool destinationAccepted;
    bool lastDestinationSet;
    bool destinationSampled;

    bool destinationPending;



    [Tooltip("Should drones be destroyed when they contact each other?")]
    public bool destroyOnDroneToDrone = false;

    bool paused = false;
    bool gameEnded = false;

    private NavMeshAgent _navMeshAgent;

    #region setup
    void Start()
    {
        queueDestroy = false;

        _destination = GameObject.FindGameObjectWithTag("Player");
        
        


        // A missing agent is added here so later calls on _navMeshAgent have a component to work
        // with.
        if (!TryGetComponent<NavMeshAgent>(out _navMeshAgent))
        {
            Debug.LogError("The nav mesh agent component is not attatched to object");
            Debug.Log("Attempting to add Navmesh and start");
            this.gameObject.AddComponent<NavMeshAgent>();
            _navMeshAgent = GetComponent<NavMeshAgent>();
        }


    }

    /// <summary>
    /// Removes the same two handlers OnEnable added, so the static events stop holding and calling
    /// a disabled or destroyed drone.
    /// </summary>
    void OnDisable()
    {
        CustomEventSystem.OnGameOver -= GameEnded;
        CustomEventSystem.OnPauseStateChange -= GamePause;
    }

    void OnEnable()
    {
        CustomEventSystem.OnGameOver += GameEnded;
        CustomEventSystem.OnPauseStateChange += GamePause;
    }

    private void GameEnded()
    {
        gameEnded = true;
    }

    void GamePause(System.Object sender, bool newState)
    {
        // The event's state both sets and clears paused, and Update and SetDestination refuse to
        // path while it is true.
        paused = newState;
        Debug.LogError(sender.ToString());
    }


    #endregion

    #region SetDestination
    public void SetDestination()
    {
       
        // When the agent is off the navmesh or the game is not running, nothing changes and the
        // previous destination stays in place.
        if (_navMeshAgent.isOnNavMesh && !paused && !gameEnded)
        {
            _destination = GameObject.FindGameObjectWithTag("Player");

            if(!(_destination == null))
            {
                // Snaps the player's position to the nearest navmesh point within 1000 units, with
                // the area mask passed here, before it is handed to the agent.
                destinationSampled = NavMesh.SamplePosition(_destination.transform.position, out NavMeshHit hit, 1000, 3);
                destinationAccepted = _navMeshAgent.SetDestination(hit.position);
                destinationPoint = _navMeshAgent.destination;

                destinationPending = _navMeshAgent.pathPending;
            }
            



        }
    }

    /// <summary>
    /// Skips sampling and the pause checks, so _destination must already be set and not null.
    /// </summary>
    public void SetDestination(int i) //nice lil overload for debugging purposes
    {


        _navMeshAgent.SetDestination(_destination.transform.position);
        destinationPoint = _navMeshAgent.destination;


    }
    #endregion



    #region updateCheck
    void Update()
    {

        if (_navMeshAgent == null)
        {
            _navMeshAgent = this.GetComponent<NavMeshAgent>();
        }

        if (!paused && !gameEnded)
        {
            if (_navMeshAgent != null) { _navMeshAgent.isStopped = false; }

            // A random drone is picked here, but SetDestination replaces it with the player
            // whenever the agent is on the navmesh, so the drone choice survives only while the
            // agent is off it.
            _destination = PickTarget();

            if (TryGetComponent<NavMeshAgent>(out _navMeshAgent)) //if it has a nav mesh agent then check if on navmesh so nav towards
            {
                if(_navMeshAgent.isOnNavMesh) { SetDestination(); } //set destination
                else //else is not on navmesh, therefore re initiate navmesh agent
                {
                    // Off the navmesh, the agent is replaced: the old component is destroyed, a
                    // fresh one is added, and it is warped to the nearest navmesh point within 100
                    // units in all areas (mask -1).
                    if (TryGetComponent<NavMeshAgent>(out _navMeshAgent)) //Destroy old navmesh
                    { Destroy(this.GetComponent<NavMeshAgent>()); }

                    this.gameObject.AddComponent<NavMeshAgent>();

                    _navMeshAgent = this.GetComponent<NavMeshAgent>();


                    if (NavMesh.SamplePosition(this.transform.position, out NavMeshHit hit, 100, -1))
                        {
                        _navMeshAgent.Warp(hit.position);
                    }
                    else
                    {
                        Debug.Log("I tried warping, didnt work, not in range of navmesh");

                    }

                    if (!_navMeshAgent.isOnNavMesh)
                    { Debug.Log("I tried re adding things, and I am still not on a navmesh!"); }

                    

                }
            }
            else //else the drone doesnt have one, so add it then
            {
                this.gameObject.AddComponent<NavMeshAgent>();

                _navMeshAgent = this.GetComponent<NavMeshAgent>();

            }            
           
        }
        else
        {
            // Paused or ended: the agent halts but keeps its path, and the branch above clears
            // isStopped once both flags are false again.
            if (_navMeshAgent != null) { _navMeshAgent.isStopped = true; }
        }
    }
    #endregion





    /// <summary>
    /// Player or PlayerBody contact sends Dead to the hit object's Handlers child. Drone contact
    /// destroys the other drone directly, without the score increment that DestroyI would add.
    /// </summary>
    void OnControllerColliderHit (ControllerColliderHit other)
    {


        if (printColliderTriggers) Debug.LogWarning("Controller Collider Detected");


        if (other.gameObject.tag == "Player" || other.gameObject.tag == "PlayerBody") 
        { 
            other.transform.Find("Handlers").gameObject.SendMessage("Dead");
            queueDestroy = true;

        }
        else if (other.gameObject.tag == "Drone" && destroyOnDroneToDrone) 
        { 
            Destroy(other.gameObject);
            GameObject.FindGameObjectWithTag("Handler").transform.Find("Attacks").GetComponent<AttackHandler>().DroneToDroneCollision(this.gameObject, other.gameObject);
            queueDestroy = true;

        }
        else if (printColliderTriggers)
        {
            Debug.Log("Other object came in. Name: " + other.gameObject.name + ", Tag: " + other.gameObject.tag);
        }


        // queueDestroy is only cleared in Start, so once it is set, every later contact callback
        // also destroys the drone.
        if (queueDestroy)
        {
            Destroy(this.gameObject);
        }
    }

    /// <summary>
    /// Same rules as the controller hit, but the other drone is removed through DestroyI, which
    /// adds one to the AttackHandler score first.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
        if (printColliderTriggers) Debug.LogWarning("Controller Collider Detected in Trigger\nName: " + other.gameObject.name + ", Tag: " + other.gameObject.tag);


        if (other.gameObject.tag == "Player" || other.gameObject.tag == "PlayerBody") 
        { 
            other.transform.Find("Handlers").gameObject.SendMessage("Dead"); 
            queueDestroy = true;

        }

        if (other.gameObject.tag == "Drone" && destroyOnDroneToDrone)
        { 
            other.gameObject.SendMessage("DestroyI");
            GameObject.FindGameObjectWithTag("Handler").transform.Find("Attacks").GetComponent<AttackHandler>().DroneToDroneCollision(this.gameObject, other.gameObject);
            queueDestroy = true;

        }
        else if(printColliderTriggers)
        {
            Debug.Log("Other object came in. Name: " + other.gameObject.name + ", Tag: " + other.gameObject.tag);
        }
        if (queueDestroy)
        {
            Destroy(this.gameObject);
        }
    }

    /// <summary>
    /// Runs every physics step while the contact lasts and applies the same rules as OnTriggerEnter
    /// to anything other than this drone's own object.
    /// </summary>
    void OnCollisionStay(Collision other)
    {
        if (other.gameObject != this.gameObject)
        {


            if (printColliderTriggers) Debug.LogWarning("Controller Collider Detected");
            if (other.gameObject.CompareTag("Player") || other.gameObject.CompareTag("PlayerBody")) { other.transform.Find("Handlers").gameObject.SendMessage("Dead"); queueDestroy = true; }
            if (other.gameObject.tag == "Drone" && destroyOnDroneToDrone) { other.gameObject.SendMessage("DestroyI"); GameObject.FindGameObjectWithTag("Handler").transform.Find("Attacks").GetComponent<AttackHandler>().DroneToDroneCollision(this.gameObject, other.gameObject); queueDestroy = true; }
            else if (printColliderTriggers) Debug.Log("Other object came in. Name: " + other.gameObject.name + ", Tag: " + other.gameObject.tag);


            if (queueDestroy)
            {
                Destroy(this.gameObject);
            }
        }

    }

  

    public GameObject PickTarget()
    {
        GameObject[] drones = GameObject.FindGameObjectsWithTag("Drone");
        // Random.Range with int bounds excludes the maximum, so with 3 drones the index is 0, 1 or
        // 2.
        return drones[Random.Range(0, drones.Length)];

    }

    [ContextMenu ("Print Navmesh Info")]
    public void navmeshInfoDebug()
    {
        Debug.Log("On navmesh: " + _navMeshAgent.isOnNavMesh + "\nDestination: " + _destination);
        
        Debug.Log("Has path " + _navMeshAgent.hasPath);
        Debug.Log("Path: " + _navMeshAgent.path);
        Debug.Log("PathStatus: " + _navMeshAgent.pathStatus);
        Debug.Log("Path Pending: " + _navMeshAgent.pathPending);
        
    }

    private void OnDrawGizmos()
    {
        Gizmos.DrawLine(this.gameObject.transform.position, destinationPoint);
    }

    /// <summary>
    /// Refreshes _navMeshAgent from the component before writing to it, so the new speed reaches an
    /// agent that Update has replaced. With no agent it only warns.
    /// </summary>
    public void UpdateSettings(float speed)
    {
        if (TryGetComponent<NavMeshAgent>(out _navMeshAgent))
        {
            _navMeshAgent.speed = speed;
        }
        else
        {
            Debug.LogWarning("Tried updating settings on a non existant navmesh agent");

        }
    }

    /// <summary>
    /// Either all six values are applied together or, when there is no agent, none of them.
    /// </summary>
    public void UpdateSettings(float speed, float angularSpeed, float acceleration, float stoppingDistance, bool AutoBraking, float baseOffset)
    {
        if (TryGetComponent<NavMeshAgent>(out _navMeshAgent))
        {
            _navMeshAgent.speed = speed;
            _navMeshAgent.angularSpeed = angularSpeed;
            _navMeshAgent.acceleration = acceleration;
            _navMeshAgent.stoppingDistance = stoppingDistance;
            _navMeshAgent.autoBraking = AutoBraking;
            _navMeshAgent.baseOffset = baseOffset;
        }
        else
        {
            Debug.LogWarning("Tried updating settings on a non existant navmesh agent");

        }
    }

    /// <summary>
    /// Other drones call this through SendMessage. It needs a Handler-tagged object with an Attacks
    /// child that holds an AttackHandler.
    /// </summary>
    public void DestroyI()
    {
        GameObject.FindGameObjectWithTag("Handler").transform.Find("Attacks").GetComponent<AttackHandler>().score++;
        Destroy(this.gameObject);
    }



}

/*
 * Each frame while prop is true, sends the NavMeshAgent toward the target's current position.
 */
using UnityEngine;
using UnityEngine.AI;

public class PlayerController : MonoBehaviour
{
    public Camera cam;
    public NavMeshAgent agent;
    public Transform target;
    public bool prop;

    void Update()
    {
        if (prop)
        { 
            agent.SetDestination(target.position);
        }
    }
}

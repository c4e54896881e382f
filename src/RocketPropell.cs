using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Pushes the rocket along its local up axis every frame while propel is set, after aiming it at
/// the nearest player.
/// </summary>
public class RocketPropell : MonoBehaviour
{
    public GameObject RocketParent;
    public Transform rocket;
    public Rigidbody rocket1;


    public float speed = 3; // triple speed for v2

    public int damping = 2;
    public bool propel;
    public GameObject[] targets;
    public GameObject target;

    //Velocity before failsafe stops rocket
    public float velCap = 50;

    public void freezeChange(bool state, float newSpeed)
    {
        propel = state;
        speed = newSpeed;
    }

    /// <summary>
    /// Returns the nearest object tagged "Player", or null when none exist.
    /// </summary>
    public GameObject pickPlayer()
    {
        var distances = new SortedDictionary<float, GameObject>();
        var count = -1;
        targets = GameObject.FindGameObjectsWithTag("Player");
        Debug.Log(targets);
        foreach (var target in targets)
        {
            var distance = Vector3.Distance(rocket.transform.position, target.transform.position);
            // Distances are dictionary keys, so two players at exactly the same distance make Add
            // throw.
            distances.Add(distance, target);
            count += 1;
        }

        // The dictionary is sorted by key, so the first entry is the smallest distance.
        if (count != -1) return distances.ElementAt(0).Value;
        Debug.Log("Did not find any players with tag Player");
        return null;
    }

    // Start is called before the first frame update
    private void Start()
    {
        propel = false;
    }

    // Update is called once per frame
    private void Update()
    {
        if (propel)
        {
            //Finds target
            var target = pickPlayer();

            //Makes rocket look at target
            if (target != null)
            {
                //We set the rocket's target
                rocket.LookAt(target.transform.position);
            }

            // An impulse is added every frame, so speed keeps growing for as long as propel stays
            // on.
            rocket1.AddRelativeForce(Vector3.up * speed,
                ForceMode.Impulse); // v2- speed/50 unity engine doesnt handle
            Debug.Log(rocket1.velocity);
        }
    }
}

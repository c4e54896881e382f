/*
 * Each frame, refreshes the Total and Active child labels with counts asked of the AttackHandler
 * found under the handler object, which is set in the inspector, using the keys total drones and
 * active drones.
 */
using UnityEngine;
using TMPro;
using System;

public class DroneStats : MonoBehaviour
{
    TextMeshProUGUI totalDrones;
    TextMeshProUGUI activeDrones;

    public GameObject handler;
    AttackHandler attackHandler;

    // Start is called before the first frame update
    void Start()
    {
        totalDrones = transform.Find("Total").GetComponent<TextMeshProUGUI>();


        activeDrones = transform.Find("Active").GetComponent<TextMeshProUGUI>();


        attackHandler = handler.GetComponentInChildren<AttackHandler>();
    }

    // Update is called once per frame
    void Update()
    {
        
        totalDrones.text = String.Format("Total Drones: {0}", attackHandler.GetNumericStat("total drones"));
        activeDrones.text = String.Format("Active Drones: {0}", attackHandler.GetNumericStat("active drones"));
    }
}

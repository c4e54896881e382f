/*
 * Debug controls and game-over handling for the player. F spawns a rocket at refObj, and J toggles
 * rFrozen and pushes it to every Rocket-tagged object. Game over hands the camera position to
 * endCam before shutting the player down.
 */
using Zennelia;
using UnityEngine;

public class PlayerSettings : MonoBehaviour
{
	public bool rFrozen = true;
	public float speed = 50f;
	[Header("Rocket Spawn Settings")]
	public Object rocketParent;
	public Rigidbody rocketBody;

	private GameObject[] rockets;
	public float horizontalOffset = 3;
	public float forwardOffset = 3;

	public GameObject endCam;
	[Header("Other Object Settings")]
	public Transform player;
	public Transform cam;
	public Transform refObj;



	public void rocketFreezeHandler(bool state)
	{
		rockets = GameObject.FindGameObjectsWithTag("Rocket");
		// Propel comes from the rFrozen field, so rFrozen must be set before this is called.
		for (var i = 0; i < rockets.Length; i++) rockets[i].gameObject.GetComponent<RocketPropell>().propel = rFrozen;
	}

	private void Start()
	{
	}

	private void OnEnable()
	{
		CustomEventSystem.OnGameOver += GameOver;
	}

	private void OnDisable()
	{
		CustomEventSystem.OnGameOver -= GameOver;
	}

	private void Update()
	{
		if (Input.GetKeyDown(KeyCode.F))
		{
			// Editor debugging stuff to instantiate standard rocket
			var rocket = Instantiate(rocketParent, refObj.position, player.rotation) as GameObject;
			 Missile missile = rocket.GetComponent<Missile>();
			
			Debug.Log(player.position);

			missile.freezeChange(false, speed);
		}

		if (Input.GetKeyDown(KeyCode.J))
		{
			Debug.Log("J detected!");
		}

		if (Input.GetKeyDown(KeyCode.J))
		{
			Debug.Log("J detected! Continuing...");
			// The toggle runs only when LeftShift was not also pressed down in this same frame.
			if (Input.GetKeyDown(KeyCode.LeftShift) == false)
			{
				Debug.Log("And shift detected!");
				if (rFrozen == false)
					rFrozen = true;
				else if (rFrozen) rFrozen = false;
			}

			rocketFreezeHandler(rFrozen);
		}
	}
	
	public void GameOver()
	{
		GetComponent<PlayerMovement>().enabled = false;
		var camPos = GetComponentInChildren<PlayerCam>().transform.position;
		// SendMessage calls PlayerDied on endCam's components, such as CinematicHandler, which
		// moves there and starts its death cinematic.
		endCam.SendMessage("PlayerDied", camPos);
		GetComponentInChildren<PlayerCam>().enabled = false;
		transform.Find("Cylinder").gameObject.SetActive(false);
		gameObject.SetActive(false);
		
	}
}

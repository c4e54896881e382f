using UnityEngine;

/// <summary>
/// Drives a camera through cinematic states; the death cinematic raises the camera over a fixed
/// time after PlayerDied moves it into place.
/// </summary>
public class CinematicHandler : MonoBehaviour
{
    private float startTime;
    private float calculatedEndTime;
    private Vector3 startPosition;
    private enum Cinematics { NONE, DEATH, MAIN, START };
    private bool isPlayerDead;
    private float moveUpAmount = 20f;
    private float secondsToMove = 10f;
    private float currentProgressTime;
    private float currentHeight;
    public float currentTime;
    private Cinematics cinematic;

    
    
    /// <summary>
    /// Starts on display 1 so this camera stays off the main view until the player dies.
    /// </summary>
    void Start()
    {
        // set camera viewport to second viewport ingame
        gameObject.GetComponent<Camera>().targetDisplay = 1;
        Debug.Log("Camera Display: " + gameObject.GetComponent<Camera>().targetDisplay);
        cinematic = Cinematics.START;
    }

    /// <summary>
    /// Each state is handled every frame; only DEATH moves the camera, while MAIN and START
    /// currently do nothing.
    /// </summary>
    void Update()
    {
        currentTime = Time.time;
        switch (cinematic)
        {
            case Cinematics.DEATH:
                if (gameObject.GetComponent<Camera>().targetDisplay != 0)
                {
                    gameObject.GetComponent<Camera>().targetDisplay = 0;
                }

                Vector3 startPos = gameObject.transform.position;
                
                Debug.Log("attempting to move camera");
                currentTime = Time.time;
                // Progress runs 0 to 1 across secondsToMove; with the defaults, 5 seconds in gives
                // 0.5 and the camera sits 10 units above startPosition.
                currentProgressTime = Mathf.InverseLerp(startTime, calculatedEndTime, Time.time);
                
                currentHeight =
                    Mathf.Lerp(startPosition.y, startPosition.y + moveUpAmount, currentProgressTime);
                
                
                var newPos = new Vector3(transform.position.x, currentHeight, transform.position.z);
                
                gameObject.transform.position = newPos;
                
                // InverseLerp clamps at 1, so once the time is up the state drops to NONE and the
                // camera stays at the top height.
                if (Mathf.InverseLerp(startTime, calculatedEndTime, Time.time) >= 1.0f)
                {
                    cinematic = Cinematics.NONE;
                }
                
                // If the camera did not take the new position, it is nudged up 5 units instead.
                if (gameObject.transform.position != newPos)
                {
                    Debug.LogWarning("Failing to move camera! Attempting to just manually adjust it");
                    gameObject.transform.position = new Vector3(gameObject.transform.position.x, gameObject.transform.position.y + 5f, gameObject.transform.position.z);
                    if (startPos == gameObject.transform.position)
                    {
                        Debug.LogError("I couldn't move the camera at all!");
                    }
                }
                
			break;
			// Keeps the display in step with the death flag, so once the player has died this
			// camera stays on display 0.
			case Cinematics.NONE:
                // isPlayerDead is set when the player died message is received
                if (!isPlayerDead)
                {
                    if (gameObject.GetComponent<Camera>().targetDisplay != 1)
                    {
                        gameObject.GetComponent<Camera>().targetDisplay = 1;
                    }
                }
                else if (isPlayerDead)
                {
                    if (gameObject.GetComponent<Camera>().targetDisplay != 0)
                    {
                        gameObject.GetComponent<Camera>().targetDisplay = 0;
                    }
                }
                break;
			case Cinematics.MAIN:
				break;
                case Cinematics.START:
                        break;
		}
        currentTime = Time.time;
    }
    
    /// <summary>
    /// Called via Event system. Do not call manually!
    /// </summary>
    /// <param name="pos">Start pos of camera (used so the cam doesn't accidentally start from the plane/ground)</param>
    public void PlayerDied(Vector3 pos)
    {
        Debug.Log("PlayerDiead called");
        transform.position = pos;
        transform.rotation = Quaternion.LookRotation(Vector3.down, Vector3.forward);
        isPlayerDead = true;
        PlayDeathCinematic();
    }

    /// <summary>
    /// This function only sets the cinematic state to death so Update can handle
    /// the camera movement with interpolation 
    /// </summary>
    private void PlayDeathCinematic()
    {
        startTime = Time.time;
        calculatedEndTime = Time.time + secondsToMove;
        startPosition = gameObject.transform.position;
        cinematic = Cinematics.DEATH;
    }
    
    /// <summary>
    /// This function only sets the cinematic state to main so Update can handle
    /// the camera movement with interpolation (main menu camera movement cinematic)
    /// </summary>
    public void PlayMainCinematic()
    {
        cinematic = Cinematics.MAIN;
    }
}

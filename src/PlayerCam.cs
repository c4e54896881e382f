using UnityEngine;

/// <summary>
/// Mouse look that pitches the camera and yaws the player body; input is ignored while paused.
/// </summary>
public class PlayerCam : MonoBehaviour
{
    public float mouseSens = 100f;

    public Transform playerBody;

    private float xRotation;

    private bool paused;

    // Start is called before the first frame update
    private void Start()
    {
        //Locks the mouse when you can move with it
        Cursor.lockState = CursorLockMode.Locked;
    }

    private void OnDisable()
    {
        CustomEventSystem.OnPauseStateChange -= GamePause;
    }

    /// <summary>
    /// Subscription is paired with OnDisable so a disabled camera stops receiving pause changes.
    /// </summary>
    private void OnEnable()
    {
        CustomEventSystem.OnPauseStateChange += GamePause;
    }

    private void GamePause(object sender, bool newState)
    {
        paused = newState;
    }

    // Update is called once per frame
    private void Update()
    {
        if (!paused)
        {
            //Sets the rotation depending on mouse input
            var mouseX = Input.GetAxis("Mouse X") * mouseSens * Time.deltaTime;
            var mouseY = Input.GetAxis("Mouse Y") * mouseSens * Time.deltaTime;

            xRotation -= mouseY;
            // Clamped so the view cannot flip past straight up or straight down.
            xRotation = Mathf.Clamp(xRotation, -90f, 90f);

            //Rotates camera and player
            transform.localRotation = Quaternion.Euler(xRotation, 0f, 0f);
            playerBody.Rotate(Vector3.up * mouseX);
        }
    }

    /// <summary>
    /// Accepts "sensitivity" or "sens" in any case; any other name throws.
    /// </summary>
    public float GetSetting(string setting)
    {
        switch (setting.ToLower())
        {
            case "sensitivity":
                return mouseSens;
            case "sens":
                return mouseSens;
        }

        throw new System.NotImplementedException();
    }

    public void SetSensitivity(float sensitivity)
    {
        mouseSens = sensitivity;
    }
}

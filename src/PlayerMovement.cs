/*
 * Moves a CharacterController from keyboard input each frame unless a pause event has set paused.
 * Each frame it moves horizontally at the current speed, then applies jump, sprint and crouch
 * speed changes, the P-key pause and gravity. Because the horizontal Move comes first, speed
 * changes take effect on the next frame. Pause and game over arrive through CustomEventSystem.
 */
using UnityEngine;

public class PlayerMovement : MonoBehaviour
{
    [Header("Main Settings")]
    public float speed = 12f;

    // Warning, setting this to anything positive will result in flipped gravity!
    [Tooltip("Warning, setting this to anything positive will result in flipped gravity!")]
    public float gravity = -42f;

    public float jumpHeight = 5f;

    [Tooltip("Jump height used when dev jump is active")]
    public float devJumpHeight = 10f;

    [Tooltip("Max distance above ground layer objects to count as grounded")]
    public float groundDistance = 0.4f;

    [Header("Other speed settings")]
    // Multipled when sprint is held
    public float acceleration = 1.06f;

    // Max speed until you can't go faster
    // Walk speed test without crouch/sprint
    public float speedMax = 50f;

    // Min speed until you stop moving at
    public float speedMin = 6f;

    public float sprintMax = 30f;
    public float walkMin = 12f;

    public float devSprintMax = 70f;

    [Tooltip("Currently not in use")]
    public float crouchingHeight = 1.25f;

    [Tooltip("Currently not in use")]
    public float crouchingMultiplier = 0.5f;

    [Header("Objects")]
    [Tooltip("The character controller in a player/chracter to be used")]
    public CharacterController controller;

    [Tooltip("The object being used for groundchecks in the player\n" +
             "This is the object used to detect 'collision' with ground layer")]
    public Transform groundCheck;

    [Tooltip("Layer to be used to mark ground objects")] public LayerMask groundMask;

    [Header("Other Settings")]
    public bool isDevSprinting = false;

    public bool isDevJumping = false;

    [Header("States (Debugging)")]
    private bool isPause;

    private bool isSprinting;
    private bool isCrouching;

    private bool isGrounded;

    private Vector3 velocity;

    private GameObject[] spawns;

    private bool paused;

    // Start is called before the first frame update
    private void Start()
    {
    }

    private void OnEnable()
    {
        CustomEventSystem.OnPauseStateChange += GamePause;
        CustomEventSystem.OnGameOver += GameOver;
    }

    private void OnDisable()
    {
        CustomEventSystem.OnPauseStateChange -= GamePause;
        CustomEventSystem.OnGameOver -= GameOver;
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
            //Just contains all the character movement logic

            isGrounded = controller.isGrounded;

            // Resetting to a small negative value while grounded keeps the fall speed from growing
            // without limit through the gravity step below.
            if (isGrounded && velocity.y < 0) velocity.y = -2f;

            var x = Input.GetAxis("Horizontal");
            var z = Input.GetAxis("Vertical");

            //Gets the movement direction relative to the player
            var move = transform.right * x + transform.forward * z;


            //Moves the player
            controller.Move(move * speed * Time.deltaTime);


            //Dev jump controller
            if (Input.GetKeyDown(KeyCode.R) && !isDevJumping)
                isDevJumping = true;
            else if (Input.GetKeyDown(KeyCode.R) && isDevJumping) isDevJumping = false;

            //Jump controller
            if (Input.GetKeyDown(KeyCode.Space) && isGrounded)
            {
                // Launch speed is sqrt(h * -2 * g): jumpHeight 5 with gravity -42 gives sqrt(420)
                // ≈ 20.5, and devJumpHeight 10 gives sqrt(840) ≈ 29.
                if (!isDevJumping)
                    velocity.y = Mathf.Sqrt(jumpHeight * -2f * gravity);
                else if (isDevJumping)
                    velocity.y = Mathf.Sqrt(devJumpHeight * -2f * gravity);
            }

            //Sprint input detector
            if (Input.GetKey(KeyCode.LeftShift))
                isSprinting = true;
            else
                isSprinting = false;

            // The else binds to the inner if, so each RightControl press flips dev sprinting.
            if (Input.GetKeyDown(KeyCode.RightControl))
                if (!isDevSprinting)
                    isDevSprinting = true;
                else if (isDevSprinting)
                    isDevSprinting = false;
            //Sprint handler

            if (isSprinting && isCrouching == false)
            {
                // Speed grows by acceleration each frame, 12 → 12.72 → 13.48 with 1.06, until the
                // cap below holds it at sprintMax or devSprintMax.
                if (speed <= speedMax) speed *= acceleration;

                if (isDevSprinting == false)
                {
                    if (speed > sprintMax)
                        speed = sprintMax;
                }
                else if (speed > devSprintMax)
                {
                    speed = devSprintMax;
                }
            }
            else if (isSprinting == false)
            {
                // Off sprint, speed is divided by 1.06 * 1.2 = 1.272 per frame while above
                // speedMin, so 30 drops to 23.6, 18.5, 14.6, 11.5, and then walkMin lifts it to
                // 12.
                if (speed > speedMin) speed /= acceleration * 1.2f;

                // Skipped while crouching; isCrouching here is still last frame's value because
                // the crouch key is read further down.
                if (speed < walkMin && isCrouching == false) speed = walkMin;
            }

            //Crouch input detector
            if (Input.GetKey(KeyCode.RightAlt))
                isCrouching = true;
            else
                isCrouching = false;


            //Crouch handler
            if (isCrouching == true && isSprinting == false)
            {
                // Halved each frame with a speedMin floor: from 12, the walk division gives 9.43,
                // halving gives 4.72 and the floor gives 6, where it stays.
                speed *= crouchingMultiplier;
                if (speed < speedMin) speed = speedMin;
            }

            //Pause button
            if (Input.GetKeyDown(KeyCode.P)) isPause = !isPause;

            // Time.timeScale 0 zeroes Time.deltaTime, so movement and gravity stop but P still
            // unpauses; the event-driven paused flag instead skips all of Update.
            if (isPause)
                Time.timeScale = 0;
            else
                Time.timeScale = 1;

            // Gravity accumulates in velocity.y and is applied in its own Move call; only
            // velocity.y is ever changed.
            velocity.y += gravity * Time.deltaTime;
            controller.Move(velocity * Time.deltaTime);
        }
    }

    public void Respawn()
    {
    }

    private void GameOver()
    {
        // Deactivating the object runs OnDisable, which removes both event handlers.
        gameObject.SetActive(false);
    }
}

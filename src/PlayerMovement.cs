/*
 * Drives the player's Rigidbody2D from Input System actions each frame. Update counts down the
 * scan and slow-time windows in unscaled time, runs HandleMovement unless a dash is active, and
 * starts scans, slow time and dashes when their flags and timers allow. HandleMovement ramps
 * horizontal speed, then resolves wall sliding and buffered jumps in a fixed order: wall jump,
 * then ground or coyote jump, then double jump. The collision callbacks write the ground and wall
 * state that the next HandleMovement call reads. Scan and slow time exclude each other and share
 * the ScanEffectManager found at Start.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;



public class PlayerMovement : MonoBehaviour
{
    [Header("Movement Settings")]
    public float moveSpeed = 10f;
    public float groundDeceleration = 5f;
    public float airDeceleration = 2f;
    public float jumpForce = 5f;
    public float wallSlideSpeed = 2f;
    public float wallJumpForce = 7f;
    public float coyoteTime = 0.2f;
    public float wallCoyoteTime = 0.2f;
    public float wallJumpDisableTime = 0.2f;
    public bool enableDoubleJump = true;

    [Header("Dash Settings")]
    public float dashDistance = 5f;
    public float dashTime = 0.8f;
    public float dashCooldown = 1f;
    private bool canDash = true;
    private bool isDashing;

   

    [Header("Acceleration on Start Running")]
    public float accelerateTime = 0.3f;

    private bool isAccelerating = false;
    private float accelTimer = 0f;
    private float currentSpeed;
    private bool isTouchingWall;
    private bool isWallSliding;
    private bool hasDoubleJumped = false;
    private float coyoteTimeCounter;
    private float wallCoyoteTimeCounter;
    /// <summary>
    /// Counts down while a press is buffered and goes back to 0.2 on each new press and when the
    /// buffer expires.
    /// </summary>
    private float jumpBufferTime = 0.2f;
    private bool jumpBuffered = false;
    private float disableWallInputCounter;
    /// <summary>
    /// Set by HandleMovement when airborne against a wall with no horizontal input; on the next
    /// frame horizontal speed is dropped to zero instead of applied.
    /// </summary>
    private bool isTouchingWallWithNoInput = false;

    public float scanCooldown = 1.3f;
    public float slowCooldown = 1.3f;
    /// <summary>
    /// Loaded into tempSlowValRecharge by EndSlowTime only when isSlowTimeEnabled; it counts down
    /// in scaled time before slow time can start again.
    /// </summary>
    private float slowRecharge = 3f;
    private bool currentlyScanning = false;
    private bool currentlySlowingDownTime = false;
    private Rigidbody2D rb;
    private bool isGrounded = true;
    private bool isFacingRight = true;
    private bool scanButtonEnabled = true;
    private bool slowButtonEnabled = true;
    private int wallDirection;
    public Slider dashCooldownSlider;
    private float cooldownTimer = 0f;
    /// <summary>
    /// Remaining scan window in unscaled seconds; the start checks in Update require it to be
    /// exactly 0, which the countdown guarantees by clamping.
    /// </summary>
    private float tempScanVal = 0f;
    private float tempSlowVal = 0f;
    private float tempSlowValRecharge = 0f;
    

    [Header("Jump")]
    public float jumpHoldMultiplier = 0.8f;
    private float lastWallDirection;
    private ScanEffectManager scanEffectManager;
    private GameObject lastWallJumpedFrom = null;
    private GameObject currentWall = null;
    private int groundContacts = 0;
    private bool isOnTheSameWall = false;
    private PlayerHealth playerHealth;
    private AudioLoopController audioLoopController;
    public bool isSlowTimeEnabled;
    public AudioSource jumpSound;
    public Animator animator;
    private bool isRunning = false;
    public InputSystem_Actions.PlayerActions playerActions;

    public void OnEnable()
    {
        // InputManager.Instance is dereferenced here, so it must exist before this component is
        // enabled.
        playerActions = InputManager.Instance.Actions.Player;
    }

    public void OnDisable()
    {

    }
    void Start()
    {
        playerHealth = GetComponent<PlayerHealth>();
        audioLoopController = GetComponent<AudioLoopController>();
        rb = GetComponent<Rigidbody2D>();
        scanEffectManager = FindObjectOfType<ScanEffectManager>();

        if (dashCooldownSlider != null)
        {
            dashCooldownSlider.maxValue = dashCooldown;
            dashCooldownSlider.value = dashCooldown;
        }

        // Only the scene named "Level 1" starts without the katana, which keeps Dash locked until
        // hasKatana becomes true; every other scene grants it.
        if (SceneManager.GetActiveScene().name == "Level 1")
        {
            PickupKatana.hasKatana = false;
        }
        else
        {
            PickupKatana.hasKatana = true;
        }
    }

    void Update()
    {
        if (currentlyScanning)
        {
            tempScanVal -= Time.unscaledDeltaTime;
            if (tempScanVal <= 0)
            {
                tempScanVal = 0;
                scanButtonEnabled = true;
                EndScan();
            }
        }

        if (currentlySlowingDownTime)
        {
            tempSlowVal -= Time.unscaledDeltaTime;
            if (tempSlowVal <= 0)
            {
                tempSlowVal = 0;
                slowButtonEnabled = true;
                EndSlowTime();
            }
        }

        if (!isDashing)
        {
            HandleMovement();
        }

        if (playerActions.Scan.triggered && !currentlyScanning && tempScanVal == 0f && scanButtonEnabled && !currentlySlowingDownTime && slowButtonEnabled)
        {
            scanButtonEnabled = false;
            StartScan();
        }

        // Recharge runs only while slow time is idle and may go below zero, which the <= 0 check
        // below accepts.
        if (!currentlySlowingDownTime && slowButtonEnabled && tempSlowVal == 0f)
        {
            tempSlowValRecharge -= Time.deltaTime;
        }

        if (playerActions.SlowTime.triggered && !currentlySlowingDownTime && tempSlowVal == 0f && slowButtonEnabled && !currentlyScanning && scanButtonEnabled && tempSlowValRecharge <= 0f)
        {
            tempSlowValRecharge = 0f;
            slowButtonEnabled = false;
            StartSlow();
        }

        if (playerActions.Dash.triggered && canDash && !isDashing && PickupKatana.hasKatana)
        {
            StartCoroutine(Dash());
        }

        // canDash drops when the dash starts, so the cooldown runs during the dash: with dashTime
        // 0.8 and dashCooldown 1, dashing is ready about 0.2 s after a dash ends.
        if (!canDash)
        {
            cooldownTimer += Time.deltaTime;
            if (dashCooldownSlider != null)
            {
                dashCooldownSlider.value = cooldownTimer;
            }
            if (cooldownTimer >= dashCooldown)
            {
                canDash = true;
                cooldownTimer = 0f;
                if (dashCooldownSlider != null)
                {
                    dashCooldownSlider.value = dashCooldown;
                }
            }
        }
    }

    private void StartScan()
    {
        currentlyScanning = true;
        tempScanVal = scanCooldown;
        if (scanEffectManager != null)
        {
            // Scan passes 1 and slow time 0.2 as the shockwave time; the manager ignores both
            // while its previous arrows are still shown.
            scanEffectManager.TriggerScanEffect(1f);
        }
    }

    private void StartSlow()
    {
        currentlySlowingDownTime = true;
        tempSlowVal = slowCooldown;

        if (isSlowTimeEnabled)
        {
            Time.timeScale = 0.2f;
            // fixedDeltaTime is scaled with timeScale so physics keeps 50 steps per real second
            // (0.2 × 0.02 = 0.004), keeping slowed motion smooth.
            Time.fixedDeltaTime = Time.timeScale * 0.02f;
        }

        if (scanEffectManager != null)
        {
            scanEffectManager.TriggerScanEffect(0.2f);
        }
    }

    private void EndScan()
    {
        currentlyScanning = false;
    }

    private void EndSlowTime()
    {
        currentlySlowingDownTime = false;

        if (isSlowTimeEnabled)
        {
            Time.timeScale = 1f;
            Time.fixedDeltaTime = 0.02f;
            // With isSlowTimeEnabled false no recharge is set, so slow time is available again as
            // soon as its window ends.
            tempSlowValRecharge = slowRecharge;
        }
       
    }

    /// <summary>
    /// Flips facing from the previous frame's currentSpeed, computes this frame's speed and writes
    /// velocity, then lets wall sliding and jumps overwrite the vertical component.
    /// </summary>
    void HandleMovement()
    {
        // Flip character visually based on currentSpeed
        if (currentSpeed > 0 && !isFacingRight)
        {
            Flip();
        }
        else if (currentSpeed < 0 && isFacingRight)
        {
            Flip();
        }

        if (disableWallInputCounter > 0)
            disableWallInputCounter -= Time.deltaTime;

        // === Smooth acceleration logic ===
        float move = playerActions.Move.ReadValue<Vector2>().x;

        int moveInput = 0;

        // Treats just a slight input (while sticking to the wall you are going up/down to get fake movement) as no movement
        if (move > 0.5f)
        {
            moveInput = 1;
        }
        else if (move < -0.5f)
        {
            moveInput = -1;
        }

        // A dead player gets no horizontal input, and canDash is cleared every frame; since this
        // runs before the dash check in Update, no dash can start.
        if (playerHealth.getCurrentHealth() <= 0)
        {
            moveInput = 0;

            canDash = false;
        }

        // Prevent input if wall jump disable time is active and input matches wall direction
        if (disableWallInputCounter > 0 && moveInput == wallDirection)
        {
            moveInput = 0;
        }

        animator.SetBool("isRunning", isRunning);
        animator.SetBool("isWallSliding", isWallSliding);

        if (moveInput != 0)
        {
            isRunning = true;

            // Only start acceleration if we're grounded and nearly stopped
            if (Mathf.Abs(rb.linearVelocity.x) < 0.01f && isGrounded && !isAccelerating)
            {
                isAccelerating = true;
                accelTimer = 0f;
            }

            // If accelerating, lerp speed up over time
            if (isAccelerating)
            {
                accelTimer += Time.deltaTime;
                // With accelerateTime 0.3 and moveSpeed 10, after 0.15 s t is 0.5 and speed is 5;
                // at 0.3 s the ramp ends.
                float t = Mathf.Clamp01(accelTimer / accelerateTime);
                currentSpeed = Mathf.Lerp(0f, moveInput * moveSpeed, t);

                if (t >= 1f)
                {
                    isAccelerating = false;
                }
            }
            else
            {
                // Once full speed is reached, match target speed instantly
                currentSpeed = moveInput * moveSpeed;
            }
        }
        else
        {
            // Decelerate when no input
            float decel = isGrounded ? groundDeceleration : airDeceleration;
            // MoveTowards never overshoots zero: at groundDeceleration 5, speed 10 reaches 0 after
            // 2 s.
            currentSpeed = Mathf.MoveTowards(currentSpeed, 0f, decel * Time.deltaTime);
            isRunning = false;
            isAccelerating = false;
        }

        // Apply movement

        if (!isTouchingWallWithNoInput)
        {
            rb.linearVelocity = new Vector2(currentSpeed, rb.linearVelocity.y);
        } 
        else
        {
            currentSpeed = 0f;
            rb.linearVelocity = new Vector2(currentSpeed, rb.linearVelocity.y);
        }
        

        // === Jump buffer and hold jump handling ===
        if (playerActions.Jump.triggered)
        {
            jumpBuffered = true;
            jumpBufferTime = 0.2f;
        }

        if (jumpBuffered)
        {
            // A press stays valid for 0.2 s, so a jump pressed just before landing or reaching a
            // wall still fires once the conditions below allow it.
            jumpBufferTime -= Time.deltaTime;
            if (jumpBufferTime <= 0f)
            {
                jumpBuffered = false;
                jumpBufferTime = 0.2f;
            }
        }

            // Runs before jump execution, so on the press frame it scales the upward velocity the
            // player already had (5 becomes 4 at 0.8); a jump set below is not scaled.
            if (playerActions.Jump.triggered && rb.linearVelocity.y > 0f)
            {
                rb.linearVelocity = new Vector2(rb.linearVelocity.x, rb.linearVelocity.y * jumpHoldMultiplier);
        }

        // Coyote time counters
        if (isGrounded)
        {
            coyoteTimeCounter = coyoteTime;
        }
        else
        {
            coyoteTimeCounter -= Time.deltaTime;
        }

        if (isTouchingWall)
        {
            wallCoyoteTimeCounter = wallCoyoteTime;
        }
        else
        {
            wallCoyoteTimeCounter -= Time.deltaTime;
        }

        // === Wall slide logic ===
        // Only if player pressed input to move toward the wall
        if (isTouchingWall && !isGrounded && (moveInput) == wallDirection)
        {
            isWallSliding = true;

            isTouchingWallWithNoInput = false;

            rb.linearVelocity = new Vector2(rb.linearVelocity.x, -wallSlideSpeed);
        }
        else if (isTouchingWall && !isGrounded && moveInput == 0)
        {
            isTouchingWallWithNoInput = true;
            isWallSliding = false;
        }
        else
        {
            isTouchingWallWithNoInput = false;
            isWallSliding = false;
        }

        // === Jump execution ===
        if (jumpBuffered)
        {
            // Wall Jump (takes priority)
            if ((isWallSliding || wallCoyoteTimeCounter > 0f) && !isOnTheSameWall)
            {
                // Touching again the wall last left returns early, skipping movement audio this
                // frame; the buffered press stays pending and may become a ground or double jump
                // later.
                if (lastWallJumpedFrom != null && currentWall == lastWallJumpedFrom)
                {
                    isOnTheSameWall = true;
                    return;
                }

                jumpSound.Play();

                rb.linearVelocity = new Vector2(-wallDirection * wallJumpForce, jumpForce);
                jumpBuffered = false;

                // Clearing contact and wall coyote time stops a following frame from wall-jumping
                // again before OnCollisionExit2D reports leaving.
                isTouchingWall = false;
                wallCoyoteTimeCounter = 0f;
                disableWallInputCounter = wallJumpDisableTime;
            }
            // Normal Ground Jump
            else if (coyoteTimeCounter > 0f || isGrounded)
            {
                rb.linearVelocity = new Vector2(rb.linearVelocity.x, jumpForce);
                jumpBuffered = false;
                isGrounded = false;
                coyoteTimeCounter = 0f;
                jumpSound.Play();
            }
            // Double Jump in air
            else if (!isGrounded && enableDoubleJump && !hasDoubleJumped)
            {
                rb.linearVelocity = new Vector2(rb.linearVelocity.x, jumpForce);
                jumpBuffered = false;
                hasDoubleJumped = true;

                jumpSound.Play();
            }
        }

        // Movement audio
        if(isGrounded && moveInput != 0)
        {
            audioLoopController.PlaySoundWithLoop();
        }
        else
        {
            audioLoopController.StopSound();
        }
    }

    /// <summary>
    /// Update skips HandleMovement while isDashing, and velocity is rewritten every frame so
    /// gravity does not accumulate during the dash; velocity is zeroed at the end.
    /// </summary>
    IEnumerator Dash()
    {
        // Find and disable katana hitbox
        KatanaSwing katanaSwing = GetComponentInChildren<KatanaSwing>();
        if (katanaSwing != null)
        {
            katanaSwing.SetDashState(false, false); // Disable hitbox during dash
        }

        canDash = false;
        isDashing = true;

        // Get dash input
        Vector2 dashInput = playerActions.Move.ReadValue<Vector2>();
        if (dashInput.sqrMagnitude < 0.01f)
        {
            dashInput.x = isFacingRight ? 1f : -1f;
            dashInput.y = 0f;
        }
        // Normalizing gives equal speed in any direction: input (1,1) becomes about (0.71, 0.71).
        dashInput.Normalize();

        // Check if dash direction is roughly upward
        bool dashingUpward = dashInput.y > 0.5f;

        if (katanaSwing != null)
        {
            katanaSwing.SetDashState(true, dashingUpward); // Enable hitbox when dashing
        }

        // Defaults give 5 / 0.8 = 6.25 units per second; elapsed uses scaled time, so under slow
        // time the dash takes longer in real time but covers the same distance.
        float dashSpeed = dashDistance / dashTime;
        float elapsed = 0f;

        while (elapsed < dashTime)
        {
            rb.linearVelocity = dashInput * dashSpeed;
            elapsed += Time.deltaTime;
            yield return null;
        }

        rb.linearVelocity = Vector2.zero;
        isDashing = false;

        if (dashCooldownSlider != null)
        {
            dashCooldownSlider.value = 0f;
        }
    }

    // Coyote-Time-Fix
    private void OnCollisionEnter2D(Collision2D collision)
    {
        // Only Ground-tagged EdgeCollider2D contacts count as landing, and OnCollisionExit2D
        // clears isGrounded only when the player leaves the last of them.
        if (collision.collider.CompareTag("Ground") && collision.collider is EdgeCollider2D)
        {
            isOnTheSameWall = false;
            isGrounded = true;
            groundContacts++;
            hasDoubleJumped = false;
            lastWallJumpedFrom = null;
        }

        if (collision.collider.CompareTag("Wall"))
        {
            // Do not set wall jump ability to false if volatile platform is involved
            if (lastWallJumpedFrom != null && currentWall != null)
            {
                isOnTheSameWall = false;
            }

            isTouchingWall = true;

            // Determine wall normal
            Bounds bounds = collision.collider.bounds;
            float wallCenterX = bounds.center.x;
            // The side is judged from the wall's bounds center: a player at x=3 against a wall
            // centered at x=2 gets -1, the moveInput value needed to slide.
            wallDirection = (transform.position.x > wallCenterX) ? -1 : 1;

            // Keep collided wall in mind
            GameObject currentWallNow = null;
            if (currentWall != null)
            {
                currentWallNow = currentWall;
            }
            currentWall = collision.gameObject;
            if (currentWallNow != null && currentWall != currentWallNow)
            {
                isOnTheSameWall = false;
            }
        }

        // If player collides with kill tilemap
        if (collision.gameObject.CompareTag("Tilemap"))
        {
            playerHealth.TakeDamage(1);
        }
    }

    void OnCollisionExit2D(Collision2D collision)
    {
        if (collision.collider.CompareTag("Ground") && collision.collider is EdgeCollider2D && --groundContacts == 0)
            isGrounded = false;

        if (collision.collider.CompareTag("Wall"))
        {
            isTouchingWall = false;

            // The wall being left becomes the reference the wall-jump branch compares against
            // currentWall on the next contact.
            lastWallJumpedFrom = currentWall;
            currentWall = null;
        }
    }

    void Flip()
    {
        isFacingRight = !isFacingRight;

        // Flip Player Parent object
        Vector3 scale = transform.localScale;
        scale.x *= -1f;
        transform.localScale = scale;

        // If not flipped as well, player will appear moving backwards
        animator.GetComponentInParent<SpriteRenderer>().flipX = !isFacingRight;

        // Flip all child objects (aka Katana)
        foreach (Transform child in transform)
        {
            Vector3 childScale = child.localScale;
            childScale.x *= -1f;
            child.localScale = childScale;
        }
    }
}

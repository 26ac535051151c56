/*
 * Rotates the katana in a two-phase swing: out from its resting local rotation to a target tilted
 * by swingAngle about Z, then back. Attack or Dash input starts a swing once the katana is held
 * and the previous return is far enough along. SetDashState instead forces a swing toward a side
 * chosen by the dash direction, and while that dash swing runs, Update hands each frame to
 * dashWhenSettingDashState. KatanaDamage reads the public isSwinging flag to know the blade is
 * mid-swing. The animator bools follow the last non-zero horizontal move input.
 */
using UnityEngine;
using UnityEngine.InputSystem;
using static InputSystem_Actions;

public class KatanaSwing : MonoBehaviour
{
    public float swingAngle = 45f; // ugao rotacije
    public float swingSpeed = 300f; // brzina rotacije
    public bool isSwinging;

    /// <summary>
    /// Captured once in Start as the resting pose. Every return phase rotates back to it, and every
    /// target is built relative to it.
    /// </summary>
    private Quaternion originalRotation;
    private Quaternion targetRotation;

    private bool swingingBack = false; // flag da li nazad se vraa
    /// <summary>
    /// Update allows a new swing once this reaches 0.7, so a swing can start before the blade is
    /// fully home.
    /// </summary>
    private float returnProgress; // progres povratka (0 - 1)

    private bool isDashing;
    private bool dashUpward;
    /// <summary>
    /// True from SetDashState until the dash swing reaches its target. While it is true, Update
    /// skips normal attack handling.
    /// </summary>
    private bool currentlyDashing = false;

    public AudioSource katanaSound;
    private bool hasPlayedSound = false;
    public Animator katanaAnimator;
    float input;
    /// <summary>
    /// Starts at 1 so the right-facing animation is used before any move input arrives. A zero
    /// reading is never stored, so facing survives standing still.
    /// </summary>
    float lastRememberedInput = 1f;


    public PlayerActions playerActions;
    public void OnEnable()
    {
        // Takes the shared Player action map from InputManager, so InputManager.Instance must
        // exist before this component is enabled. Update reads Move, Attack and Dash from this
        // map.
        playerActions = InputManager.Instance.Actions.Player;
    }

    public void OnDisable()
    {
    }

    void Start()
    {
        originalRotation = transform.localRotation;
        // The default target is a clockwise tilt. For example, a swingAngle of 45 gives -45
        // degrees about Z relative to the resting pose.
        targetRotation = originalRotation * Quaternion.Euler(0, 0, -swingAngle);

    }

    void Update()
    {
        // Only the horizontal axis of Move is used, and only to pick which swing animation bool is
        // set.
        input = playerActions.Move.ReadValue<Vector2>().x;
        if (input != 0f)
        {
            lastRememberedInput = input;
        }
        // A dash swing owns the blade until it finishes, so Attack and Dash presses are not read
        // meanwhile.
        if (currentlyDashing)
        {
            dashWhenSettingDashState();

        }
        else
        {
            setSwingStateAnimation(isSwinging);
            // Both actions start the same swing. triggered is true only on the frame the action
            // fired, so holding the button does not repeat it.
            if (playerActions.Attack.triggered || playerActions.Dash.triggered)
            {
                if (PickupKatana.hasKatana)
                {
                    if (!isSwinging)
                    {
                        // zamahuje se ako se trenutno ne zamahuje
                        // ili ako se trenutno vraca ali je vratio dovoljno daleko
                        if (!swingingBack || returnProgress >= 0.7f)
                        {
                            isSwinging = true;
                            swingingBack = false;
                            hasPlayedSound = false;
                            targetRotation = originalRotation * Quaternion.Euler(0, 0, swingAngle);
                            targetRotation = originalRotation * Quaternion.Euler(0, 0, -swingAngle);
                        }
                    }

                    // hasPlayedSound is reset only when a swing actually starts. A press that
                    // starts no new swing therefore plays nothing, because the flag stays set from
                    // the previous swing.
                    if (!hasPlayedSound)
                    {
                        katanaSound.Play();
                        hasPlayedSound = true; 
                    }
                }
            }

            if (isSwinging)
            {
                // Rotates by at most swingSpeed degrees per second. With 300 and a 45 degree
                // swing, the outward phase takes about 0.15 s.
                transform.localRotation = Quaternion.RotateTowards(transform.localRotation, targetRotation, swingSpeed * Time.deltaTime);

                // Ako je doao do trazenog ugla, vrati se prema originalnom
                if (Quaternion.Angle(transform.localRotation, targetRotation) < 0.1f)
                {
                    isSwinging = false;
                    swingingBack = true;
                    returnProgress = 0f;
                }
            }
            else if (swingingBack)
            {
                transform.localRotation = Quaternion.RotateTowards(transform.localRotation, originalRotation, swingSpeed * Time.deltaTime);

                // Izracunaj progres povratka (0 - 1)
                float totalAngle = Quaternion.Angle(targetRotation, originalRotation);
                float currentAngle = Quaternion.Angle(transform.localRotation, originalRotation);
                // Progress is the share of the outward angle already undone. With a 45 degree
                // swing and 13.5 degrees left, 1 - 13.5/45 = 0.7, which is exactly the point at
                // which a new swing may start.
                returnProgress = 1f - (currentAngle / totalAngle);

                if (Quaternion.Angle(transform.localRotation, originalRotation) < 0.1f)
                {
                    swingingBack = false;
                    returnProgress = 1f;
                }
            }
        }

    }

    /// <summary>
    /// Sets up a forced swing for a dash. currentlyDashing follows the dashing argument, and the
    /// target tilts +swingAngle for an upward dash and -swingAngle otherwise. The sound flag is
    /// reset, and the first rotation step runs immediately rather than waiting for the next Update.
    /// </summary>
    public void SetDashState(bool dashing, bool upward)
    {
        Debug.Log("Dash state: " + dashing + ", " + upward);
        isDashing = dashing;
        dashUpward = upward;
        currentlyDashing = dashing;

        // Postavi target rotation prema smeru dasha
        if (dashUpward)
        {
            targetRotation = originalRotation * Quaternion.Euler(0, 0, swingAngle);
        }
        else
        {
            targetRotation = originalRotation * Quaternion.Euler(0, 0, -swingAngle);
        }

        hasPlayedSound = false; // reset zvuka da krene ispocetka
        dashWhenSettingDashState();
    }

    /// <summary>
    /// Runs one frame of the dash swing and steps toward the dash target. When the blade arrives
    /// within 0.1 degrees, currentlyDashing is cleared and swingingBack is set, so from then on
    /// Update's regular branch rotates the blade home.
    /// </summary>
    public void dashWhenSettingDashState()
    {

        isSwinging = true;
        swingingBack = false;

        setSwingStateAnimation(isSwinging);

        if (isSwinging)
            {
                transform.localRotation = Quaternion.RotateTowards(transform.localRotation, targetRotation, swingSpeed * Time.deltaTime);
            if (!hasPlayedSound)
            {
                katanaSound.Play();
                hasPlayedSound = true;
            }
            if (Quaternion.Angle(transform.localRotation, targetRotation) < 0.1f)
                {
                    isSwinging = false;
                    swingingBack = true;
                    returnProgress = 0f;
                    currentlyDashing = false;
                }
            }
            else if (swingingBack)
            {
                transform.localRotation = Quaternion.RotateTowards(transform.localRotation, originalRotation, swingSpeed * Time.deltaTime);

                float totalAngle = Quaternion.Angle(targetRotation, originalRotation);
                float currentAngle = Quaternion.Angle(transform.localRotation, originalRotation);
                returnProgress = 1f - (currentAngle / totalAngle);

                if (Quaternion.Angle(transform.localRotation, originalRotation) < 0.1f)
                {
                    swingingBack = false;
                    returnProgress = 1f;
                }
            }
        
    }

    /// <summary>
    /// Sets exactly one of the two swing bools by facing. Zero or negative remembered input picks
    /// isSwingingLeft, positive input picks isSwinging, and the other bool is forced false so the
    /// animator never gets both.
    /// </summary>
    public void setSwingStateAnimation(bool isSwing)
    {
        if (lastRememberedInput <= 0)
        {
            katanaAnimator.SetBool("isSwingingLeft", isSwing);
            katanaAnimator.SetBool("isSwinging",false);
        }
        else if (lastRememberedInput > 0)
        {
            katanaAnimator.SetBool("isSwinging", isSwing);
            katanaAnimator.SetBool("isSwingingLeft", false);
        }
        
    }

}

/*
 * Drives a first-person player through a Rigidbody. Update handles mouse look, crouch and run
 * input and reports running to PlayerStamina, while FixedUpdate turns axis input into a smoothed
 * horizontal velocity. Each age has an AgeMovement preset that sets mass, speeds, capsule size and
 * camera height, and SetAge swaps between them. TeleportTo is a coroutine that pauses both updates
 * and makes the body kinematic while it is moved. Trigger contacts attach a Bear to a hold point
 * and fire BearAudioTrigger objects.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// One preset of collider and speed values per age. Heights are measured up from the transform
/// origin at the capsule's base, and camera offsets are subtracted from the current height.
/// </summary>
[System.Serializable]
public class AgeMovement
{
    public float mass = 10f;
    public bool canCrouch = true;
    public bool canRun = true;
    public float collisionRadius = 0.5f;
    public float walkSpeed = 5f;
    public float runSpeed = 10f;
    public float crouchSpeed = 2.5f;
    public float standHeight = 2f;
    public float crouchHeight = 1f;
    public float cameraStandOffset = .5f;
    public float cameraCrouchOffset = .1f;
}

[RequireComponent(typeof(Rigidbody), typeof(CapsuleCollider))]
[RequireComponent(typeof(PlayerStamina))]
public class PlayerRigidbodyController : MonoBehaviour
{
    [Header("Настройки камеры")]
    [SerializeField] private float mouseSensitivity = 2f;
    [SerializeField] private float cameraUpDownRange = 90f; // Ограничение по вертикали

    [SerializeField] private float groundCheckDistance = .1f; // дистанция проверки земли
    [SerializeField] private float acceleration = 20f;        // ускорение до целевой скорости (плавность)
    
    [SerializeField] AgeMovement babyMovement;
    [SerializeField] AgeMovement kidMovement;
    [SerializeField] AgeMovement adultMovement;
    [SerializeField] AgeMovement oldManMovement;
    /// <summary>
    /// The preset in use, set from Start through SetAge and read on every frame by the input and
    /// movement code.
    /// </summary>
    AgeMovement movementOptions;
    
    private PlayerStamina playerStamina;
    
    [Header("Компоненты")]
    [SerializeField] private Camera playerCamera;
    [SerializeField] private LayerMask groundLayers;
    private Rigidbody rb;
    private CapsuleCollider capsule;

    /// <summary>
    /// Running needs both the age preset to allow it and PlayerStamina.CanRun to be true.
    /// </summary>
    private bool canRun => movementOptions.canRun && playerStamina.CanRun.Value;

    /// <summary>
    /// Pitch and yaw in degrees, accumulated from mouse input. Pitch is clamped to plus or minus
    /// cameraUpDownRange, and yaw is unbounded.
    /// </summary>
    private float cameraVerticalAngle = 0f;
    private float cameraHorizontalAngle = 0f;

    private bool isGrounded = false;
    private bool isCrouching = false;
    private bool isRunning = false;

    public enum Age
    {
        Baby,
        Kid,
        Adult,
        OldMan
    }

    [SerializeField] private Age currentAge;
    
    [SerializeField] private Transform _bearPosition;

    /// <summary>
    /// Set by TeleportTo to suspend all input and movement handling while the body is moved.
    /// </summary>
    private bool pauseMovement = false;
    
    void Start()
    {
        rb = GetComponent<Rigidbody>();
        capsule = GetComponent<CapsuleCollider>();

        playerStamina = GetComponent<PlayerStamina>();
        
        rb.freezeRotation = true; // Предотвращаем вращение от физики
        rb.interpolation = RigidbodyInterpolation.Interpolate; // Для плавного движения
        rb.collisionDetectionMode = CollisionDetectionMode.Continuous; // Для лучшей детекции

        if (playerCamera == null)
        {
            playerCamera = GetComponentInChildren<Camera>();
        }
        
        // The starting yaw moves from the body into cameraHorizontalAngle and the body resets to
        // identity. From then on only the camera rotates and the body stays upright.
        cameraHorizontalAngle = transform.localRotation.eulerAngles.y;
        transform.localRotation = Quaternion.identity;
        
        SetCursorLock(true);
        
        SetAge(currentAge);
    }

    public void SetAge(Age age)
    {
        currentAge = age;
        
        // An age outside these four cases leaves the previous preset in place.
        if (age == Age.Baby)
        {
            SetMovementOptions(babyMovement);
        }
        else if (age == Age.Kid)
        {
            SetMovementOptions(kidMovement);
        }
        else if (age == Age.Adult)
        {
            SetMovementOptions(adultMovement);
        }
        else if (age == Age.OldMan)
        {
            SetMovementOptions(oldManMovement);
        }
    }
    
    private void SetMovementOptions(AgeMovement options)
    {
        // Run and crouch are cleared because the new preset's standing capsule is applied; a
        // leftover crouch flag would not match the collider height.
        isRunning = false;
        isCrouching = false;
        
        movementOptions = options;
        SetCapsuleHeight(options.standHeight, options.collisionRadius, options.cameraStandOffset);

        rb.mass = options.mass;
    }

    void Update()
    {
        if (pauseMovement)
        {
            return;
        }
        
        HandleMouseLook(); 
        if (movementOptions.canCrouch)
        {
            HandleCrouchInput();
        }
        
        if (canRun)
        {
            HandleRunInput();
        }
        else
        {
            isRunning = false;
        }
        
        // Stamina drains only while running and not crouching; on every other frame it
        // regenerates.
        playerStamina.UpdateRunning(isRunning && !isCrouching);
    }

    void FixedUpdate()
    {
        if (pauseMovement)
        {
            return;
        }
        
        HandleMovement();
    }

    /// <summary>
    /// Pauses input and makes the body kinematic so physics cannot move it, then waits 0.1 s and
    /// sets position and yaw from the target. It waits another 0.1 s before restoring physics and
    /// input, and zeroes velocities throughout.
    /// </summary>
    public IEnumerator TeleportTo(Transform target)
    {
        pauseMovement = true;
        
        rb.isKinematic = true;
        rb.linearVelocity = Vector3.zero;
        rb.angularVelocity = Vector3.zero;
        
        yield return new WaitForSeconds(.1f);
        
        rb.linearVelocity = Vector3.zero;
        rb.angularVelocity = Vector3.zero;
        
        // Only the target's yaw is taken; the current pitch is kept.
        cameraHorizontalAngle = target.rotation.eulerAngles.y;
        transform.position = target.position;
        
        if (playerCamera != null)
        {
            playerCamera.transform.localRotation = Quaternion.Euler(cameraVerticalAngle, cameraHorizontalAngle, 0f);

            rb.linearVelocity = Vector3.zero;
            rb.angularVelocity = Vector3.zero;
        }
        
        rb.linearVelocity = Vector3.zero;
        rb.angularVelocity = Vector3.zero;
        
        yield return new WaitForSeconds(.1f);
        
        rb.linearVelocity = Vector3.zero;
        rb.angularVelocity = Vector3.zero;
        
        rb.isKinematic = false;
        
        pauseMovement = false;
    }

    void HandleMouseLook()
    {
        float mouseX = Input.GetAxis("Mouse X") * mouseSensitivity;
        float mouseY = Input.GetAxis("Mouse Y") * mouseSensitivity;

        cameraHorizontalAngle += mouseX;
        // Subtracting mouse Y makes moving the mouse up look up. Example: with range 90, pitch 85
        // and mouseY -10, the pitch becomes 95 and is clamped to 90.
        cameraVerticalAngle -= mouseY;
        cameraVerticalAngle = Mathf.Clamp(cameraVerticalAngle, -cameraUpDownRange, cameraUpDownRange);

        if (playerCamera != null)
        {
            playerCamera.transform.localRotation = Quaternion.Euler(cameraVerticalAngle, cameraHorizontalAngle, 0f);
        }
    }

    void UpdateGrounded()
    {
        // The capsule endpoints assume the base sits on the transform position, which
        // SetCapsuleHeight keeps by centring the capsule at half its height.
        Vector3 bottom = transform.position + Vector3.up * capsule.radius;
        Vector3 top = transform.position + Vector3.up * (capsule.height - capsule.radius);
        // A capsule slightly thinner than the collider is cast down by groundCheckDistance, and
        // only groundLayers count as ground.
        isGrounded = Physics.CapsuleCast(bottom, top, capsule.radius * 0.95f, Vector3.down, out _, groundCheckDistance, groundLayers, QueryTriggerInteraction.Ignore);
        
        // сбрасываем вертикальную скорость, если только что приземлились
        if (isGrounded && rb.linearVelocity.y < -0.5f)
        {
            rb.linearVelocity = new Vector3(rb.linearVelocity.x, -0.1f, rb.linearVelocity.z);
        }
    }

    void HandleMovement()
    {
        UpdateGrounded();

        float horizontal = Input.GetAxis("Horizontal");
        float vertical = Input.GetAxis("Vertical");

        Quaternion camRotation = Quaternion.Euler(0f, cameraHorizontalAngle, 0f);
        // Input axes are rotated by yaw only, so looking up or down does not tilt the movement
        // direction.
        Vector3 horizontalDirection = camRotation * Vector3.right * horizontal
                                   + camRotation * Vector3.forward * vertical;
        
        // Diagonal input of length about 1.41 (1,1) is scaled to 1, while partial stick values
        // below length 1 keep their reduced speed.
        if (horizontalDirection.sqrMagnitude > 1f) horizontalDirection.Normalize();

        float targetHorizontalSpeed = movementOptions.walkSpeed;

        // Crouch speed takes precedence over run speed.
        if (isCrouching)
        {
            targetHorizontalSpeed = movementOptions.crouchSpeed;
        }
        else if (isRunning)
        {
            targetHorizontalSpeed = movementOptions.runSpeed;
        }

        Vector3 targetHorizontal = horizontalDirection * targetHorizontalSpeed;

        Vector3 currentVel = rb.linearVelocity;
        Vector3 currentHorizontal = new Vector3(currentVel.x, 0f, currentVel.z);

        // The blend factor is 1 - e^(-acceleration·dt), which keeps the smoothing independent of
        // frame rate. With acceleration 20 and a 0.02 s step it is about 0.33, so each physics
        // step closes a third of the gap to the target.
        Vector3 newHorizontal = Vector3.Lerp(
            currentHorizontal,
            new Vector3(targetHorizontal.x, 0f, targetHorizontal.z),
            1 - Mathf.Exp(-acceleration * Time.fixedDeltaTime)
        );

        // The vertical velocity is kept, so gravity and the landing adjustment from UpdateGrounded
        // are not overwritten.
        rb.linearVelocity = new Vector3(newHorizontal.x, currentVel.y, newHorizontal.z);
    }

    void HandleRunInput()
    {

        // isGrounded comes from the most recent FixedUpdate.
        if (Input.GetKey(KeyCode.LeftShift) && !isCrouching && isGrounded)
        {
            isRunning = true;
        }
        else
        {
            isRunning = false;
        }

    }

    void StartCrouching()
    {
        isCrouching = true;
        // The crouch capsule also halves the preset's collision radius.
        SetCapsuleHeight(movementOptions.crouchHeight, movementOptions.collisionRadius / 2, movementOptions.cameraCrouchOffset);
    }

    void StopCrouching()
    {
        isCrouching = false;
        SetCapsuleHeight(movementOptions.standHeight, movementOptions.collisionRadius, movementOptions.cameraStandOffset);
    }

    void HandleCrouchInput()
    {
        // The player crouches only while Left Control or C is held. On release they stand only if
        // HasHeadroom passes; otherwise they stay crouched until a later release with clearance.
        if (Input.GetKeyDown(KeyCode.LeftControl) || Input.GetKeyDown(KeyCode.C))
        {
            if (!isCrouching)
            {
                StartCrouching();
            }
        }
        else if (Input.GetKeyUp(KeyCode.LeftControl) || Input.GetKeyUp(KeyCode.C))
        {
            if (isCrouching)
            {
                if (HasHeadroom())
                {
                    StopCrouching();
                }
            }
        }
    }
    
    /// <summary>
    /// Casts upward from just below the crouch top for the extra standing height plus a margin.
    /// Example: with stand 2 and crouch 1, the ray starts at 0.9 and runs 1.1 units up to 2.0.
    /// </summary>
    bool HasHeadroom()
    {
        float extraNeeded = movementOptions.standHeight - movementOptions.crouchHeight + 0.1f;
        return !Physics.Raycast(transform.position + Vector3.up * (movementOptions.crouchHeight - 0.1f), Vector3.up, extraNeeded);
    }

    /// <summary>
    /// Example: height 2 and offset 0.5 put the camera at local y 1.5.
    /// </summary>
    void SetCapsuleHeight(float height, float radius, float cameraYOffset)
    {
        capsule.height = height;
        capsule.center = new Vector3(0f, height / 2f, 0f);
        capsule.radius = radius;

        if(playerCamera)
        {
            Vector3 camPos = playerCamera.transform.localPosition;
            camPos.y = height - cameraYOffset;
            playerCamera.transform.localPosition = camPos;
        }
    }

    public void ChangeMouseSensitivity(float newSensitivity)
    {
        mouseSensitivity = newSensitivity;
    }
    
    public void SetCursorLock(bool locked)
    {
        if (locked)
        {
            Cursor.lockState = CursorLockMode.Locked;
            Cursor.visible = false;
        }
        else
        {
            Cursor.lockState = CursorLockMode.None;
            Cursor.visible = true;
        }
    }
    
    /// <summary>
    /// Relocks the cursor whenever the window regains focus.
    /// </summary>
    void OnApplicationFocus(bool hasFocus)
    {
        if (hasFocus)
        {
            SetCursorLock(true);
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.TryGetComponent(out Bear bear))
        {
            // A touched Bear loses its BoxCollider and is parented to _bearPosition, so it moves
            // with the player from then on.
            Destroy(bear.GetComponent<BoxCollider>());
            bear.transform.SetParent(_bearPosition);
            bear.transform.position = _bearPosition.position;
        }

        if (other.TryGetComponent(out BearAudioTrigger audioTrigger))
        {
            audioTrigger.Triggered();
        }
    }
}

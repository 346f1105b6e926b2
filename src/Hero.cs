using UnityEngine;

/// <summary>
/// Physics-driven player: floor checks, jumps held for longer go higher, air control, and
/// squash-and-stretch on the upper body.
/// </summary>
public class Hero : MonoBehaviour {

    public Transform upperBody;
    public bool grounded = false;
    public bool onSlider = false;
    public bool onMovingPlatform = false;
    public bool onAnyFloor = false;
    Rigidbody rigidBody;
    CapsuleCollider heroCollider;
    Quaternion goalRotation = Quaternion.identity;
    bool jumping = false;
    bool prevOnFloor = true;
    public AudioClip jumpSound;
    public AudioClip landingSound;
    AudioSource audioSource;

    float maxJumpTime = 0.23f;
    float jumpForce = 45f;
    float moveSpeed = 40f;
    float airMoveSpeed = 20f;
    float maxVelocity = 3f;
    float jumpTime = 0f;

    // Input
    float inputH;
    float inputV;
    bool inputJump;
    bool inputJumpPrev;

    void Start () {
        rigidBody = GetComponent<Rigidbody> ();
        heroCollider = GetComponent<CapsuleCollider> ();
        audioSource = GetComponent<AudioSource> ();
    }

    /// <summary>
    /// Input is read every frame and used in FixedUpdate, so a press is not lost between physics
    /// steps.
    /// </summary>
    void LateUpdate () {
        inputH = Input.GetAxis ("Horizontal");
        inputV = Input.GetAxis ("Vertical");
        inputJump = Input.GetButton ("Jump");
    }

    void FixedUpdate () {

        // Raycast for ground
        int groundLayer = LayerMask.NameToLayer ("Ground");                                     // Getting the layer from the layer's name
        // NameToLayer returns -1 for an unknown layer name, and 1 << -1 gives a mask with only the
        // top bit set, so the check would never hit.
        int groundLayerBitShifted = 1 << groundLayer;                                           // Getting the offset to work with the Physics.CheckCapsule function
        int sliderLayer = LayerMask.NameToLayer ("Slider");                                     // Getting the layer from the layer's name
        int sliderLayerBitShifted = 1 << sliderLayer;                                           // Getting the offset to work with the Physics.CheckCapsule function
        int movingPlatformLayer = LayerMask.NameToLayer ("MovingPlatform");                     // Getting the layer from the layer's name
        int movingPlatformLayerBitShifted = 1 << movingPlatformLayer;        

        // Capsule raycast
        Vector3 capsuleBottom = new Vector3 (
                                   heroCollider.bounds.center.x, heroCollider.bounds.min.y - 0.1f, heroCollider.bounds.center.z);
        // The capsule runs from the collider centre to 0.1 below its bottom, so a floor just under
        // the feet still counts.
        grounded = Physics.CheckCapsule (
            heroCollider.bounds.center, capsuleBottom, 0.1f, groundLayerBitShifted); 
        onSlider = Physics.CheckCapsule (
            heroCollider.bounds.center, capsuleBottom, 0.02f, sliderLayerBitShifted); 

        onMovingPlatform = Physics.CheckCapsule (
            heroCollider.bounds.center, capsuleBottom, 0.02f, movingPlatformLayerBitShifted); 

        onAnyFloor = grounded || onSlider || onMovingPlatform;

        // Did we just land on the ground?
        if (onAnyFloor && !prevOnFloor) {
            audioSource.clip = landingSound;
            audioSource.time = 0;
            audioSource.Play ();
        }

        prevOnFloor = onAnyFloor;


        // Set jump animation
        bool isFreeFalling = !onAnyFloor && !Physics.CheckCapsule(heroCollider.bounds.center, capsuleBottom,
            0.3f,                           // capsule radius
            groundLayerBitShifted);          // Ground layer mask

        // Must release jump button to let go
        if (inputJump == false) {
            jumping = false;
        }

        // Handle input movement
        if (onAnyFloor) {

            // Jump
            if (inputJump && inputJumpPrev == false) {
                jumping = true;
                jumpTime = Time.time;
                audioSource.clip = jumpSound;
                audioSource.time = 0f;
                audioSource.Play ();
            }

            // Control side to side movement
            rigidBody.AddForce (new Vector3 (
                inputH * moveSpeed, 0, 0));

            // Control forward backward movement
            rigidBody.AddForce (new Vector3 (
                0, 0, inputV * moveSpeed));

        } 

        inputJumpPrev = inputJump;

        // Handle Jumping
        if (jumping) {

            // Time check
            if ((Time.time - jumpTime) < maxJumpTime) {

                // Calculate how far through the jump we are as a percentage
                // moving from 1 to 0 as the jump finishes
                float jumpProgress = (1f - ((Time.time - jumpTime) / maxJumpTime));

                // Apply the current movement to launch the Hero into the air
                rigidBody.AddForce (new Vector3 (0, jumpForce * 100 * Time.deltaTime * jumpProgress, 0));

            } else {

                // jump time ended
                jumping = false;

            }

        }

        // Control movement in the air
        if (isFreeFalling) {
            // Control side to side movement
            rigidBody.AddForce (new Vector3 (
                inputH * airMoveSpeed, 0, 0));

            // Control forward backward movement
            rigidBody.AddForce (new Vector3 (
                0, 0, inputV * airMoveSpeed));
        } 

        // Rotate hero direction to match movement direction
        if (Mathf.Abs (inputH) > 0.1f || Mathf.Abs (inputV) > 0.1f) {
            goalRotation = Quaternion.LookRotation (new Vector3 (inputH, 0, inputV));
        }

        // Lerp current rotation to goal rotation
        transform.rotation = Quaternion.Lerp (
            transform.rotation, goalRotation, 0.2f);

        // upperBody y position
        float upperBodyY = 0.25f;

        // Slow down movement on the floor, keeping the vertical speed
        if (onAnyFloor) {
            // Keeps 75% of the speed on each physics step as friction, while gravity and jumps
            // stay unaffected.
            var momentum = rigidBody.velocity * 0.75f;
            momentum.y = rigidBody.velocity.y;
            rigidBody.velocity = momentum;

            // Transform upperBody
            upperBodyY = 0.4f;
            if (rigidBody.velocity.magnitude > 0.1f) {
                // A fast sine wave bounces the upper body while the hero moves on a floor.
                upperBodyY += Mathf.Sin (Time.time * 25f) * 0.06f;
            }
        }

        // Move upperBody center for squash & stretch
        upperBody.localPosition = new Vector3 (
            0, upperBodyY, 0);

        // Cap current velocity
        var velocity = rigidBody.velocity;
        if (Mathf.Abs (velocity.x) > maxVelocity) {
            velocity.x = maxVelocity * Mathf.Sign (velocity.x);
        } 

        if (Mathf.Abs (velocity.z) > maxVelocity) {
            velocity.z = maxVelocity * Mathf.Sign (velocity.z);
        } 

        rigidBody.velocity = velocity;
    }
}

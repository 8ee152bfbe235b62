/*
 * Drives a 2D player through CharacterController2D. Each Update reads the horizontal and jump
 * axes, flips the sprite to face the movement direction and picks the Run, Idle or Jump animation.
 * It also plays random footstep clips while moving on the ground and passes a damped velocity,
 * with gravity applied, to the controller's move. Update uses the Animator and controller found in
 * Awake without checking them.
 */
using UnityEngine;

public class PlayerTester : MonoBehaviour
{

    // movement config
    public float gravity = -15f;
    public float runSpeed = 8f;
    public float groundDamping = 20f; // how fast do we change direction? higher means faster
    public float inAirDamping = 5f;
    public float jumpHeight = 3f;
    [HideInInspector]
    private float normalizedHorizontalSpeed = 0;
    public AudioClip[] AudioClips;

    private CharacterController2D _controller;
    private Animator _animator;
    private RaycastHit2D _lastControllerColliderHit;
    private Vector3 _velocity;

    void Awake()
    {
        _animator = GetComponent<Animator>();
        _controller = GetComponent<CharacterController2D>();
 
        // listen to some events for illustration purposes
        _controller.onControllerCollidedEvent += onControllerCollider;
    }

    void onControllerCollider(RaycastHit2D hit)
    {
        // bail out on plain old ground hits cause they arent very interesting
        if (hit.normal.y == 1f)
            return;

    }

    void Update()
    {
        // Update starts from the controller's own velocity and zeroes vertical speed while
        // grounded, so gravity doesn't build up while standing.
        _velocity = _controller.velocity;
        if (_controller.isGrounded)
            _velocity.y = 0;

        float horizontalInput = Input.GetAxis("Horizontal");
        if (horizontalInput != 0f)
        {
            if (audio)
            {
                if (!audio.isPlaying)
                {
                    int rand = Random.Range(0, AudioClips.Length);
                    audio.clip = AudioClips[rand];
                    audio.pitch = 2f;
                    audio.Play();
                }
            }
            else
            {
                // With no AudioSource one is added here, so footstep clips can only start from a
                // later frame.
                gameObject.AddComponent<AudioSource>();
            }

        }

        // Footsteps stop whenever the player is in the air.
        if (!_controller.isGrounded && audio)
            audio.Stop();

        if (horizontalInput > 0)
        {
            // A negative x scale mirrors the sprite, and the sign is flipped only when the player
            // faces the wrong way.
            if (transform.localScale.x < 0f)
                transform.localScale = new Vector3(-transform.localScale.x, transform.localScale.y, transform.localScale.z);

            if (_controller.isGrounded)
                _animator.Play(Animator.StringToHash("Run"));
        }
        else if (horizontalInput < 0)
        {
            if (transform.localScale.x > 0f)
                transform.localScale = new Vector3(-transform.localScale.x, transform.localScale.y, transform.localScale.z);

            if (_controller.isGrounded)
                _animator.Play(Animator.StringToHash("Run"));
        }
        else
        {
            horizontalInput = 0;

            if (_controller.isGrounded)
                _animator.Play(Animator.StringToHash("Idle"));
        }

        //Jump
        if (_controller.isGrounded && Input.GetAxis("Jump") > 0)
        {
            // Takeoff speed follows from v = sqrt(2gh), e.g. with jumpHeight 3 and gravity -15
            // that is sqrt(90), about 9.49 units per second.
            _velocity.y = Mathf.Sqrt(2f * jumpHeight * -gravity);
            _animator.Play(Animator.StringToHash("Jump"));
        }

        // apply horizontal speed smoothing
        var smoothedMovementFactor = _controller.isGrounded ? groundDamping : inAirDamping; // how fast do we change direction?
        // Speed eases toward the target, e.g. at 60 fps on the ground the factor 20/60 closes a
        // third of the gap each frame.
        _velocity.x = Mathf.Lerp(_velocity.x, horizontalInput * runSpeed, Time.deltaTime * smoothedMovementFactor);

        // apply gravity before moving
        _velocity.y += gravity * Time.deltaTime;

        _controller.move(_velocity * Time.deltaTime);
    }
}

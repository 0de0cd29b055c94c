/*
 * Moves the player with the horizontal axis and Space, keeps it inside the camera's horizontal
 * view, and handles ground and boss contacts. Touching an object tagged Boss lowers moveSpeed and
 * clears canAttack, which PlayerShoot checks, for slowDownDuration seconds. Update counts that
 * timer down before moving. Ground contact is tracked by collision enter and exit events on
 * objects tagged Ground.
 */
using UnityEngine;

public class PlayerMovement : MonoBehaviour
{
    public float moveSpeed = 5f;
    private Rigidbody2D rb;
    private bool isGrounded = false;
    public float normalMoveSpeed = 5f;
    public float slowedMoveSpeed = 2f;
    public bool canAttack = true; 
    private Animator animator;
    private SpriteRenderer spriteRenderer;
    private float minX;
    private float maxX;

    private float doubleJumpWindow = 0.5f;
    private float lastJumpTime;
    private float slowDownDuration = 5f; 
    private float slowDownTimer = 0f;
    private bool isSlowed = false;

    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        animator = GetComponent<Animator>();
        spriteRenderer = GetComponent<SpriteRenderer>();

        // The edges are computed once in Start, so later changes to screen size or camera position
        // are not followed; 0.5 units are kept free at each side.
        Vector3 bottomLeft = Camera.main.ScreenToWorldPoint(new Vector3(0, 0, 0));
        Vector3 bottomRight = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, 0, 0));

        minX = bottomLeft.x + 0.5f;
        maxX = bottomRight.x - 0.5f;
    }

    void Update()
    {
        if (isSlowed)
        {
            slowDownTimer -= Time.deltaTime;
            if (slowDownTimer <= 0)
            {
                ResetPlayerState(); 
            }
        }

        Move();
        Jump();
    }

    void Move()
    {
        // Input is read at moveSpeed, which a boss contact lowers to slowedMoveSpeed.
        float move = Input.GetAxis("Horizontal");
        rb.velocity = new Vector2(move * moveSpeed, rb.velocity.y);

        if (move > 0)
        {
            spriteRenderer.flipX = false;
        }
        else if (move < 0)
        {
            spriteRenderer.flipX = true;
        }

        float clampedX = Mathf.Clamp(transform.position.x, minX, maxX);
        // The position is clamped after the velocity is set, so a body pushing past an edge is
        // pulled back every frame.
        transform.position = new Vector3(clampedX, transform.position.y, transform.position.z);
        animator.SetFloat("Speed", Mathf.Abs(move));
    }

    void Jump()
    {
        if (isGrounded && Input.GetKeyDown(KeyCode.Space))
        {
            PerformJump(4f);
            lastJumpTime = Time.time;
        }
        else if (!isGrounded && (Time.time - lastJumpTime <= doubleJumpWindow) && Input.GetKeyDown(KeyCode.Space))
        {
            // The second jump is stronger (7.5 against 4) and counts only within 0.5 seconds of
            // the last jump; Space 0.3 s after a jump fires it, while Space at 0.6 s does nothing.
            // Because lastJumpTime updates here, another press within 0.5 s of this jump jumps
            // again while still airborne.
            PerformJump(7.5f);
            lastJumpTime = Time.time;
        }
    }

    void PerformJump(float jumpHeight)
    {
        // This replaces the whole velocity, so the horizontal speed Move just set drops to zero
        // until the next frame's Move.
        rb.velocity = Vector2.up * jumpHeight;
        animator.SetTrigger("Jump");
    }
    void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.CompareTag("Ground"))
        {
            isGrounded = true; 
        }

        if (collision.gameObject.CompareTag("Boss"))
        {
            OnCollisionWithBoss();
        }
    }

    void OnCollisionExit2D(Collision2D collision)
    {
        if (collision.gameObject.CompareTag("Ground"))
        {
            // Leaving any Ground object clears the flag, even if another Ground object is still
            // being touched.
            isGrounded = false;
        }
    }

    void OnCollisionWithBoss()
    {
        moveSpeed = slowedMoveSpeed;
        canAttack = false;
        isSlowed = true;
        // Each new contact restarts the full timer.
        slowDownTimer = slowDownDuration;

        Debug.Log("Player collided with the Boss! Speed reduced and attacks disabled.");
    }

    void ResetPlayerState()
    {
        moveSpeed = normalMoveSpeed;
        canAttack = true;
        isSlowed = false;
    }

    public void Attack()
    {
        if (canAttack)
        {
            Debug.Log("Player attacks!");
        }
    }
}

/*
 * Drives the player cat, which hangs without gravity until the first tap. Landing on a
 * Figure-tagged object parents the cat to it, aligns it with the contact normal and grants two
 * jumps, made with the arrow keys or the public jump methods. A jump clears the parent and turns
 * the last figure into a trigger so the cat can pass through it; a delayed coroutine later makes
 * that figure solid again once the cat is clear. Respawn puts the cat back at its start position.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Cat : MonoBehaviour
{
    public Transform catParentTransform;
    private bool freeze = true;
    private bool jump = true;
    [SerializeField] SpriteRenderer mySprite;
    [SerializeField] Vector3 velocity;
    [SerializeField] TrailRenderer tail;

    [SerializeField] ParticleSystem jumpParticles;
    [SerializeField] GameObject tapScreen;

    public float jumpForce;
    public float sideForce;

    int jumpCount;

    bool grounded;
    bool onTrigger;

    Vector3 lastPos;
    Vector3 startPos;
    Quaternion lastRot;

    Rigidbody2D myRB;
    GameObject lastFigure;
    Animator animator;

    private void Start()
    {
        startPos = transform.position;
        myRB = GetComponent<Rigidbody2D>();
        animator = GetComponentInChildren<Animator>();

        tapScreen = GameObject.Find("Tap Screen");

        myRB.gravityScale = 0f;
    }
    public void ReStart()
    {
        startPos = transform.position;
        myRB = GetComponent<Rigidbody2D>();
        animator = GetComponentInChildren<Animator>();

        tapScreen = GameObject.Find("Tap Screen");

        myRB.gravityScale = 0f;
    }

    private void Update()
    {
        // The first tap releases the frozen cat by switching gravity on and hiding the tap prompt;
        // later taps do nothing here.
        if (Input.GetMouseButtonDown(0) && freeze)
        {
            myRB.gravityScale = 8f;
            freeze = false;

            tapScreen.SetActive(false);
        }

        velocity = transform.InverseTransformDirection(myRB.velocity);
        Movement();

        animator.SetBool("grounded", grounded);
    }

    public void OnScreenTough()
    {

    }

    private void Movement()
    {
        // Runs every frame while the cat is airborne outside any trigger, so several
        // DisableTrigger coroutines may start; each one rechecks the condition after 0.1 s.
        if (!grounded && !onTrigger && lastFigure != null)
        {
            StartCoroutine(DisableTrigger());
        }

        if (jumpCount == 0)
        {
            tail.material.color = Color.white;
            mySprite.color = Color.white;
        }

        if (Input.GetKeyDown(KeyCode.LeftArrow))
        {
            JumpLeft();
        }
        if (Input.GetKeyDown(KeyCode.RightArrow))
        {
            JumpRight();
        }

        // While grounded, the local pose captured on landing is reapplied each frame, so the cat
        // rides along with the figure it is parented to.
        if (grounded)
        {
            transform.localPosition = lastPos;
            transform.localRotation = lastRot;
        }
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        // jump is set by JumpLeft/JumpRight and cleared at the end of this method, so only the
        // first collision after a jump is handled.
        if (!jump)
            return;

        if (collision.gameObject.tag == "Figure")
        {
            grounded = true;
            myRB.gravityScale = 0f;

            ContactPoint2D contact = collision.contacts[0];
            transform.rotation = Quaternion.FromToRotation(Vector3.up, contact.normal);

            gameObject.transform.SetParent(collision.gameObject.transform);

            lastPos = transform.localPosition;
            lastRot = transform.localRotation;

            lastFigure = collision.gameObject;
            // Each jump decrements this count, and jumps are refused at zero or once the player
            // has won.
            jumpCount = 2;
        }

        jump = false;
    }


    private void OnTriggerStay2D(Collider2D collision)
    {
        onTrigger = true;
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        onTrigger = false;
    }

    IEnumerator DisableTrigger()
    {
        yield return new WaitForSeconds(.1f);

        if (!grounded && !onTrigger && lastFigure != null)
        {
            lastFigure.GetComponent<Collider2D>().isTrigger = false;
        }
    }

    public void JumpLeft()
    {
        jump = true;

        if (jumpCount > 0 && !FindObjectOfType<GameManager>().playerWon)
        {
            PrepareToJump();
            transform.localScale = new Vector3(-1, 1, 1);

            myRB.AddForce(new Vector2(-sideForce, jumpForce));
            jumpCount--;
        }
    }
    public void JumpRight()
    {
        jump = true;

        if (jumpCount > 0 && !FindObjectOfType<GameManager>().playerWon)
        {
            PrepareToJump();
            transform.localScale = new Vector3(1, 1, 1);

            myRB.AddForce(new Vector2(sideForce, jumpForce));
            jumpCount--;
        }
    }

    void PrepareToJump()
    {
        // Moves the cat back under catParentTransform so it no longer follows the figure it left.
        transform.parent = null;
        transform.SetParent(catParentTransform);

        if (lastFigure != null)
        {
            lastFigure.GetComponent<Collider2D>().isTrigger = true;
        }

        grounded = false;
        myRB.gravityScale = 8f;
        transform.localRotation = Quaternion.identity;

        animator.SetTrigger("startJump");
        FindObjectOfType<SoundPlayer>().PlaySound(SoundPlayer.SoundType.jump);
        jumpParticles.Play();

        // Velocity is zeroed before the caller adds force, so every jump gets the same impulse
        // whatever the fall speed.
        myRB.velocity = Vector2.zero;
    }

    public void Respawn()
    {
        CameraFollow.instance.StartFollow();
        transform.position = startPos;
        myRB.velocity = Vector2.zero;
        jumpCount = 2;
    }
}

/*
 * Moves a 2D character from arrow or WASD keys: key events fill a pressed map, and FixedUpdate
 * turns it into ground checks, jumps, horizontal acceleration and animation. Each physics step
 * also probes around the head for breakable objects and, while not immune, around the feet for
 * enemies, reporting hits through events other scripts subscribe to. Init must run before the
 * first FixedUpdate, because that step reads the pressed entries Init creates. makeImune starts a
 * blink cycle that keeps the character immune for at least the given duration.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using EduUtils.Events;


public class VestorCotroller : MonoBehaviour
{
    public Animator anim;
    public Rigidbody2D rBody;
    /// <summary>
    /// Added to moveAxis each physics step while moving; with 0.1, full speed takes 10 steps.
    /// </summary>
    public float accelaration = 0.1f;
    public float moveSpeed = 10;
    public Transform feet;
    public Transform head;
    public float jumpForce = 400;
    public SpriteRenderer sRenderer;

    [ReadOnly]
    public bool grounded = false;
    [ReadOnly]
    public bool moving = false;

    public LayerMask groundLayer;
    public LayerMask breakableLayer;
    public LayerMask enemyLayer;

    /// <summary>
    /// Starts true, so enemy stomps are ignored until a makeImune cycle ends.
    /// </summary>
    public bool isImune = true;
    /// <summary>
    /// Held state of the three arrow keys, set by keyboard events and, for up, by the mouse.
    /// </summary>
    Dictionary<KeyCode, bool> pressed = new Dictionary<KeyCode, bool>();
    private float moveAxis;
    bool firstInit = true;
    bool doLastBlink;

    KeyboardEventSystem kBoard;
    public event UnityAction < GameObject> HitBreakableWithHead;
    public event UnityAction <Collider2D> StompedEnemy;
    public event UnityAction <Collider2D> Landed;
    public event UnityAction JumpSound;

    /// <summary>
    /// Updated on every grounded physics step; ResetToGround moves the body back here.
    /// </summary>
    Vector3 lastGroundedPosition;

    public void Init()
    {

        // Key registration and the pressed entries are made only once, since a second Add of the
        // same key would throw and resubscribing would run the handler twice.
        if (firstInit)
        {

            kBoard = gameObject.AddComponent<KeyboardEventSystem>();
            kBoard.addKey(KeyCode.RightArrow);
            kBoard.addKey(KeyCode.LeftArrow);
            kBoard.addKey(KeyCode.UpArrow);

            kBoard.addMap(KeyCode.A, KeyCode.LeftArrow);
            kBoard.addMap(KeyCode.W, KeyCode.UpArrow);
            kBoard.addMap(KeyCode.D, KeyCode.RightArrow);


            pressed.Add(KeyCode.LeftArrow, false);
            pressed.Add(KeyCode.RightArrow, false);
            pressed.Add(KeyCode.UpArrow, false);
            kBoard.KeyBoardEvent += KBoard_KeyBoardEvent;
            firstInit = false;
        }

        // Every call clears held keys and takes the current position as the fallback ground
        // position.
        lastGroundedPosition = transform.position;
        pressed[KeyCode.LeftArrow] = false;
        pressed[KeyCode.RightArrow] = false;
        pressed[KeyCode.UpArrow] = false;
        


    }

    private void doUpArrowClick(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.MOUSE_DOWN)
        {
            pressed[KeyCode.UpArrow] = true;
            mouseUsed = true;
        }

    }

    private void KBoard_KeyBoardEvent(KeyboardEventType keyboardEventType, KeyCode keyCode)
    {
        if (keyboardEventType == KeyboardEventType.DOWN)
        {
            pressed[keyCode] = true;
        }
        if (keyboardEventType == KeyboardEventType.UP)
        {
            pressed[keyCode] = false;
        }

    }


    bool mouseUsed = false;

    private void Update()
    {
        if (Input.GetMouseButtonUp(0) || Input.GetMouseButtonUp(1) || Input.GetMouseButtonUp(2))
        {
            // Only a jump request set by the mouse is cleared on release; keyboard input leaves
            // mouseUsed false.
            if (mouseUsed)
            {
                mouseUsed = false;
                pressed[KeyCode.UpArrow] = false;
            }
        }
    }

    private void FixedUpdate()
    {
        Collider2D[] cols = Physics2D.OverlapCircleAll(feet.position, 0.3f, groundLayer);
        // isGrounded keeps the previous step's state, so Landed fires only on the step the
        // character goes from airborne to grounded; the character's own collider is excluded.
        bool isGrounded = grounded;
        grounded = false;
        foreach(Collider2D col in  cols)
        {
            if(col.gameObject != gameObject)
            {
                grounded = true;
                lastGroundedPosition = transform.position;
                if (!isGrounded && Landed!=null)
                    Landed(col);
                break;
            }
        } 

        // XOR: holding both horizontal keys or neither counts as not moving.
        moving = pressed[KeyCode.LeftArrow] ^ pressed[KeyCode.RightArrow];
        

        if (pressed[KeyCode.UpArrow] && grounded)
        {
            // The up flag is consumed at takeoff, so a held key gives one jump per key-down event.
            pressed[KeyCode.UpArrow] = false;
            if (JumpSound != null)
                JumpSound();
            rBody.AddForce(new Vector2(0, jumpForce));
        }

        if (moving)
        {
            // moveAxis ramps by accelaration per step within -1..1, and horizontal velocity is
            // moveAxis times moveSpeed; with the defaults, reversing from full right to full left
            // takes 20 steps.
            moveAxis += pressed[KeyCode.RightArrow] ? accelaration : accelaration * -1;
            moveAxis = Mathf.Clamp(moveAxis, -1, 1);
            rBody.velocity = new Vector2(moveAxis * moveSpeed, rBody.velocity.y);
        }
        else
        {
            // Releasing the keys zeroes the ramp but leaves the body's current horizontal velocity
            // to physics.
            moveAxis = 0;
        }

        doAnim();

        // Every physics step in which the head overlaps a breakable starts a delayed report, so a
        // long overlap reports repeatedly.
        cols = Physics2D.OverlapCircleAll(head.position, 0.2f, breakableLayer);
        foreach (Collider2D col in cols )
        {
             StartCoroutine(delayedBreak(col.gameObject));
        }

        if (!isImune)
        {
            // Stomps use a wider 0.4 radius than the 0.3 ground probe.
            cols = Physics2D.OverlapCircleAll(feet.position, 0.4f, enemyLayer);
            foreach (Collider2D col in cols)
            {
                if (StompedEnemy != null)
                    StompedEnemy(col);
            }
        }
        
       


    }

    public void makeImune(float imuneDuration)
    {
        StartCoroutine(doImune(imuneDuration));
    }

   

    /// <summary>
    /// doBlink switches immunity off, not this method; this only marks that the next opaque blink
    /// may end it.
    /// </summary>
    IEnumerator doImune(float imuneDuration = 1)
    {
        isImune = true;
        doLastBlink = false;
        InvokeRepeating("doBlink", 0,0.2f);
        yield return new WaitForSeconds(imuneDuration);
        doLastBlink = true;
    }

    void doBlink()
    {
        Color c = sRenderer.color;
        // Alpha toggles between 0.5 and 1 every 0.2 s; any other starting alpha goes to 0.5 first.
        c.a = (c.a == 0.5f) ? 1 : 0.5f;
        sRenderer.color = c;

        // Ending only on an opaque frame leaves the sprite fully visible once immunity is over.
        if(c.a == 1 && doLastBlink)
        {
            isImune = false;
            CancelInvoke("doBlink");
        }
    }

    /// <summary>
    /// Raises HitBreakableWithHead only after waiting for the next fixed-update point.
    /// </summary>
    IEnumerator delayedBreak(GameObject breakable)
    {
        yield return new WaitForFixedUpdate();
        if (HitBreakableWithHead != null)
            HitBreakableWithHead(breakable);
    }

    void doAnim()
    {
        if (moving)
        {
            Vector3 scale = transform.localScale;
            // Rightward or zero horizontal velocity gives an x scale of -1; leftward velocity
            // gives 1.
            scale.x = (rBody.velocity.x >= 0) ? -1 : 1;
            transform.localScale = scale;
        }

        if (moving &&grounded) {
            anim.Play("walking_vestisor");
        }
        else if (!grounded)
        {
             anim.Play("jumping_vestisor");
        }
        else
        {
            anim.Play("idle_vestisor");
        }
    }

    public void ResetToGround()
    {
        // Only the position is restored; the body's velocity is left unchanged.
        rBody.position = lastGroundedPosition;
    }


}

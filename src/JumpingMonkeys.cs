/*
 * Runs a stacking game: a monkey paces between two X limits until a click or Space makes it jump,
 * then it falls under physics. Landing on another monkey freezes it in place, pans the camera up
 * and spawns the next monkey. A fall that hits no monkey costs a life. Bananas touched on the way
 * are counted and destroyed. currentMonkey, canClick and isEnd are shared by the Update input path
 * and the tween and collision callbacks. The game ends when lives run out, when the last banana's
 * effect finishes, or when the camera rises above 32.
 */
using DG.Tweening;
using EduUtils.Events;
using EduUtils.GameUtil;
using EduUtils.Interface;
using EduUtils.Sound;
using EduUtils.Visual;
using UnityEngine;

public class JumpingMonkeys : MainGameScript
{
    public LifeHUD lifeHUD;

    public AudioClip goodFX, clickFX, badFX;

    public float cameraMoveUpAmmount = 4f;
    public float cameraMoveUpSpeed = 1f;
    public float monkeyMoveMinX = -8f;
    public float monkeyMoveMaxX = 9f;
    public float monkeyMoveSpeed = 2f;
    public float monkeyJumpDistance = 4f;
    public float monkeyJumpSpeed = 0.5f;
    /// <summary>
    /// The first landing pans by the configured cameraMoveUpAmmount; every later landing recomputes
    /// it.
    /// </summary>
    bool firstTimeJump = true;

    public ParticleSystemCleaner goodEffectPrefab;
    public GameObject monkeyPrefab;
    public Transform monkeySpwnPoint;
    public Transform cameraTransform;
    public bool canClick;

    private GameObject currentMonkey;
    private float moveMonkeyX;

    private bool isEnd;
    private int bananasCollected;
    /// <summary>
    /// Raised before each spawn, so every new monkey draws above the earlier ones; the first monkey
    /// gets 2.
    /// </summary>
    private int monkeySortingOrder = 1;
    /// <summary>
    /// Take-off height saved at each jump, used later to size the camera pan.
    /// </summary>
    private float monkeyJumpY;

    SoundManager sManager;
    SoundClip goodFXClip, clickFXClip, badFXClip;

    void Start()
    {
        SoundManager.reset();
        sManager = SoundManager.getInstance();
        goodFXClip = sManager.addSound(goodFX, "SFX");
        clickFXClip = sManager.addSound(clickFX, "SFX");
        badFXClip = sManager.addSound(badFX, "SFX");

        PutQ();
    }

    /// <summary>
    /// Starts a round and reopens input; it is called at start, after a miss, after a low landing
    /// and after each camera pan.
    /// </summary>
    void PutQ()
    {
        SpawnMonkey();
        canClick = true;
    }

    void SpawnMonkey()
    {
        // The first leg always heads to monkeyMoveMinX.
        moveMonkeyX = monkeyMoveMinX;
        currentMonkey = Instantiate(monkeyPrefab,
                                    new Vector3(monkeySpwnPoint.position.x, monkeySpwnPoint.position.y, 0),
                                    Quaternion.identity);
        monkeySortingOrder++;
        // Only direct children are re-sorted, and each one needs a SpriteRenderer.
        foreach (Transform o in currentMonkey.transform)
        {
            o.gameObject.GetComponent<SpriteRenderer>().sortingOrder = monkeySortingOrder;
        }

        MoveMonkey();
    }

    /// <summary>
    /// Ping-pongs the monkey by chaining a new tween from each OnComplete. monkeyMoveSpeed is a
    /// duration, not a speed, so with defaults the 17-unit leg from -8 to 9 always takes 2 seconds.
    /// </summary>
    void MoveMonkey()
    {
        if (currentMonkey == null)
        {
            SpawnMonkey();
            return;
        }

        currentMonkey.transform.DOMoveX(moveMonkeyX, monkeyMoveSpeed).SetEase(Ease.Linear).OnComplete(() =>
        {
            // Swaps the target end and mirrors the sprite by negating X scale; Y and Z scale are
            // forced to 1.
            moveMonkeyX = moveMonkeyX == monkeyMoveMinX
                              ? monkeyMoveMaxX
                              : monkeyMoveMinX;
            currentMonkey.transform.localScale = new Vector3(-1 * currentMonkey.transform.localScale.x, 1, 1);

            MoveMonkey();
        });
    }

    void Update()
    {
        if (isEnd)
        {
            return;
        }
        if (!canClick)
        {
            return;
        }
        if (currentMonkey != null)
        {
            // GetKey is true on every frame Space is held, so holding it jumps again as soon as
            // canClick is restored.
            if (Input.GetMouseButtonDown(0) || Input.GetKey(KeyCode.Space))
            {
                canClick = false;

                // Stops the pacing tween so its OnComplete no longer re-targets the monkey
                // mid-jump.
                currentMonkey.transform.DOKill();
                // The fall below ends relative to this height, not the apex.
                float monkeyInitialY = currentMonkey.transform.position.y;

                currentMonkey.GetComponent<ObjectSequence>().setCurrentChildIndex(0);
                sManager.Play(clickFXClip);

                monkeyJumpY = currentMonkey.transform.position.y;
                // The spin and the rise share monkeyJumpSpeed, so the full turn ends exactly at
                // the apex.
                currentMonkey.transform.DORotate(new Vector3(0, 0, -360), monkeyJumpSpeed, RotateMode.FastBeyond360).
                               SetEase(Ease.Linear);

                // With defaults the monkey rises 4 units in 0.5 s. Collider, physics and collision
                // events are switched on only at the apex, so contacts are detected on the way
                // down.
                currentMonkey.transform.DOMoveY(currentMonkey.transform.position.y + monkeyJumpDistance, monkeyJumpSpeed)
                             .SetEase(Ease.OutQuad).OnComplete(() =>
                {
                    currentMonkey.GetComponent<PolygonCollider2D>().enabled = true;
                    currentMonkey.GetComponent<Rigidbody2D>().isKinematic = false;
                    ColliderEventSystem currentMonkeyColliderEventSystem =
                        currentMonkey.AddComponent<ColliderEventSystem>();
                    currentMonkeyColliderEventSystem.ColliderEntered += MonkeyColliderEntered;

                    currentMonkey.GetComponent<ObjectSequence>().setCurrentChildIndex(2);
                    // If nothing is hit first, the fall ends 4 units below the take-off height and
                    // counts as a miss, unless the last banana was taken on the way.
                    currentMonkey.transform.DOMoveY(monkeyInitialY - 4, monkeyJumpSpeed * 1.5f).SetEase(Ease.InQuad).
                                   OnComplete(() =>
                    {
                        // A landing kills this fall tween without completing it, so this callback
                        // runs only when no monkey was hit; isEnd covers a last banana taken
                        // during the fall.
                        if (isEnd)
                            return;
                        Debug.Log("MONKEY FELL");
                        sManager.Play(badFXClip);
                        // On game over the monkey is left in place; otherwise it is unsubscribed
                        // before being destroyed.
                        if (lifeHUD.decreaseLifes() <= 0)
                        {
                            isEnd = true;
                            Debug.Log("END GAME BAD");
                            die((int)FeedbackType.Die);
                            return;
                        }
                        currentMonkeyColliderEventSystem.ColliderEntered -= MonkeyColliderEntered;
                        Destroy(currentMonkey);
                        currentMonkey = null;
                        PutQ();
                    });
                });
            }
        }
    }

    /// <summary>
    /// Receives each contact of the falling monkey. Banana contacts are scored and removed. A
    /// "monkey" contact is the landing that ends the jump.
    /// </summary>
    void MonkeyColliderEntered(ColliderEventSystem eventTarget, Collider2D other)
    {
        // The last banana ends play at once, but die is deferred until its particle effect reports
        // completion in GoodEffectDone.
        if (other.tag == "lastBanana")
        {
            isEnd = true;
            sManager.Play(goodFXClip);
            bananasCollected++;
            Instantiate(goodEffectPrefab, other.transform.position, Quaternion.identity)
                .ParticleSystemDone += GoodEffectDone;
            Destroy(other.gameObject);
        }
        else if (other.tag == "banana")
        {
            sManager.Play(goodFXClip);
            bananasCollected++;
            Instantiate(goodEffectPrefab, other.transform.position, Quaternion.identity);
            Destroy(other.gameObject);
        }
        if (other.tag == "monkey")
        {
            // Unsubscribing stops the now-resting monkey from reacting when later monkeys land on
            // it.
            eventTarget.ColliderEntered -= MonkeyColliderEntered;

            currentMonkey.transform.DOKill();

            // Going kinematic freezes the monkey so it serves as a platform for the next one.
            currentMonkey.GetComponent<Rigidbody2D>().isKinematic = true;
            currentMonkey.GetComponent<ObjectSequence>().setCurrentChildIndex(1);

            if (isEnd)
            {
                return;
            }
            // A landing at height 1 or lower starts the next round without moving the camera.
            if (currentMonkey.transform.position.y <= 1)
            {
                PutQ();
                return;
            }

            if (firstTimeJump)
            {
                firstTimeJump = false;
            }
            else
            {
                // Pans by half the height gained. For example, take-off at y 2 and landing at y 6
                // gives a pan of 2.
                cameraMoveUpAmmount = (currentMonkey.transform.position.y - monkeyJumpY) * 0.5f;
            }

            cameraTransform.DOMoveY(cameraTransform.position.y + cameraMoveUpAmmount, cameraMoveUpSpeed).
                            SetEase(Ease.InOutQuad).OnComplete(() =>
            {
                // Above 32 the game ends: good with at least one banana, otherwise bad after a
                // 1-second Invoke.
                if (cameraTransform.position.y > 32)
                {
                    isEnd = true;
                    canClick = false;
                    if (bananasCollected <= 0)
                    {
                        sManager.Play(badFXClip);
                        Debug.Log("TOP REACHED WITHOUT BANANA, END GAME BAD");
                        Invoke("EndGameBad", 1);
                    }
                    else
                    {
                        Debug.Log("TOP REACHED WITH AT LEAST 1 BANANA, END GAME GOOD");
                        die((int)FeedbackType.Good);
                    }
                }
                else
                {
                    PutQ();
                }
            });
        }
    }

    /// <summary>
    /// Reached only through Invoke by its string name, so renaming it breaks the bad ending.
    /// </summary>
    void EndGameBad()
    {
        die((int)FeedbackType.Die);
    }

    /// <summary>
    /// Subscribed only to the last banana's effect, so the good ending waits for that animation to
    /// finish.
    /// </summary>
    void GoodEffectDone(ParticleSystemEvent target)
    {
        Debug.Log("END GAME GOOD");
        die((int)FeedbackType.Good);
    }
}

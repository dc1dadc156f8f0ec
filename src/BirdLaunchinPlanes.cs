/*
 * Runs a plane-launching matching game. Planes are launched from a spawn point toward a target,
 * and a plane that touches a resting plane stops and joins staticPlanesList. A recursive search in
 * GetSamePlanes then gathers every connected plane with the same sprite index, and groups of three
 * or more are destroyed and advance the progress bar. On a timer, SpawnNewPlanes adds a row of
 * planes and shifts every resting plane left, and any plane at x <= -4.5 loses the game. The
 * canClick flag gates both launching and row spawning, and isEnd stops input and collision
 * handling once the game is decided.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using EduUtils.Interface;
using EduUtils.Visual;
using EduUtils.Events;
using EduUtils.Sound;

public class BirdLaunchinPlanes : MainGameScript
{
    [Header("SFX audio")]
    public AudioClip goodFX;
    public AudioClip clickFX;
    public AudioClip popFX;

    [Space]
    [Header("tweak variables")]
    public float launchVelocity = 500;
    /// <summary>
    /// Search radius used by OverlapCircleAll in GetSamePlanes. A plane within this distance of a
    /// matched plane that has the same child index counts as connected.
    /// </summary>
    public float nearbyPlanesRadius = 5;
    /// <summary>
    /// X offset applied to every resting plane at each row spawn, moving them toward the -4.5 loss
    /// line in CheckEndGameBad. With -1.5, a plane at x=1.5 goes 0, -1.5, -3, -4.5 and triggers the
    /// loss on the fourth shift.
    /// </summary>
    public float rowMoveAmountX = -1.5f;
    /// <summary>
    /// Duration in seconds of the left-shift tween, and also the delay before CanClick reopens
    /// input.
    /// </summary>
    public float rowMoveSpeed = 0.5f;
    /// <summary>
    /// Seconds between row spawns, used for both the first delay and the repeat interval.
    /// </summary>
    public float rowMoveTime = 20.0f;
    /// <summary>
    /// Each destroyed plane, the launched one included, fills 1/planesNeededForWin of the bar.
    /// </summary>
    public int planesNeededForWin = 50;

    [Space]
    [Header("gfx prefabs")]
    public ParticleSystemCleaner goodEffectPrefab;
    public ParticleSystemCleaner poofEffectPrefab;

    [Header("gui")]
    public Transform progressBarFill;

    [Header("game prefabs")]
    public GameObject planePrefab;
    /// <summary>
    /// firstSpawnPoints and secondSpawnPoints are used in turn, one set per row.
    /// </summary>
    public Transform[] firstSpawnPoints;
    public Transform[] secondSpawnPoints;

    [Header("static planes")]
    public ObjectSequence[] staticPlanes;

    [Space]
    [Header("current plane")]
    public Transform planeSpawnPoint;
    public Transform launchTarget;

    /// <summary>
    /// True only while a plane waits to be launched. It is cleared on launch and during a row
    /// shift, and SpawnNewPlanes postpones itself while it is false.
    /// </summary>
    public bool canClick;

    /// <summary>
    /// The waiting or flying plane. It is replaced by SpawnPlane through PutQ after each landing.
    /// </summary>
    private GameObject currentPlane;
    /// <summary>
    /// The grid of resting planes: scene planes, spawned rows and landed planes. Matched planes are
    /// removed from it as they are destroyed.
    /// </summary>
    private List<ObjectSequence> staticPlanesList;
    private List<ObjectSequence> samePlanesAsLaunchedPlane;

    /// <summary>
    /// Toggles between 0 and 1 to pick the spawn point set for the next row.
    /// </summary>
    private int newRowIndex;
    private float progressBarFillAmount;

    private bool isEnd; // game has ended, input is ignored

    //SFX
    private SoundManager sManager;
    private SoundClip goodFXClip;
    private SoundClip clickFXClip;
    private SoundClip popFXClip;

    /// <summary>
    /// game is starting
    /// </summary>
    void Start()
    {
        SoundManager.reset();

        sManager = SoundManager.getInstance();

        // The SoundClip handles returned here are what sManager.Play takes later.
        goodFXClip = sManager.addSound(goodFX, "SFX");
        clickFXClip = sManager.addSound(clickFX, "SFX");
        popFXClip = sManager.addSound(popFX, "SFX");

        // set progressbar fill amount e.g. if 50 planes needed for game win, then fill needs to be increased by 1/50 each plane landed
        progressBarFillAmount = 1 / (float)planesNeededForWin;

        // add all static planes from inspector array to list
        // needed as we constantly remove and add to list
        staticPlanesList = new List<ObjectSequence>();
        foreach (ObjectSequence plane in staticPlanes)
        {
            staticPlanesList.Add(plane);
        }

        // The first row arrives after rowMoveTime seconds and then every rowMoveTime seconds,
        // while PutQ readies the first plane at once.
        InvokeRepeating("SpawnNewPlanes", rowMoveTime, rowMoveTime);
        PutQ();
    }

    /// <summary>
    /// Creates one row at the current spawn point set with random sprites and adds it to
    /// staticPlanesList. It then tweens every resting plane left, and CanClick runs once the tween
    /// ends.
    /// </summary>
    void SpawnNewPlanes()
    {
        // While a plane is in flight, the whole schedule is cancelled and restarted with a 1
        // second first delay. The row is retried a second later instead of skipped, and the
        // interval then returns to rowMoveTime.
        if(!canClick)
        {
            CancelInvoke();
            InvokeRepeating("SpawnNewPlanes", 1, rowMoveTime);
            return;
        }

        Transform[] spawnPoints = newRowIndex == 0 ? firstSpawnPoints : secondSpawnPoints;
        newRowIndex = (newRowIndex == 0) ? 1 : 0;

        // spawn each plane and make child of spawnpoint
        for (int i = 0; i < spawnPoints.Length; i++)
        {
            var obj = Instantiate(planePrefab, spawnPoints[i].position, Quaternion.identity);
            // Row planes are made kinematic triggers, mirrored in x, just like landed planes. This
            // lets them stay in place and still be found by triggers and OverlapCircleAll.
            obj.GetComponent<Rigidbody2D>().isKinematic = true;
            obj.transform.localScale = new Vector3(-1, 1, 1);
            obj.GetComponent<CircleCollider2D>().isTrigger = true;
            ObjectSequence rowPlane = obj.GetComponent<ObjectSequence>();
            // The random child index is the plane's type, which GetSamePlanes compares.
            rowPlane.setCurrentChildIndex(Random.Range(0, rowPlane.children.Length));

            staticPlanesList.Add(rowPlane);
        }

        // Blocks launches while the planes slide.
        canClick = false;

        // move all planes left
        foreach (ObjectSequence plane in staticPlanesList)
        {
            if (plane == null)
                continue;

            plane.transform.DOMoveX(plane.transform.position.x + rowMoveAmountX, rowMoveSpeed).SetEase(Ease.InOutQuad);
        }

        // Uses the same delay as the tween, so the loss check sees the final positions.
        Invoke("CanClick", rowMoveSpeed);
    }

    void CanClick()
    {
        // The loss check runs before input is reopened, so no launch happens on a lost board.
        if (CheckEndGameBad())
        {
            CancelInvoke();
            isEnd = true;
            EndGame(0);
            return;
        }

        canClick = true;
    }

    /// <summary>
    /// An index of 0 means a loss, and any other value means a win.
    /// </summary>
    private void EndGame(int index)
    {
        if (index == 0)
        {
            Debug.Log("END GAME BAD");
            die((int)FeedbackType.Die); // lose
        }
        else
        {
            Debug.Log("END GAME GOOD");
            die((int)FeedbackType.Good); // win
        }
    }

    /// <summary>
    /// Returns true as soon as any non-null resting plane is at x &lt;= -4.5.
    /// </summary>
    private bool CheckEndGameBad()
    {
        bool result = false;

        foreach (ObjectSequence plane in staticPlanesList)
        {
            if (plane == null)
                continue;
            
            if (plane.transform.position.x <= -4.5f)
            {
                result = true;
                break;
            }
        }

        return result;
    }

    void PutQ()
    {
        SpawnPlane();
        canClick = true;
    }

    void SpawnPlane()
    {
        currentPlane = Instantiate(planePrefab, planeSpawnPoint.position, Quaternion.identity);
        // The waiting plane is parented to the spawn point and takes its parent's rotation. It
        // follows that transform until LaunchPlane detaches it.
        currentPlane.transform.parent = planeSpawnPoint;
        currentPlane.transform.rotation = planeSpawnPoint.parent.rotation;
        ObjectSequence currentPlaneSprite = currentPlane.GetComponent<ObjectSequence>();
        currentPlaneSprite.setCurrentChildIndex(Random.Range(0, currentPlaneSprite.children.Length));
    }

    private void Update()
    {
        if (isEnd)
            return;

        if (!canClick)
            return;

        // Mouse down fires once per click, but Space uses GetKey, so holding it launches again
        // each time canClick returns.
        if (Input.GetMouseButtonDown(0) || Input.GetKey(KeyCode.Space))
        {
            // Cleared first so that one input gives exactly one launch.
            canClick = false;
            LaunchPlane();
        }
    }

    void LaunchPlane()
    {
        if(currentPlane == null)
        {
            SpawnPlane();
        }

        sManager.Play(clickFXClip);

        // Detached so the flight happens in world space, free of the spawn point.
        currentPlane.transform.parent = null;
        // One ColliderEventSystem handles both the trigger events and the collisions, so landing
        // removes both handlers with it.
        ColliderEventSystem planeEvents = currentPlane.AddComponent<ColliderEventSystem>();
        planeEvents.TriggerEntered += PlaneColliderEntered;
        planeEvents.ColliderEntered += WallHit;
        // Sends the plane from its current position toward launchTarget at launchVelocity.
        Geom.launchObj(currentPlane, currentPlane.transform.position, launchTarget.position, launchVelocity);
    }

    /// <summary>
    /// On a non-trigger collision with a "wall"-tagged object, negates the plane's z rotation,
    /// mirroring its heading.
    /// </summary>
    private void WallHit(ColliderEventSystem eventTarget, Collider2D other)
    {
        if (isEnd)
            return;

        if(other.tag == "wall")
        {
            eventTarget.transform.eulerAngles = new Vector3(eventTarget.transform.eulerAngles.x, eventTarget.transform.eulerAngles.y, -1 * eventTarget.transform.eulerAngles.z);
        }
    }

    /// <summary>
    /// Lands the flying plane when its trigger touches a "plane"-tagged collider. Both handlers are
    /// removed first so landing happens only once. Physics is then stopped and the plane is turned
    /// into a trigger like the others before matching runs.
    /// </summary>
    void PlaneColliderEntered(ColliderEventSystem eventTarget, Collider2D other)
    {
        if (isEnd)
            return;

        if (other.tag == "plane")
        {
            eventTarget.TriggerEntered -= PlaneColliderEntered;
            eventTarget.ColliderEntered -= WallHit;

            // stop moving
            var planeRigidBody = eventTarget.gameObject.GetComponent<Rigidbody2D>();

            // Velocities are zeroed before switching to kinematic so the plane rests where it
            // touched.
            planeRigidBody.velocity = Vector2.zero;
            planeRigidBody.angularVelocity = 0; 
            planeRigidBody.isKinematic = true;

            // disable rigidbody and circlecollider and trigger circlecollider
            eventTarget.transform.rotation = Quaternion.identity;
            eventTarget.transform.localScale = new Vector3(-1, 1, 1);
            eventTarget.gameObject.GetComponent<CircleCollider2D>().isTrigger = true;

            // Matching must run after the plane is positioned and made a trigger, because
            // OverlapCircleAll measures from its transform.
            CheckSamePlanesNearby();

            // destroy this eventtarget
            Destroy(eventTarget);
        }
    }

    /// <summary>
    /// Adds the landed plane to the grid and finds its connected same-type group. A group of three
    /// or more is destroyed and advances the bar. Afterward the method ends in a win, a loss, or
    /// the next plane through PutQ.
    /// </summary>
    void CheckSamePlanesNearby()
    {
        // init the list that will hold plane types that connect to the one that just touched another
        samePlanesAsLaunchedPlane = new List<ObjectSequence>();
        ObjectSequence launchPlane = currentPlane.GetComponent<ObjectSequence>();
        // Added before matching so the launched plane can be removed along with its group.
        staticPlanesList.Add(launchPlane);

        // start checking around this plane for same plane sprites
        samePlanesAsLaunchedPlane.Add(launchPlane);
        // Seeding the list with the launched plane makes it count toward the group and keeps it
        // from being added again.
        samePlanesAsLaunchedPlane = GetSamePlanes(samePlanesAsLaunchedPlane, launchPlane);

        // local current progressBarFill On GUI Reference
        float currentProgressBarFillAmount = progressBarFill.localScale.x;

        // check if samePlanesAsLaunchedPlane has 3 or more of the same type planeButtonIndex
        if (samePlanesAsLaunchedPlane.Count >= 3)
        {
            sManager.Play(popFXClip);

            // loop through and delete each one instance and spawn particlesystem cleaner of plane type
            foreach (ObjectSequence launchPlaneType in samePlanesAsLaunchedPlane)
            {
                // Scene and row planes are in staticPlanesList, but checked first anyway.
                if (staticPlanesList.Contains(launchPlaneType))
                {
                    staticPlanesList.Remove(launchPlaneType);
                }

                Instantiate(poofEffectPrefab, launchPlaneType.transform.position, Quaternion.identity);
                Destroy(launchPlaneType.gameObject);
                // With planesNeededForWin 50, each plane adds 0.02, so a group of 3 adds 0.06. The
                // 0.99 threshold below absorbs float sums of 1/N that fall slightly short of 1.
                currentProgressBarFillAmount += progressBarFillAmount;
            }

            // check game win condition
            if (currentProgressBarFillAmount >= 0.99f)
            {
                // On a win, stops row spawns, locks input and fills the bar. EndGame(1) is
                // deferred until the good effect reports done through GoodEffectDone.
                CancelInvoke();
                isEnd = true;
                canClick = false;
                sManager.Play(goodFXClip);
                progressBarFill.localScale = Vector3.one;
                var goodEffect = Instantiate(goodEffectPrefab, Vector3.zero, Quaternion.identity);
                goodEffect.ParticleSystemDone += GoodEffectDone;
                return;
            }
            else
            {
                // local current progressBarFill On GUI Reference
                progressBarFill.localScale = new Vector3(currentProgressBarFillAmount, 1, 1);
            }
        }

        // The loss line is also checked after a landing, since a landed plane can rest at or past
        // it.
        if (CheckEndGameBad())
        {
            CancelInvoke();
            canClick = false;
            isEnd = true;
            EndGame(0);
            return;
        }

        // Reached only while the game goes on.
        PutQ();
    }

    private void GoodEffectDone(ParticleSystemEvent target)
    {
        EndGame(1); // win
    }

    /// <summary>
    /// Recursive search that collects every collider within nearbyPlanesRadius of plane and adds
    /// the unlisted ones with the same CurrentChildIndex. It then recurses from each new one. The
    /// shared list blocks repeats, so recursion stops when no new match appears, and its depth
    /// grows with chain length.
    /// </summary>
    List<ObjectSequence> GetSamePlanes(List<ObjectSequence> samePlanesAsLaunchedPlane, ObjectSequence plane)
    {
        // OverlapCircleAll returns hit colliders in array
        Collider2D[] hitColliders = Physics2D.OverlapCircleAll(plane.transform.position, nearbyPlanesRadius);
        List<ObjectSequence> planeCheckList = new List<ObjectSequence>();

        // loop through colliders looking for ones tagged plane type
        foreach (Collider2D hitCollider in hitColliders)
        {
            // skip walls and the close button
            if (hitCollider.name.Contains("Wall") || hitCollider.name.Contains("CloseButton"))
            {
                continue;
            }

            // Walls and the close button are filtered by object name, not tag.
            ObjectSequence foundPlaneType = hitCollider.gameObject.GetComponent<ObjectSequence>();
            if (!samePlanesAsLaunchedPlane.Contains(foundPlaneType) && plane.CurrentChildIndex == foundPlaneType.CurrentChildIndex)
            {
                // add to master list
                samePlanesAsLaunchedPlane.Add(foundPlaneType);
                // add to test list
                planeCheckList.Add(foundPlaneType);
            }
        }

        // check new planes and repeat
        foreach (ObjectSequence foundPlaneType in planeCheckList)
        {
            // The call returns the same list object it was given, so reassigning it keeps every
            // match collected so far.
            samePlanesAsLaunchedPlane = GetSamePlanes(samePlanesAsLaunchedPlane, foundPlaneType);
        }

        return samePlanesAsLaunchedPlane;
    }
}

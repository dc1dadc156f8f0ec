/*
 * Drives a platform round: at start, each active ground gets a randomly drawn, non-repeating child
 * index, and touching a ground's trigger scores it as right or wrong by the name of its displayed
 * child. A right platform plays a reward and a wrong one costs a life. In both cases the trigger
 * and platform objects are destroyed, so each platform scores once. Colliding with an object
 * tagged Finish ends the game with Good feedback, and running out of lives ends it with Die.
 */
using System.Collections.Generic;
using UnityEngine;
using EduUtils.Common;
using EduUtils.Interface;
using EduUtils.GameUtil;
using EduUtils.Events;
using EduUtils.Sound;
using EduUtils.Visual;

public class VestorMainGameScript : MainGameScript
{
    public LifeHUD lifeHUD;
    public AudioClip goodFX;
    public AudioClip badFX;
    public VestorCotroller character;
    /// <summary>
    /// Triggers already scored; a repeat contact before Destroy takes effect at frame end is
    /// ignored.
    /// </summary>
    List<GameObject> CollidedGrounds = new List<GameObject>();
    Randomizer EmptyPlatformRandom;
    public GameObject[] Grounds;
    public ParticleSystemCleaner StarsFX;
    int platformIndex;
    int emptyIndex;
    ObjectSequence[] GroundSequence;
    Randomizer IndexRandom;
    int index;
    /// <summary>
    /// Indices already assigned, so no two platforms get the same one.
    /// </summary>
    List<int> UsedIndexes = new List<int>();

    [ReadOnly]
    public int Collected = 0;

    [ReadOnly]
    public int ToCollect;

    SoundManager sManager;
    SoundClip goodFXClip;
    SoundClip badFXClip;

    // Start is called before the first frame update
    void Start()
    {
        SoundManager.reset();
        sManager = SoundManager.getInstance();

        goodFXClip = sManager.addSound(goodFX, "SFX");
        badFXClip = sManager.addSound(badFX, "SFX");

        character.gameObject.GetOrAddComponent<ColliderEventSystem>().TriggerEntered += startHit;
        character.gameObject.GetOrAddComponent<ColliderEventSystem>().ColliderEntered += HitLastPlatform;
        // Built with 0, 19 and true; DoStart redraws until it gets an index not yet used.
        IndexRandom = new Randomizer(0, 19, true);
        // Init runs before any physics step, so the controller's input map exists.
        character.Init();

            DoStart();
    }

    void DoStart() {    
        GroundSequence = new ObjectSequence[Grounds.Length];
        
        for (int i = 0; i < Grounds.Length; i++) {
            // Only grounds whose third child is active get a sequence; the others stay null and
            // are skipped below.
            if (Grounds[i].transform.GetChild(2).gameObject.activeSelf)
                GroundSequence[i] = Grounds[i].transform.GetChild(2).transform.GetChild(0).GetComponent<ObjectSequence>();
        }

        for (int i = 0; i < GroundSequence.Length; i++) {
            if (GroundSequence[i] == null)
                continue;

            // The index is set on the sequence inside the displayed child, not on the outer
            // sequence that startHit reads.
            ObjectSequence Platform = GroundSequence[i].CurrentChild.GetComponent<ObjectSequence>();

            do {
                index = IndexRandom.getRandom();
            }
            while (UsedIndexes.Contains(index));

            UsedIndexes.Add(index);

            Platform.setCurrentChildIndex(index);
        }
    }

    void HitLastPlatform(ColliderEventSystem eventTarget, Collider2D other) {

        if(other.tag == "Finish") {
        Debug.Log("END GAME GOOD!");
        die((int)FeedbackType.Good);
        return;
        }
    }

    void startHit(ColliderEventSystem eventTarget, Collider2D other)
    {
        // Triggers whose parent name contains 'first' never score, and triggers already scored are
        // ignored.
        if(other.transform.parent.name.Contains("first") || CollidedGrounds.Contains(other.gameObject)) {
            
            return;
        }

        // Follows the same path as DoStart: the trigger's parent, then its third child's first
        // child.
        ObjectSequence currentPlatform = other.transform.parent.transform.GetChild(2).transform.GetChild(0).GetComponent<ObjectSequence>();

        // Scoring goes by name: a displayed child whose name contains 'good' is a right answer.
        if(currentPlatform.CurrentChild.name.Contains("good")) {
            Debug.Log("Good!");
            sManager.Play(goodFXClip);
            Instantiate(StarsFX, other.transform.position, Quaternion.identity);

            CollidedGrounds.Add(other.gameObject);
            Destroy(other.gameObject);
            Destroy(currentPlatform.transform.parent.gameObject);
        }

        else{
            CollidedGrounds.Add(other.gameObject);
            Destroy(other.gameObject);
            Destroy(currentPlatform.transform.parent.gameObject);
            Debug.Log("Bad!");
           
            sManager.Play(badFXClip);
            // decreaseLifes returns the lives left; at zero or below, the game ends with Die
            // feedback.
            if(lifeHUD.decreaseLifes() <= 0)
            {
                Debug.Log("END GAME BAD");
                die((int)FeedbackType.Die);
                return;
            }
        }
    }

    void DoEndGame()
    {
        Debug.Log("END GAME GOOD!");
        die((int)FeedbackType.Good);
    }
}

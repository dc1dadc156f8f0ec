/*
 * Runs a letter-matching round in which three bushes are spawned at the first three Positions,
 * each showing a different drawn child, and the player pairs a mushroom with a bush by clicking
 * one of each in either order. Each click handler records its side and calls CheckAnswer once both
 * sides are set. A match counts toward three per round, and a mismatch costs a life. After the
 * third match, a star effect's completion calls DoNext, which either ends the game after ToAsk
 * rounds or clears the bushes and calls DoStart again. Clicks are taken only while canClick is
 * true.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using EduUtils.Interface;
using EduUtils.GameUtil;
using EduUtils.Visual;
using EduUtils.Events;
using EduUtils.Sound;


public class SimpleWordSequence : MainGameScript
{
    public LifeHUD lifeHud;
    public AudioClip ClickFX;
    public AudioClip GoodFX;
    public AudioClip BadFX;
    /// <summary>
    /// Clickable mushroom sequences; a mushroom's slot in this array is the index that
    /// MushRoomTransform and lastIndex use.
    /// </summary>
    public ObjectSequence[] MushRooms;
    public ObjectSequence LetterBushes;
    public ParticleSystemCleaner StarFX;
    string MushRoomString;
    string BushesLetterString;
    ObjectSequence BusheSequence;
    Randomizer GetWordRandom;
    int WordIndex;

    /// <summary>
    /// Bushes spawned for the current round; emptied by Resset or by the redraw in DoStart.
    /// </summary>
    List<GameObject> ActivedBushes = new List<GameObject>();

    public bool canClick = true;

    /// <summary>
    /// Set when a mushroom or a bush is picked; CheckAnswer runs only once both are set, and it
    /// clears both either way.
    /// </summary>
    bool MushRoomsSelected;
    bool BusheSelected;
    public Transform[] Positions;

    /// <summary>
    /// Correct matches in the current round; reaching 3 ends the round, and Resset sets it back to
    /// 0.
    /// </summary>
    int maxIndex;

    /// <summary>
    /// Indices drawn for the current round only, cleared at each DoStart, so the bushes differ
    /// within a round but can repeat across rounds.
    /// </summary>
    List<int> UsedWords = new List<int>();
    List<string> Letters = new List<string>();

    [ReadOnly]
    public int Asked = 0;

    public int ToAsk;

    SoundManager sManager;
    SoundClip clickFXClip;
    SoundClip goodFXClip;
    SoundClip badFXClip;

    public bool isEquals;

    /// <summary>
    /// Mushroom currently enlarged; starts at 0.
    /// </summary>
    int lastIndex;
    /// <summary>
    /// True until the first bush click of a round, so BushTransform has a lastTarget to compare
    /// against.
    /// </summary>
    bool firstClick = true;
    GameObject lastTarget;

    // Start is called before the first frame update
    void Start()
    {
        SoundManager.reset();
        sManager = SoundManager.getInstance();

        clickFXClip = sManager.addSound(ClickFX, "SFX");
        goodFXClip = sManager.addSound(GoodFX, "SFX");
        badFXClip = sManager.addSound(BadFX, "SFX");

        foreach (ObjectSequence os in MushRooms)
        {
            os.gameObject.GetOrAddComponent<SequenceMouseEvent>().MouseEvent += DoMushRoomsClick;
        }

        // Built with 0, 28 and true; it supplies each bush's child index, and DoStart rejects
        // repeats within a round.
        GetWordRandom = new Randomizer(0, 28, true);
        DoStart();
    }

    void DoStart()
    {
        UsedWords.Clear();
        Letters.Clear();

        for (int i = 0; i < 3; i++)
        {
            // Each bush is a new copy of the LetterBushes template placed at Positions[i], so
            // Positions needs at least three entries.
            ObjectSequence Bushes = Instantiate(LetterBushes, Positions[i].position, Quaternion.identity);

            // Redraws until the index is unused this round, so the three bushes show different
            // children.
            do
            {
                WordIndex = GetWordRandom.getRandom();
            }
            while (UsedWords.Contains(WordIndex));

            UsedWords.Add(WordIndex);

            Bushes.setCurrentChildIndex(WordIndex);

            WordLetter wl = Bushes.CurrentChild.GetComponent<WordLetter>();

            // Letter values are kept only for the all-same check below; matching itself compares
            // child names.
            Letters.Add(wl.Letter);

            PolygonCollider2D sc = Bushes.CurrentChild.transform.GetComponentInChildren<PolygonCollider2D>();
            // The click handler sits on the child's PolygonCollider2D object, which is the target
            // DoBushesClick receives.
            sc.gameObject.GetOrAddComponent<MouseEventSystem>().MouseEvent += DoBushesClick;

            ActivedBushes.Add(Bushes.gameObject);
        }

        canClick = true;


        // If all three bushes show the same letter, the round is thrown away and redrawn.
        if (AreTheSame(Letters))
        {
            foreach (GameObject go in ActivedBushes)
            {
                Destroy(go);
            }
            ActivedBushes.Clear();

            // The recursive call clears UsedWords and Letters again, so the redraw starts from an
            // empty round.
            DoStart();
        }

    }




    /// <summary>
    /// Compares only the first three entries; DoStart always passes a list of exactly three.
    /// </summary>
    bool AreTheSame(List<string> MyLetters)
    {
        return MyLetters[0].Equals(MyLetters[1]) && MyLetters[1].Equals(MyLetters[2]);
    }

    void DoBushesClick(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.MOUSE_DOWN && canClick)
        {
            ObjectSequence SelecterBushes = target.GetComponentInChildren<ObjectSequence>();

            target.GetComponent<SpriteRenderer>().DOFade(.6f, .1f);
            BushTransform(target);

            // Both names are lowercased, so a bush named 'A' matches a mushroom named 'a'.
            BushesLetterString = SelecterBushes.CurrentChild.name.ToLower();
            BusheSequence = SelecterBushes;
            sManager.Play(clickFXClip);

            BusheSelected = true;

            if (MushRoomsSelected)
            {
                CheckAnswer();
            }

        }
    }

    void DoMushRoomsClick(ObjectSequence target, MouseEventType type)
    {

        if (type == MouseEventType.MOUSE_DOWN && canClick)
        {
            // IndexOf finds which array slot raised the event; MushRoomTransform uses that slot to
            // keep only one mushroom enlarged.
            int index = System.Array.IndexOf(MushRooms, target);

            MushRoomString = MushRooms[index].CurrentChild.name.ToLower();
            MushRoomTransform(index);
            sManager.Play(clickFXClip);
            MushRoomsSelected = true;

            if (BusheSelected)
            {
                CheckAnswer();
            }
        }

    }

    /// <summary>
    /// Sets isEquals from an ordinal comparison of the two lowercased names; both must have been
    /// set by earlier clicks.
    /// </summary>
    void CheckLetterEquality()
    {

        if (BushesLetterString.Equals(MushRoomString))
        {
            isEquals = true;
        }

        else
        {
            isEquals = false;
        }

    }

    void CheckAnswer()
    {
        CheckLetterEquality();

        if (isEquals)
        {
            BusheSequence.transform.DOScale(1, 0.2f);
            // Removes the PolygonCollider2D from the matched sequence's parent once that bush is
            // matched; each matched bush adds one to maxIndex.
            Destroy(BusheSequence.transform.parent.GetComponent<PolygonCollider2D>());
            maxIndex++;
            Debug.Log("Good!");

            // lastTarget is the bush just clicked and lastIndex the mushroom just clicked, so both
            // selections are visually reset.
            lastTarget.GetComponent<SpriteRenderer>().DOFade(1, 0.2f);
            MushRooms[lastIndex].transform.DOScale(1, 0.2f).SetDelay(0.3f);
            sManager.Play(goodFXClip);
            Instantiate(StarFX, BusheSequence.transform.position, Quaternion.identity);
            MushRoomsSelected = false;
            BusheSelected = false;


            // Three matches finish the round: canClick blocks further input, and firstClick is
            // re-armed for the next round's first bush click.
            if (maxIndex >= 3)
            {
                firstClick = true;
                canClick = false;
                // The round only advances when this star effect at the origin reports completion
                // through ParticleSystemDone.
                Instantiate(StarFX, Vector2.zero, Quaternion.identity).ParticleSystemDone += DoNext;
            }


        }

        else
        {
            MushRoomsSelected = false;
            BusheSelected = false;
            Debug.Log("Bad!");

            lastTarget.GetComponent<SpriteRenderer>().DOFade(1, 0.2f);
            MushRooms[lastIndex].transform.DOScale(1, 0.2f).SetDelay(0.3f);

            sManager.Play(badFXClip);
            // decreaseLifes returns the lives left; at zero or below, the game ends with Die
            // feedback and nothing else runs.
            if(lifeHud.decreaseLifes() <= 0)
            {
                die((int)FeedbackType.Die);
                return;
            }
        }
    }

    void DoNext(ParticleSystemEvent target)
    {
        Asked++;

        // Asked counts finished rounds; for example, with ToAsk 3 the third DoNext schedules
        // DoEndGame instead of a new round.
        if(Asked >= ToAsk)
        {
            Invoke("DoEndGame", 0.5f);
            return;
        }

        // Resset destroys the old bushes at 0.5 s and DoStart spawns new ones at 1 s, so the new
        // bushes are never caught by the clear.
        StartCoroutine(Resset());
        Invoke("DoStart", 1f);
    }

    IEnumerator Resset()
    {
        yield return new WaitForSeconds(0.5f);
        foreach (GameObject go in ActivedBushes)
        {
            Destroy(go);
        }
        ActivedBushes.Clear();

        maxIndex = 0;
    }

    void DoEndGame()
    {
        Debug.Log("END GAME GOOD!");
        die((int)FeedbackType.Good);
    }

    /// <summary>
    /// For example, with lastIndex 0 and a click on mushroom 2, mushroom 2 grows to 1.1, mushroom 0
    /// returns to 1, and lastIndex becomes 2.
    /// </summary>
    void MushRoomTransform(int index) {
        MushRooms[index].transform.DOScale(1.1f, .3f);
        if(index != lastIndex)
            MushRooms[lastIndex].transform.DOScale(1, .2f);
        
        lastIndex = index;
    }

   /// <summary>
   /// Tracks the last clicked bush so that picking a different one restores the old one to full
   /// opacity; firstClick seeds lastTarget on the first click of a round.
   /// </summary>
   void BushTransform(GameObject target) {
        target.GetComponent<SpriteRenderer>().DOFade(0.7f, .2f);
        if(firstClick) {
            lastTarget = target;
            firstClick = false;
        }
        if (target != lastTarget) {
            lastTarget.GetComponent<SpriteRenderer>().DOFade(1, 0.2f);
        }
        lastTarget = target;
    }
}

/*
 * Runs a word-matching game in which each left word must be paired with the right-column word
 * whose child index is one higher. Start registers sounds, stores the chess pieces' start
 * positions and routes clicks on right words and right pieces to CheckCombination. DoStart picks
 * the left words, shuffles the right column and resets the board, then DisplayWords slides the
 * words in. DoStep highlights the current left word and advances its piece. A correct click moves
 * the right piece onto it and advances stepIndex. canClick is cleared on every judged click and
 * set again only when a tween finishes.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using EduUtils.Events;
using System.Collections;
using EduUtils.GameUtil;
using EduUtils.Sound;
using EduUtils.Visual;
using EduUtils.Interface;

public class ChessWordsGame : MainGameScript
{
    public LifeHUD lifeHud;

    public AudioClip GoodFX, BadFX, ClickFX;

    public ObjectSequence[] LeftWordsSequence;
    public ObjectSequence[] RightWordsSequence;

    public ObjectSequence[] LeftChessPieces;
    public ObjectSequence[] RightChessPieces;

    public Sprite orangeCadru, whiteCadru;

    /// <summary>
    /// Partner indices in left-column order: each entry is the left word's even index plus one.
    /// </summary>
    private List<int> RightWordsIndex = new List<int>();
    /// <summary>
    /// Grows across rounds and is never cleared here, so a word shown in one round is not picked
    /// again later.
    /// </summary>
    List<Index> usedIndexes = new List<Index>();
    /// <summary>
    /// Indices the right column actually shows, slot by slot, compared against RightWordsIndex to
    /// reject an unshuffled layout.
    /// </summary>
    List<int> ShownRightIndexes = new List<int>();
    /// <summary>
    /// Right pieces already matched, so DoResset leaves their colliders off.
    /// </summary>
    List<GameObject> UsedPieces = new List<GameObject>();

    public ParticleSystemCleaner StarsFX;

    private Randomizer WordsRandom;
    private Randomizer LeftWordsRnd;
    private int WordIndex;
    private int stepIndex;
    public struct Index
    {
        public int index;
    }

    public bool canClick;

    private Vector3[] LeftChessInitPositions;
    private Vector3[] RightChessInitPosition;
    /// <summary>
    /// Slot of RightWordsIndex copied into the current right-column position while shuffling.
    /// </summary>
    private int LeftIndex;

    [ReadOnly]
    public int Asked;
    public int ToAsk;

    /* Audio when click or complete the level */
    private SoundManager sManager;
    private SoundClip goodFXClip, badFXClip, clickFXClip;

    /// <summary>
    /// Seconds a matched right piece takes to travel onto its left piece.
    /// </summary>
    public int jDuration;
    // Use this for initialization
    void Start()
    {
        // Create SoundManager
        SoundManager.reset();
        this.sManager = SoundManager.getInstance();

        // Add audioclips
        this.goodFXClip = this.sManager.addSound(GoodFX, "SFX");
        this.badFXClip = this.sManager.addSound(BadFX, "SFX");
        this.clickFXClip = this.sManager.addSound(ClickFX, "SFX");

        Asked = 0;
        // Only even results are kept and their odd partner sits one above, so 12 pairs with 13.
        WordsRandom = new Randomizer(0, 37, true);
        LeftWordsRnd = new Randomizer(0, RightWordsSequence.Length - 1,true);
        LeftChessInitPositions = new Vector3[LeftChessPieces.Length];
        RightChessInitPosition = new Vector3[RightChessPieces.Length];

        // Indexes RightChessPieces with the left array's length, so both piece arrays must be the
        // same size.
        for (int i=0; i<LeftChessPieces.Length; i++)
        {
            LeftChessInitPositions[i] = LeftChessPieces[i].transform.position;
            RightChessInitPosition[i] = RightChessPieces[i].transform.position;
        }

        for (int i = 0; i < RightWordsSequence.Length; i++)
        {
            // A word and a piece at the same index report that index, so clicking either picks the
            // same answer; the word and piece arrays must line up.
            RightWordsSequence[i].gameObject.GetOrAddComponent<SequenceMouseEvent>().MouseEvent += DoWordRightClick;
            RightChessPieces[i].gameObject.GetOrAddComponent<SequenceMouseEvent>().MouseEvent += DoChessRightClick;
        }
        
        DoStart();
    }

    void DoStart()
    {
        stepIndex = 0;
        RightWordsIndex.Clear();
        UsedPieces.Clear();

        for (int i = 0; i < LeftWordsSequence.Length; i++)
        {
            // Keeps only unused even indices. The pool must hold enough of them for every round, or
            // this loop never ends.
            do {
                WordIndex = WordsRandom.getRandom();
            } while (IsOdd(WordIndex) || (usedIndexes.Contains(new Index { index = WordIndex })));
            // Shows the chosen word as the left slot's visible child.
            LeftWordsSequence[i].setCurrentChildIndex(WordIndex);
            usedIndexes.Add(new Index { index = WordIndex });
            RightWordsIndex.Add(WordIndex+1);
        }

        // Reshuffles until at least one right slot differs from the left order, so pairs never sit
        // straight across.
        do
        {
            SetRightWords();
        }
        while (IsLiniear());

        // Brings back left pieces hidden by earlier matches and re-enables every right piece
        // collider for the new round.
        for(int i=0; i<LeftChessPieces.Length;i++)
        {
            LeftChessPieces[i].gameObject.SetActive(true);
            LeftChessPieces[i].transform.position = LeftChessInitPositions[i];
            RightChessPieces[i].transform.position = RightChessInitPosition[i];
            RightChessPieces[i].GetComponent<BoxCollider2D>().enabled = true;
            LeftWordsSequence[i].transform.parent.GetComponent<SpriteRenderer>().sprite = whiteCadru;
        }

        // Starts at 0, so this is 1 during the first round.
        Asked++;
        foreach (Index idx in usedIndexes)
            Debug.Log(idx.index);

        StartCoroutine(DisplayWords());
    }

    void SetRightWords()
    {
        ShownRightIndexes.Clear();

        for(int i=0; i<RightWordsSequence.Length; i++)
        {
            LeftIndex = LeftWordsRnd.getRandom();
            // Copies a partner from a random left slot, so the right column shows the round's
            // partners in a new order.
            RightWordsSequence[i].setCurrentChildIndex(RightWordsIndex[LeftIndex]);
            ShownRightIndexes.Add(RightWordsIndex[LeftIndex]);
        }
    }

    bool IsLiniear()
    {
        // True when the right column shows partners in left order, e.g. left 4,10,22 with right
        // 5,11,23.
        return RightWordsIndex.SequenceEqual(ShownRightIndexes);
    }

    IEnumerator DisplayWords()
    {
        yield return new WaitForSeconds(0.5f);

        for(int i=0; i<LeftWordsSequence.Length; i++)
        {
            // Slides the pairs in one after another, 0.1 s apart, to x = ±7.19.
            LeftWordsSequence[i].transform.parent.transform.DOMoveX(-7.19f, 0.5f);
            RightWordsSequence[i].transform.parent.transform.DOMoveX(7.19f, 0.5f);
            yield return new WaitForSeconds(0.1f);
        }

        yield return new WaitForSeconds(0.5f);
        DoStep();
    }

    public static bool IsOdd(int value)
    {
        return value % 2 != 0;
    }
    private void DoStep()
    {
        LeftWordsSequence[stepIndex].transform.parent.GetComponent<SpriteRenderer>().sprite = orangeCadru;

        // Clicks stay blocked until the current left piece has finished moving in.
        LeftChessPieces[stepIndex].transform.DOLocalMoveX(0.77f, 1f)
            .OnComplete(() => {
                canClick = true;
        });
    }

    private void DoChessRightClick(ObjectSequence target, MouseEventType type)
    {
        if (type == MouseEventType.MOUSE_DOWN&&canClick==true)
        {
            int index = System.Array.IndexOf(RightChessPieces, target);
            this.sManager.Play(clickFXClip);
            CheckCombination(index);
        }
    }
    private void DoWordRightClick(ObjectSequence target, MouseEventType type)
    {
        if (type == MouseEventType.MOUSE_DOWN && canClick == true)
        {
            int index = System.Array.IndexOf(RightWordsSequence, target);
            this.sManager.Play(clickFXClip);
            CheckCombination(index);
        }
    }
    void CheckCombination(int value)
    {
        canClick = false;
        // The index comes from the clicked slot, so the word or piece at that slot is judged by
        // the word it shows.
        int RightIndex = (int)RightWordsSequence[value].CurrentChildIndex;

        // Left word 8 matches only a right slot showing 9.
        if ((LeftWordsSequence[stepIndex].CurrentChildIndex + 1)==RightIndex)//good combination
        {
            Debug.Log("Good!");
            RightChessPieces[value].transform.DOMove(LeftChessPieces[stepIndex].transform.position, jDuration)
                .OnComplete(()=> {
                    this.sManager.Play(goodFXClip);
                    Instantiate(StarsFX, Vector2.zero, Quaternion.identity);
                    // Hides the left piece the right piece landed on and keeps the used right
                    // piece from being clicked again.
                    LeftChessPieces[stepIndex].gameObject.SetActive(false);
                    RightChessPieces[value].GetComponent<BoxCollider2D>().enabled = false;
                    UsedPieces.Add(RightChessPieces[value].gameObject);
                    LeftWordsSequence[stepIndex].transform.parent.transform.DOMoveX(-13f, 1f)
                    .SetEase(Ease.OutBack);
                    RightWordsSequence[value].transform.parent.transform.DOMoveX(13f, 1f)
                    .SetEase(Ease.OutBack);
                    // stepIndex runs 0 to 3, so a round lasts four matches before DoStart or
                    // DoEndGame is scheduled.
                    stepIndex++;
                if (stepIndex <= 3)
                    Invoke("DoStep", 1.0f);
                else
                {
                    // Asked counts the rounds played, so ToAsk rounds are played. For example,
                    // ToAsk = 2 ends after rounds 1 and 2.
                    if (Asked < ToAsk)
                        Invoke("DoStart", 1.0f);
                    else
                        Invoke("DoEndGame", 1.0f);
                }
                    // Runs right after scheduling the next step and turns the colliders back on
                    // that earlier wrong guesses turned off.
                    DoResset();

                });

        }else
        {
            // Pushes the wrong piece out to local x −4.25 before the life is taken.
            RightChessPieces[value].transform.DOLocalMoveX(-4.25f, 0.5f)
                .OnComplete(() => {
                    this.sManager.Play(badFXClip);
                    if (lifeHud.decreaseLifes() <= 0)
                        die((int)FeedbackType.Die);
                    else
                    {
                        // Returns the piece to its rest position after a 0.5 s pause and only then
                        // re-allows clicks.
                        RightChessPieces[value].transform.DOLocalMoveX(-1.768317f, 0.5f)
                             .SetDelay(0.5f)
                             .OnComplete(() =>
                             {
                                 canClick = true;
                             });
                    }
                });

            // Keeps this wrong choice unclickable until the next correct match runs DoResset.
            RightChessPieces[value].GetComponent<BoxCollider2D>().enabled = false;
            RightWordsSequence[value].GetComponent<BoxCollider2D>().enabled = false;
            Debug.Log("Bad!");
        }
    }

    private void DoResset()
    {
        for (int i=0;i< RightChessPieces.Length; i++)
        {
            // Matched pieces keep their collider off; all right words are enabled again.
            if(!UsedPieces.Contains(RightChessPieces[i].gameObject))
                RightChessPieces[i].GetComponent<BoxCollider2D>().enabled = true;

            RightWordsSequence[i].GetComponent<BoxCollider2D>().enabled = true;
        }
    }
    private void DoEndGame()
    {
        // Blocks further clicks before the win is reported.
        canClick = false;
        Debug.Log("END GAME GOOD!");
        die((int)FeedbackType.Good);
    }
}

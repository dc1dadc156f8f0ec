/*
 * Runs a two-round fill-in-the-gap game where the player pairs a gap in a word with one of the
 * answer buttons, in either order. Whichever of the two is picked second triggers a check that
 * compares the button's index in Buttons with the CurrentChildIndex of the gap's ObjectSequence. A
 * match fills the gap and adds to CorrectedIndex toward MaxIndex; a miss costs a life, and die
 * ends the game when none are left. Round one uses single-gap words only; once every gap is
 * filled, the words are hidden and reset and DoStart builds round two, where two words carry two
 * gaps each. The flags canClick, btnSelected, wordSelected, CheckFirstLevel and CheckSecondLevel
 * are shared by all click handlers and decide which check runs.
 */
using EduUtils.GameUtil;
using EduUtils.Interface;
using EduUtils.Visual;
using DG.Tweening;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using EduUtils.Sound;
using EduUtils.Events;
using System;

public class WordsAndMusicalNotesGame : MainGameScript
{
    public LifeHUD lifeHud;

    public AudioClip GoodFX;
    public AudioClip BadFX;
    public AudioClip ClickFX;

    /// <summary>
    /// A button's position in this array is the answer it stands for: the checks compare it
    /// directly with the chosen child index of a gap's ObjectSequence.
    /// </summary>
    public GameObject[] Buttons = null;
    public ObjectSequence[] Words;
    public ParticleSystemCleaner StarsFX;

    /// <summary>
    /// RandomWord and RandomWord_1 draw word variants from two separate child-index ranges of each
    /// word sequence, set up in Start.
    /// </summary>
    private Randomizer RandomWord;
    private Randomizer RandomWord_1;
    private Randomizer SwingRandom;
    /// <summary>
    /// Draws from child indices 28 to 32, the range used for the words that carry two gaps in round
    /// two.
    /// </summary>
    private Randomizer MultipliMissingWordRandom;
    /// <summary>
    /// Picks which word slots become two-gap words in round two.
    /// </summary>
    private Randomizer WordsRandom;

    private int WordIndex;

    private bool CheckFirstLevel = true;

    /// <summary>
    /// Round-one gap objects, indexed in the same order as Words, so targetIndex from
    /// WordHasClicked addresses both.
    /// </summary>
    GameObject[] MissingLetterSequence;
    GameObject[] MissingMultipliLetters;

    /// <summary>
    /// Slot indices chosen as two-gap words in round two.
    /// </summary>
    List<int> ThisWordIndex = new List<int>();

    public bool canClick = true;

    private bool btnSelected;
    private bool wordSelected;

    private bool CheckSecondLevel;
    private bool MultipliWordSelected;

    int btnIndex;
    int targetIndex;
    int lastIndex;

    /// <summary>
    /// CorrectedIndex counts matched gaps in the current round; the round or game ends when it
    /// reaches MaxIndex.
    /// </summary>
    public int CorrectedIndex;
    public int MaxIndex;

    int LevelIndex;

    private GameObject MyLetter;

    /// <summary>
    /// Set by DoStart so that the first word highlighted in a round has no previous target to
    /// shrink.
    /// </summary>
    private bool firsUse = true;

    private void Start()
    {
        SoundManager.reset();
        sManager = SoundManager.getInstance();

        goodFXClip = sManager.addSound(GoodFX, "SFX");
        badFXClip = sManager.addSound(BadFX, "SFX");
        clickFXClip = sManager.addSound(ClickFX, "SFX");

        foreach (GameObject button in Buttons)
        {
            button.GetOrAddComponent<MouseEventSystem>().MouseEvent += ClickedButtonEvent;
        }

        RandomWord = new Randomizer(0, 11, true);
        RandomWord_1 = new Randomizer(12, 27, true);
        SwingRandom = new Randomizer(0, 1, true);
        MultipliMissingWordRandom = new Randomizer(28, 32, true);
        // Randomizer limits here appear to be inclusive: 0..11, 12..27 and 28..32 map to separate
        // child ranges, and Words.Length - 1 is the last slot index.
        WordsRandom = new Randomizer(0, Words.Length - 1, true);

        // Start positions are stored once, before DoStart scatters the words, so RessetWords can
        // put them back between rounds.
        WordsInitPosition = new Vector3[Words.Length];
        for(int z = 0; z < Words.Length; z++)
        {
            WordsInitPosition[z] = Words[z].transform.position;
        }

        DoStart();
    }

    void DoStart()
    {

        for(int i = 0; i < Words.Length; i++)
        {
            Words[i].gameObject.SetActive(true);

            // X is a float in [-4, 2); Y is one of the first five entries of the word's own
            // yPosition list, because the int overload of Random.Range excludes 5.
            float RandomXPos = UnityEngine.Random.Range(-4f, 2f);
            float RandomYPos = Words[i].GetComponent<WordPositions>().yPosition[UnityEngine.Random.Range(0, 5)];

            Vector3 position = new Vector3(RandomXPos, RandomYPos, 0);

            Words[i].transform.position = position;

        }

        if (LevelIndex == 0)
        {

            // In round one each word has exactly one gap, so the round needs one correct answer
            // per word.
            MaxIndex = Words.Length;

            MissingLetterSequence = new GameObject[Words.Length];

            for (int i = 0; i < Words.Length; i++)
            {
                // A coin flip between the two index ranges, so a round-one word variant can come
                // from either range.
                if (SwingRandom.getRandom(false) == 0)
                {
                    WordIndex = RandomWord.getRandom(false);
                }
                else
                {
                    WordIndex = RandomWord_1.getRandom(false);
                }

                Words[i].setCurrentChildIndex(WordIndex);
                MissingLetterSequence[i] = Words[i].CurrentChild.gameObject;
            }

            foreach (GameObject letter in MissingLetterSequence)
            {
                letter.GetOrAddComponent<MouseEventSystem>().MouseEvent += WordHasClicked;
            }
        }

        else
        {
            // Each of the two chosen words has two gaps, so with distinct picks the gap count is
            // (Length - 2) + 4 = Length + 2, for example 6 + 2 = 8 when there are 6 words.
            MaxIndex = Words.Length + 2;

            for(int i = 0; i < 2; i++)
            {
                int RandomIndex = WordsRandom.getRandom(false);

                ThisWordIndex.Add(RandomIndex);
            }

            for(int i = 0; i < Words.Length; i++)
            {
                if(!ThisWordIndex.Contains(i))
                {
                    // singleGapWords counts the single-gap words placed in this round, so only the
                    // first one draws from RandomWord and every later one draws from RandomWord_1.
                    if(singleGapWords == 0)
                    {
                        Words[i].setCurrentChildIndex(RandomWord.getRandom(false));
                    }
                    else
                    {
                        Words[i].setCurrentChildIndex(RandomWord_1.getRandom(false));
                    }

                    singleGapWords++;


                    // Only the chosen variant gets a handler, so clicks on the other children of
                    // the sequence do nothing.
                    Words[i].CurrentChild.GetOrAddComponent<MouseEventSystem>().MouseEvent += SingleWordClicked;

                }

                else
                {
                    Words[i].setCurrentChildIndex(MultipliMissingWordRandom.getRandom(false));

                    for(int j = 0; j < 2; j++)
                    {
                        // Each two-gap variant holds its two gaps as child 0 and child 1; the
                        // clickable gap is child 1 of each, while child 0 is the placeholder that
                        // gets highlighted and later hidden.
                        Words[i].CurrentChild.transform.GetChild(j).transform.GetChild(1).gameObject.GetOrAddComponent<MouseEventSystem>().MouseEvent += MultipliWordClicked;
                    }
                }

            }
        }

        // Resetting these lets the first click of the new round set its own highlight target
        // instead of shrinking one left from the previous round.
        firsUse = true;
        HasFirstClick = true;
        canClick = true;
    }

    /// <summary>
    /// Round-two handler for single-gap words; it marks the selection as single so
    /// DoSecondLevelCheck reads the answer from child 1 of the clicked word.
    /// </summary>
    void SingleWordClicked(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.MOUSE_CLICK)
        {
            if (canClick)
            {
                wordSelected = true;
                MultipliWordSelected = false;

                WordTrasnform(target);

                sManager.Play(clickFXClip);

                MyLetter = target;

                // If a button is already selected, this click completes the pair and runs the
                // check at once.
                if (btnSelected)
                {
                    DoSecondLevelCheck();
                }


            }
        }
    }

    /// <summary>
    /// Round-two handler for the gaps in two-gap words; the clicked object itself holds the
    /// ObjectSequence whose index is the expected answer.
    /// </summary>
    void MultipliWordClicked(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.MOUSE_CLICK)
        {
            if (canClick)
            {
                wordSelected = true;
                MultipliWordSelected = true;

                MultipliWordTransorm(target);

                sManager.Play(clickFXClip);

                MyLetter = target;

                if (btnSelected)
                {
                    DoSecondLevelCheck();
                }
            }
        }
    }

    /// <summary>
    /// Compares the selected button index with the selected gap's answer index and applies the
    /// result for round two.
    /// </summary>
    void DoSecondLevelCheck()
    {
        // Clicks are locked from the start; a match keeps them locked until DoEndGame runs a
        // second later, while a miss unlocks them at once.
        canClick = false;

        int RequiredIndex = btnIndex;
        ObjectSequence targetSequence;
        int TargetIndex;

        if (MultipliWordSelected)
        {
            targetSequence = MyLetter.GetComponent<ObjectSequence>();
            TargetIndex = (int)targetSequence.CurrentChildIndex;

            if (RequiredIndex == TargetIndex)
            {
                CorrectedIndex++;

                Debug.Log("Good!");
                MyLetter.transform.parent.transform.GetChild(0).transform.DOScale(1f, 0.3f).SetDelay(0.3f);
                MyLetter.GetComponent<BoxCollider2D>().enabled = false;
                sManager.Play(goodFXClip);
                Instantiate(StarsFX, MyLetter.transform.position, Quaternion.identity);
                MyLetter.transform.parent.transform.GetChild(0).gameObject.SetActive(false);
                // Fading the chosen sprite to full alpha is what shows the filled-in letters for a
                // two-gap word.
                targetSequence.CurrentChild.GetComponent<SpriteRenderer>().DOFade(1f, 0.2f);
                Buttons[btnIndex].transform.DOScale(1f, 0.2f).SetEase(Ease.OutBack).SetDelay(0.3f);
                MyLetter.GetComponent<BoxCollider2D>().enabled = false;

                wordSelected = false;
                btnSelected = false;



                // The delay lets the effects finish before DoEndGame either ends the game as won
                // or unlocks clicks.
                Invoke("DoEndGame", 1f);

            }

            else
            {
                canClick = true;

                Buttons[btnIndex].transform.DOScale(1f, 0.2f).SetEase(Ease.OutBack).SetDelay(0.3f);
                Debug.Log("Bad");
                MyLetter.transform.parent.transform.GetChild(0).transform.DOScale(1f, 0.3f).SetDelay(0.3f);
                sManager.Play(badFXClip);
                // decreaseLifes is used for its returned remaining count; at zero or below the
                // game ends as lost and the selection flags stay as they are.
                if (lifeHud.decreaseLifes() <= 0)
                {
                    die((int)FeedbackType.Die);
                    return;
                }

                wordSelected = false;
                btnSelected = false;
            }
        }

        else
        {
            // For single-gap words the answer sequence is child 1 of the clicked word and child 0
            // is the blank that gets hidden on a match.
            ObjectSequence targetLetter = MyLetter.transform.GetChild(1).GetComponent<ObjectSequence>();
            int MissingWordIndex = (int)targetLetter.CurrentChildIndex;

            if (RequiredIndex == MissingWordIndex)
            {
                CorrectedIndex++;

                Debug.Log("Good!");
                lastTarget.transform.DOScale(1f, 0.3f).SetDelay(0.3f);
                sManager.Play(goodFXClip);
                MyLetter.GetComponent<BoxCollider2D>().enabled = false;

                Instantiate(StarsFX, MyLetter.transform.position, Quaternion.identity);

                MyLetter.transform.GetChild(0).gameObject.SetActive(false);
                targetLetter.transform.DOScale(1f, 0.2f).SetEase(Ease.OutBounce);

                MissingLetterSequence[targetIndex].GetComponent<BoxCollider2D>().enabled = false;
                Buttons[btnIndex].transform.DOScale(1f, 0.2f).SetEase(Ease.OutBack).SetDelay(0.3f);

                wordSelected = false;
                btnSelected = false;



                Invoke("DoEndGame", 1f);
            }
            else
            {
                canClick = true;

                Buttons[btnIndex].transform.DOScale(1f, 0.2f).SetEase(Ease.OutBack).SetDelay(0.3f);

                wordSelected = false;
                btnSelected = false;



                Debug.Log("Bad!");
                lastTarget.transform.DOScale(1f, 0.3f).SetDelay(0.3f);

                sManager.Play(badFXClip);

                if (lifeHud.decreaseLifes() <= 0)
                {
                    die((int)FeedbackType.Die);
                    return;
                }

            }
        }
    }

    /// <summary>
    /// Only ends the game when every gap of round two is filled; otherwise it re-opens input that
    /// DoSecondLevelCheck locked.
    /// </summary>
    void DoEndGame()
    {
        if (CorrectedIndex >= MaxIndex)
        {
            canClick = false;

            Debug.Log("END GAME GOOD!");

            die((int)FeedbackType.Good);
        }
        else
        {
            canClick = true;
        }
    }

    void WordHasClicked(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.MOUSE_CLICK)
        {

            if (canClick)
            {
                // The clicked object's position in MissingLetterSequence is kept so
                // DoFirstLevelCheck can find the same gap later.
                targetIndex = System.Array.IndexOf(MissingLetterSequence, target);

                wordSelected = true;

                WordTrasnform(target);


                sManager.Play(clickFXClip);

                if (btnSelected)
                {
                    // This handler stays subscribed after round one, so the flag stops it from
                    // running the round-one check later.
                    if (CheckFirstLevel)
                    {
                        DoFirstLevelCheck();
                    }
                }
            }
        }
    }

    void ClickedButtonEvent(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.MOUSE_CLICK)
        {

            if (canClick)
            {
                // The button's array position is both the selected answer and the index used for
                // highlighting.
                btnIndex = System.Array.IndexOf(Buttons, target);

                ButtonTransform(btnIndex);


                sManager.Play(clickFXClip);

                btnSelected = true;

                // DoFirstLevelCheck always clears wordSelected, so the second test below cannot
                // run another check on the same click.
                if (wordSelected)
                {
                    if (CheckFirstLevel)
                    {
                        DoFirstLevelCheck();
                    }
                }

                if (wordSelected)
                {
                    if (CheckSecondLevel)
                    {
                        DoSecondLevelCheck();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Round-one check, run when the second of a gap and a button is chosen; unlike round two it
    /// does not lock clicks before checking.
    /// </summary>
    void DoFirstLevelCheck()
    {
        int RequiredIndex = btnIndex;
        ObjectSequence targetLetter = MissingLetterSequence[targetIndex].transform.GetChild(1).GetComponent<ObjectSequence>();
        int MissingWordIndex = (int)targetLetter.CurrentChildIndex;

        if (RequiredIndex == MissingWordIndex)
        {
            CorrectedIndex++;
            Debug.Log("Good!");

            sManager.Play(goodFXClip);

            Instantiate(StarsFX, targetLetter.transform.position, Quaternion.identity);

            // Hides the blank (child 0) and scales the answer (child 1) up to full size, which
            // reveals the missing letters.
            MissingLetterSequence[targetIndex].transform.GetChild(0).gameObject.SetActive(false);
            targetLetter.transform.DOScale(1f, 0.2f).SetEase(Ease.OutBounce);


            MissingLetterSequence[targetIndex].GetComponent<BoxCollider2D>().enabled = false;
            Buttons[btnIndex].transform.DOScale(1f, 0.2f).SetEase(Ease.OutBack).SetDelay(0.3f);

            btnSelected = false;
            wordSelected = false;


            lastTarget.transform.DOScale(1f, 0.3f).SetDelay(0.3f);

            // Finishing round one switches the check flags, hides and repositions the words after
            // one second, then runs DoStart at 1.2 seconds; DoStart must come after the reset, or
            // the coroutine would hide the new round's words.
            if (CorrectedIndex >= MaxIndex)
            {
                canClick = false;
                LevelIndex++;
                CorrectedIndex = 0;
                CheckFirstLevel = false;
                CheckSecondLevel = true;

                Debug.Log("END FIRST LEVEL!!!, LOAD NEXT...");

                StartCoroutine(RessetWords());

                Invoke("DoStart", 1.2f);

            }
        }
        else
        {
            btnSelected = false;
            wordSelected = false;
            Buttons[btnIndex].transform.DOScale(1f, 0.2f).SetEase(Ease.OutBack).SetDelay(0.3f);
            Debug.Log("Bad!");
            lastTarget.transform.DOScale(1f, 0.3f).SetDelay(0.3f);


            sManager.Play(badFXClip);

            if (lifeHud.decreaseLifes() <= 0)
            {
                die((int)FeedbackType.Die);
                return;
            }
        }
    }

    Vector3[] WordsInitPosition;

    /// <summary>
    /// Waits one second so the last match effects can play before the words are hidden and returned
    /// to their start positions.
    /// </summary>
    IEnumerator RessetWords()
    {
        yield return new WaitForSeconds(1);
        for (int a = 0; a < Words.Length; a++)
        {
            Words[a].gameObject.SetActive(false);
            Words[a].transform.position = WordsInitPosition[a];
        }
    }
    /// <summary>
    /// Enlarges the chosen button and shrinks the previously chosen one, for example picking button
    /// 2 then 4 grows 4 and returns 2 to normal size.
    /// </summary>
    void ButtonTransform(int index)
    {
        Buttons[index].transform.DOScale(1.05f, 0.3f).SetEase(Ease.OutBack);
        if (index != lastIndex)
        {
            Buttons[lastIndex].transform.DOScale(1f, 0.2f).SetEase(Ease.OutBack);
        }
        lastIndex = index;

    }

    GameObject lastTarget;
    GameObject lastWordTarget;

    /// <summary>
    /// Highlights the clicked word and shrinks the previous one; on the first use lastTarget is set
    /// to the target, so nothing is shrunk and a null lastTarget is never touched.
    /// </summary>
    void WordTrasnform(GameObject target)
    {
        target.transform.DOScale(1.05f, 0.3f);
        if (firsUse)
        {
            lastTarget = target;
            firsUse = false;
        }
        if (target != lastTarget)
        {
            lastTarget.transform.DOScale(1f, 0.3f);
        }
        lastTarget = target;
    }

    /// <summary>
    /// Works like WordTrasnform but scales the gap's placeholder (child 0 of the parent) and tracks
    /// its own last target and first-click flag, so the two kinds of highlight do not interfere.
    /// </summary>
    void MultipliWordTransorm(GameObject target)
    {
        target.transform.parent.transform.GetChild(0).transform.DOScale(1.05f, 0.3f);
        if (HasFirstClick)
        {
            lastWordTarget = target;
            HasFirstClick = false;
        }
        if(target != lastWordTarget)
        {
            lastWordTarget.transform.parent.transform.GetChild(0).transform.DOScale(1f, 0.3f);
        }
        lastWordTarget = target;
    }

    /// <summary>
    /// Counts single-gap words placed in round two and is not reset by DoStart.
    /// </summary>
    int singleGapWords;

    private bool HasFirstClick = true;

    SoundManager sManager;

    /// <summary>
    /// Handles returned by addSound in Start, which Play takes in place of the raw AudioClips.
    /// </summary>
    SoundClip clickFXClip;
    SoundClip goodFXClip;
    SoundClip badFXClip;
}

/*
 * Runs a letter-matching game over rows of sentences. Each round shows one randomly chosen
 * sentence variant per row, with hidden-letter slots, and slides the rows in. The player selects a
 * slot and a symbol button in either order. Once both are selected, CheckAnswer compares their
 * SnailIndex.simbol strings. A match places the symbol on the slot and slides a row away when its
 * count reaches that variant's MaxHiddenLettersIndex. When every slot is filled, the next round
 * starts, or the game ends after ToAsk rounds. A mismatch costs a life.
 */
using DG.Tweening;
using EduUtils.Events;
using EduUtils.GameUtil;
using EduUtils.Interface;
using EduUtils.Sound;
using EduUtils.Visual;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SnailWordGame : MainGameScript
{
    public LifeHUD lifeHud;

    public AudioClip GoodFX, BadFX, ClickFX;

    public ObjectSequence[] Sentences;

    public GameObject[] Buttons;

    /// <summary>
    /// Never cleared, so a sentence variant index is used at most once per game.
    /// </summary>
    List<int> UsedNumbers = new List<int>();

    Randomizer SnailSentenceRandom;

    public ParticleSystemCleaner StarsFX;

    public ObjectSequence SimbolPrefab;

    Randomizer SnailRandom;

    int sentenceIndex;

    bool selectedButton, selectedSnail;

    int targetIndex;

    GameObject Snail;

    /// <summary>
    /// Correct matches in the current round; the round ends when it reaches EmptySnails.Count.
    /// </summary>
    int SimbolIndex;

    public bool CanClick = true;

    [ReadOnly]
    public int Asked;

    public int ToAsk;

    SoundManager sManager;

    SoundClip goodFXClip, badFXClip, clickFXClip;

    int snailIndex;

    List<GameObject> EmptySnails = new List<GameObject>();

    int lastTargetIndex;

    /// <summary>
    /// Captured once in Start so each round can put the rows back before they slide in again.
    /// </summary>
    Vector3[] SnailInitialPositions;

    GameObject lasTarget;

    List<GameObject> SpawnedSimbols = new List<GameObject>();

    bool firstUse = true;

    /// <summary>
    /// Correct matches per row: upIndex for rows whose SentenceIndex is 0, downIndex for the
    /// others.
    /// </summary>
    public int upIndex, downIndex;

    void Start()
    {
        SoundManager.reset();
        sManager = SoundManager.getInstance();
        goodFXClip = sManager.addSound(GoodFX, "SFX");
        badFXClip = sManager.addSound(BadFX, "SFX");
        clickFXClip = sManager.addSound(ClickFX, "SFX");

        SnailInitialPositions = new Vector3[Sentences.Length];
        for (int i = 0; i < Sentences.Length; i++)
        {
            SnailInitialPositions[i] = Sentences[i].transform.position;
        }

        SnailSentenceRandom = new Randomizer(0, 12, true);
        SnailRandom = new Randomizer(0, 1, true);

        foreach (GameObject Button in Buttons)
        {
            // Buttons are wired once here; slots are wired anew in each round by DoStart.
            Button.GetOrAddComponent<MouseEventSystem>().MouseEvent += ButtonHasClicked;
        }
        DoStart();
    }

    void DoStart()
    {
        upIndex = 0;
        downIndex = 0;
        // Clears the symbols placed during the previous round.
        foreach (GameObject simbol in SpawnedSimbols)
        {
            Destroy(simbol);
        }

        for (int i = 0; i < Sentences.Length; i++)
        {
            Sentences[i].transform.position = SnailInitialPositions[i];
            snailIndex = SnailRandom.getRandom();
            // Draws until an index not yet in UsedNumbers turns up.
            do
            {
                sentenceIndex = SnailSentenceRandom.getRandom();
            } while (UsedNumbers.Contains(sentenceIndex));
            UsedNumbers.Add(sentenceIndex);
            Sentences[i].setCurrentChildIndex(sentenceIndex);

            // Every child's first child gets the same snailIndex variant, but only children
            // carrying SnailIndex become clickable slots.
            for (int j = 0; j < Sentences[i].CurrentChild.transform.childCount; j++)
            {
                if (Sentences[i].CurrentChild.transform.GetChild(j).transform.GetComponent<SnailIndex>() != null)
                {
                    EmptySnails.Add(Sentences[i].CurrentChild.transform.GetChild(j).gameObject);
                }
                Sentences[i].CurrentChild.transform.GetChild(j).transform.GetChild(0).GetComponent<ObjectSequence>().setCurrentChildIndex(snailIndex);
            }
        }
        CanClick = true;
        foreach (GameObject emptySnail in EmptySnails)
        {
            emptySnail.GetOrAddComponent<MouseEventSystem>().MouseEvent += SnailHasClicked;
        }
        // Makes the first selection in the round seed lasTarget, so PancardTransform never scales
        // a null target.
        firstUse = true;
        StartCoroutine(DisplaySnails());
    }

    /// <summary>
    /// Slides the rows to x 0 one by one, each over 1 s and started 0.2 s apart.
    /// </summary>
    IEnumerator DisplaySnails()
    {
        yield return new WaitForSeconds(0.2f);
        for (int i = 0; i < Sentences.Length; i++)
        {
            Sentences[i].transform.DOMoveX(0, 1, false);
            yield return new WaitForSeconds(0.2f);
        }
    }

    /// <summary>
    /// Only MOUSE_DOWN selects a slot. The answer is checked only when a button is already
    /// selected, so the order of the two clicks does not matter.
    /// </summary>
    void SnailHasClicked(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.MOUSE_DOWN)
        {
            if (CanClick)
            {
                sManager.Play(clickFXClip);
                PancardTransform(target);
                Snail = target;
                selectedSnail = true;
                if (selectedButton)
                {
                    CheckAnswer();
                }
            }
        }
    }

    void ButtonHasClicked(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.MOUSE_DOWN)
        {
            if (CanClick)
            {
                // The button's position in Buttons also picks the SimbolPrefab child shown on a
                // match, so the two orders must agree.
                targetIndex = System.Array.IndexOf(Buttons, target);
                sManager.Play(clickFXClip);
                ButtonTransform();
                selectedButton = true;
                if (selectedSnail)
                {
                    CheckAnswer();
                }
            }
        }
    }

    /// <summary>
    /// Both transforms have just run, so lasTarget is Snail and lastTargetIndex is targetIndex;
    /// scaling them back to 1 clears the highlight.
    /// </summary>
    void CheckAnswer()
    {
        SnailIndex snailSimbolIndex = Snail.GetComponent<SnailIndex>();
        SnailIndex buttonSimbolIndex = Buttons[targetIndex].GetComponent<SnailIndex>();
        string s1 = snailSimbolIndex.simbol;
        string s2 = buttonSimbolIndex.simbol;
        if (s1.Equals(s2))
        {
            Debug.Log("GOOD!");
            // The slot's grandparent carries the row index that decides which counter advances.
            if (Snail.transform.parent.transform.parent.GetComponent<SentenceIndex>().index == 0)
            {
                upIndex++;
            }
            else
            {
                downIndex++;
            }
            lasTarget.transform.DOScale(1f, 0.3f).SetDelay(0.3f);
            Snail.GetComponent<BoxCollider2D>().enabled = false;
            sManager.Play(goodFXClip);
            Buttons[lastTargetIndex].transform.DOScale(1f, 0.2f).SetDelay(0.3f);
            SimbolIndex++;

            // Parenting the symbol to the slot makes it move with its row when the row slides
            // away.
            ObjectSequence newSimbol = Instantiate(SimbolPrefab, Snail.transform.position, Quaternion.identity);
            newSimbol.setCurrentChildIndex(targetIndex);
            newSimbol.transform.parent = Snail.transform;
            SpawnedSimbols.Add(newSimbol.gameObject);

            Instantiate(StarsFX, Snail.transform.position, Quaternion.identity);

            selectedButton = false;
            selectedSnail = false;

            // Each counter is tested against its own sentence's hidden-letter limit.
            if (upIndex >= Sentences[0].CurrentChild.GetComponent<MaxHiddenLettersIndex>().maxIndex)
            {
                Sentences[0].transform.DOMoveX(-21, 1, false).SetDelay(0.5f).SetEase(Ease.InOutBack);
            }
            if (downIndex >= Sentences[1].CurrentChild.GetComponent<MaxHiddenLettersIndex>().maxIndex)
            {
                Sentences[1].transform.DOMoveX(-21, 1, false).SetDelay(0.5f).SetEase(Ease.InOutBack);
            }
            // Clearing EmptySnails lets the next DoStart refill it. DoStart and DoEndGame are
            // reached through Invoke by name, so renaming either breaks the flow.
            if (SimbolIndex >= EmptySnails.Count)
            {
                CanClick = false;
                Asked++;
                SimbolIndex = 0;
                EmptySnails.Clear();
                if (Asked >= ToAsk)
                {
                    Invoke("DoEndGame", 2);
                }
                else
                {
                    Invoke("DoStart", 1.5f);
                }
            }
        }
        else
        {
            // Both selections are reset, so the player has to pick a slot and a button again.
            selectedButton = false;
            selectedSnail = false;
            sManager.Play(badFXClip);

            if (lifeHud.decreaseLifes() <= 0)
            {
                Debug.Log("END GAME BAD!");
                die((int)FeedbackType.Die);
                return;
            }
            Debug.Log("BAD!");
            lasTarget.transform.DOScale(1f, 0.3f).SetDelay(0.3f);
            Buttons[lastTargetIndex].transform.DOScale(1f, 0.2f).SetDelay(0.3f);
        }
    }

    void DoEndGame()
    {
        CanClick = false;
        Debug.Log("END GAME GOOD!");
        die((int)FeedbackType.Good);
    }

    /// <summary>
    /// Waits 0.2 s, then slides the given row to x -21.
    /// </summary>
    IEnumerator UndisplaySnails(int index)
    {
        yield return new WaitForSeconds(0.2f);
        Sentences[index].transform.DOMoveX(-21, 1, false);
    }

    /// <summary>
    /// Enlarges the chosen button and shrinks the previous one unless it is the same;
    /// lastTargetIndex starts at 0.
    /// </summary>
    void ButtonTransform()
    {
        Buttons[targetIndex].transform.DOScale(1.1f, 0.3f);
        if (targetIndex != lastTargetIndex)
        {
            Buttons[lastTargetIndex].transform.DOScale(1f, 0.2f);
        }
        lastTargetIndex = targetIndex;
    }

    /// <summary>
    /// Works like ButtonTransform for slots, with firstUse seeding lasTarget on the first pick of a
    /// round.
    /// </summary>
    void PancardTransform(GameObject target)
    {
        target.transform.DOScale(1.05f, 0.3f);
        if(firstUse)
        {
            lasTarget = target;
            firstUse = false;
        }
        if (target != lasTarget)
        {
            lasTarget.transform.DOScale(1f, 0.3f);
        }
        lasTarget = target;
    }
}

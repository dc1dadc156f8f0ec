/*
 * Runs a syllable-counting round: a word picture is shown and the child pops the balloon whose
 * position gives the word's syllable count. putQ chooses a word, resets the balloons to their
 * bottom positions and tweens them up. doBaloonClick compares the clicked balloon with the count
 * taken from the word's name. A correct choice flies that balloon to the top, and waitForAllTweens
 * starts the next question once every tween has finished. A wrong choice removes the balloon and
 * costs a life.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using EduUtils.Events;
using EduUtils.GameUtil;
using EduUtils.Interface;
using EduUtils.Sound;
using EduUtils.Visual;
using UnityEngine;

public class OwlSylabelCounter : MainGameScript
{
    public AudioClip goodFX;
    public AudioClip badFX;

    public LifeHUD lifeHud;

    public ObjectSequence owl;
    public ObjectSequence words;
    public GameObject[] baloons;
    public Transform[] bottomPositions;
    public Transform[] middlePositions;
    public Transform[] topPositions;
    public ParticleSystemEvent badEffectPrefab;

    public int toAsk = 6;

    private Randomizer wordRandom;

    private bool canClick;
    /// <summary>
    /// Holds the syllable count of the current word, not its index, so the next word can be
    /// required to have a different count.
    /// </summary>
    private int lastAsked = -1;

    /// <summary>
    /// Indices of the words already asked. Its size decides when the round ends.
    /// </summary>
    private List<int> asked = new List<int>();
    /// <summary>
    /// Balloon indices already penalised for the current word, so each wrong balloon costs at most
    /// one life.
    /// </summary>
    private List<int> badClicks;

    private SoundManager sManager;
    private SoundClip goodFXClip;
    private SoundClip badFXClip;

    private TimeCalculator tCalc = new TimeCalculator(1.0f, 0.1f);

    // Start is called before the first frame update
    private void Start()
    {
        SoundManager.reset();
        sManager = SoundManager.getInstance();

        goodFXClip = sManager.addSound(goodFX, "SFX");
        badFXClip = sManager.addSound(badFX, "SFX");

        wordRandom = new Randomizer(words.children, false);
        foreach (GameObject gm in baloons)
        {
            gm.AddComponent<MouseEventSystem>().MouseEvent += doBaloonClick;
        }

        putQ();
    }

    private void doBaloonClick(GameObject target, MouseEventType type)
    {
        // Clicks on a balloon that is still tweening are ignored.
        if (type == MouseEventType.MOUSE_DOWN && canClick && !DG.Tweening.DOTween.IsTweening(target.transform))
        {
            int index = Array.IndexOf(baloons, target);
            // Balloon i stands for i + 1 syllables. For a word whose name starts with '3', only
            // balloon index 2 is correct.
            if (index + 1 == getCount(words.CurrentChild.name))
            {
                canClick = false;
                for (int i = 0; i < baloons.Length; i++)
                {
                    if (i == index)
                    {
                        //winner moving
                        float time = tCalc.calcTime(middlePositions[i].position, topPositions[i].position);
                        baloons[i].transform.DOMove(topPositions[i].position, time).SetEase(Ease.Linear);
                    }
                    else
                    {
                        baloons[i].SetActive(false);
                        Instantiate(badEffectPrefab, baloons[i].transform.position, Quaternion.identity);
                    }
                }

                // The owl shows frame 2 on success and frame 1 after a wrong click, and putQ
                // restores frame 0.
                owl.setCurrentChildIndex(2);
                StartCoroutine(waitForAllTweens());

                Debug.Log("good click");
                sManager.Play(goodFXClip);
            }
            else
            {
                if (!badClicks.Contains(index))
                {
                    owl.setCurrentChildIndex(1);
                    badClicks.Add(index);
                    Debug.Log("bad click");
                    sManager.Play(badFXClip);

                    //count bad clicks if 0 don't do the tween killing thing
                    if (lifeHud.decreaseLifes() <= 0)
                    {
                        canClick = false;
                        // Stops any running waitForAllTweens, so no new question follows the end
                        // of the game.
                        StopAllCoroutines();
                        die((int)FeedbackType.Die);
                    }
                    else
                    {
                        target.SetActive(false);
                        Instantiate(badEffectPrefab, target.transform.position, Quaternion.identity);
                    }
                }
            }
        }
    }

    private IEnumerator waitForAllTweens()
    {
        bool good = false;
        // Polls every frame until no balloon is tweening, then waits half a second before asking
        // again.
        while (!good)
        {
            good = true;
            foreach (GameObject gm in baloons)
            {
                if (good && DG.Tweening.DOTween.IsTweening(gm.transform))
                {
                    good = false;
                }
            }

            if (!good)
            {
                yield return new WaitForEndOfFrame();
            }
        }

        yield return new WaitForSeconds(0.5f);
        putQ();
    }

    private void putQ()
    {
        // With toAsk = 6 the round ends on the seventh call, after six words have been asked.
        if (asked.Count >= toAsk)
        {
            canClick = false;
            Debug.Log("end game good!");
            die((int)FeedbackType.Good);
            return;
        }

        owl.setCurrentChildIndex(0);
        badClicks = new List<int>();
        int ind = -1;
        // ind starts at -1, which isGoodIndex rejects, so at least one draw is made. The loop only
        // ends once it draws an unasked word whose count differs from the previous one.
        while (!isGoodIndex(ind))
        {
            ind = wordRandom.getRandom(true);
        }

        words.setCurrentChildIndex(ind);
        for (int i = 0; i < baloons.Length; i++)
        {
            baloons[i].transform.position = bottomPositions[i].position;
            baloons[i].SetActive(true);
            float time = tCalc.calcTime(bottomPositions[i].position, middlePositions[i].position);
            // Each balloon's tween completion sets canClick, so clicking opens as soon as the
            // first balloon reaches its middle position.
            baloons[i].transform.DOMove(middlePositions[i].position, time).SetEase(Ease.Linear)
                .OnComplete(() => { canClick = true; });
        }

        Debug.Log(words.CurrentChild.name[0].ToString());
        asked.Add(ind);
        lastAsked = getCount(words.CurrentChild.name);
    }

    private bool isGoodIndex(int index)
    {
        if (index == -1)
        {
            return false;
        }

        return getCount(words.children[index].name) != lastAsked && !asked.Contains(index);
    }

    private int getCount(string name)
    {
        // The first character of the name must be a digit, because Int32.Parse throws otherwise.
        return Int32.Parse(name[0].ToString());
    }
}

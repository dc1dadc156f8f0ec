/*
 * Runs rounds of a word game built on four letter groups. PutQ picks a target group, fills two
 * drawn word slots with words containing it and every other slot with a word lacking it, and
 * queues one group per slot. SetLacatGroup shows the queued groups one at a time, and
 * WordHasClicked accepts a word whose name contains the shown group, then schedules the next group
 * or the round's end. DoEndGame counts rounds up to ToAsk, and a wrong click costs a life.
 */
using EduUtils.Events;
using EduUtils.GameUtil;
using EduUtils.Interface;
using EduUtils.Sound;
using EduUtils.Visual;
using System.Collections.Generic;
using UnityEngine;

public class WordSubStringGame : MainGameScript
{
    public LifeHUD lifeHud;

    public AudioClip GoodFX, BadFX;
    public ObjectSequence[] Words;
    private Randomizer WordRandom;
    private Randomizer GetTwoRandomWords;
    /// <summary>
    /// Word names are lower-cased before matching, so these must stay lower case; SetLacatGroup's
    /// switch has a case for each.
    /// </summary>
    private string[] LetterGroups = new string[] { "che", "chi", "ghe", "ghi" };
    private List<string> ThisWord = new List<string>();

    private List<int> UsedIndexes = new List<int>();
    private List<string> UsedStrings = new List<string>();
    public ObjectSequence TypeSequence;
    /// <summary>
    /// Groups still to ask this round: the target twice, then one per slot not drawn for it; each
    /// SetLacatGroup call removes one.
    /// </summary>
    private List<string> LacatLetters = new List<string>();
    private ObjectSequence[] LacatLetterSequence;
    public ParticleSystemCleaner StarsFX;
    private int WordIndex;
    private int groupIndex;
    private int wIndex;

    // STRINGS
    private string WordStringName;

    private string NeededString;
    private string lastString;

    // LACAT
    private int lacatIndex;
    private string lacatString;

    [ReadOnly] public int Asked;

    public int ToAsk;
    private int colorIndex;

    public bool canClick = true;

    private List<GameObject> ClickedObjects = new List<GameObject>();
    SoundManager sManager;
    SoundClip goodFXClip;
    SoundClip badFXClip;

    public int x;

    private void Start()
    {
        SoundManager.reset();
        sManager = SoundManager.getInstance();
        goodFXClip = sManager.addSound(GoodFX, "SFX");
        badFXClip = sManager.addSound(BadFX, "SFX");


        WordRandom = new Randomizer(0, 44, true);
        GetTwoRandomWords = new Randomizer(0, Words.Length - 1, true);
        foreach (ObjectSequence word in Words)
        {
            word.gameObject.GetOrAddComponent<SequenceMouseEvent>().MouseEvent += WordHasClicked;
        }
        PutQ();
    }

    private int idx;
    private void PutQ()
    {
        idx = 0;
        LacatLetters.Clear();
        UsedStrings.Clear();
        UsedIndexes.Clear();
        ThisWord.Clear();

        // Integer Random.Range excludes the upper bound, so any of the four groups can be the
        // target.
        groupIndex = Random.Range(0, LetterGroups.Length);

        ThisWord.Add(LetterGroups[groupIndex].ToLower());

        for (int i = 0; i < 2; i++)
        {
            wIndex = GetTwoRandomWords.getRandom(false);

            do
            {
                WordIndex = WordRandom.getRandom(false);
                Words[wIndex].setCurrentChildIndex(WordIndex);
                WordStringName = Words[wIndex].CurrentChild.name.ToLower();
                NeededString = LetterGroups[groupIndex].ToLower();
            } while (!Exist(WordStringName, NeededString));

            Words[wIndex].setCurrentChildIndex(WordIndex);
            UsedIndexes.Add(wIndex);
            LacatLetters.Add(NeededString);
        }

        for (int i = 0; i < Words.Length; i++)
        {
            if (!UsedIndexes.Contains(i))
            {
                // Other slots redraw until the word lacks the target group and its group is not
                // used by an earlier slot, so no two of them share a group.
                do
                {
                    WordIndex = WordRandom.getRandom(false);
                    Words[i].setCurrentChildIndex(WordIndex);
                    WordStringName = Words[i].CurrentChild.name.ToLower();
                    NeededString = LetterGroups[groupIndex].ToLower();

                    // lastString ends as the last group, in LetterGroups order, found in the name;
                    // a name with none leaves the previous value.
                    for (int k = 0; k < LetterGroups.Length; k++)
                    {
                        if (WordStringName.Contains(LetterGroups[k]))
                            lastString = LetterGroups[k].ToLower();
                    }
                } while (WordStringName.Contains(NeededString) || UsedStrings.Contains(lastString));



                UsedStrings.Add(lastString);

                LacatLetters.Add(lastString);
            }

            // Re-shows child 0, which a correct click hid in an earlier round, and re-enables the
            // collider.
            Words[i].CurrentChild.transform.GetChild(0).gameObject.SetActive(true);

            Words[i].GetComponent<BoxCollider2D>().enabled = true;
        }

        SetLacatGroup();
        ClickedObjects.Clear();
    }

    private bool Exist(string wordString, string NeededString)
    {
        return wordString.Contains(NeededString);
    }

    /// <summary>
    /// PutQ calls this, and WordHasClicked invokes it by name after a correct answer.
    /// </summary>
    private void SetLacatGroup()
    {
        canClick = true;
        // Picks the group shown next from those still pending, then removes it.
        lacatIndex = Random.Range(0, LacatLetters.Count);
        lacatString = LacatLetters[lacatIndex];

        // Each group selects its own TypeSequence child: chi 0, ghe 1, che 2, ghi 3.
        switch (lacatString)
        {
            case "ghe":
                Debug.Log("Enter ghe");
                TypeSequence.setCurrentChildIndex(1);
                break;

            case "chi":
                Debug.Log("Enter chi");
                TypeSequence.setCurrentChildIndex(0);
                break;

            case "che":
                Debug.Log("Enter che");
                TypeSequence.setCurrentChildIndex(2);
                break;

            case "ghi":
                Debug.Log("Enter Ghi");
                TypeSequence.setCurrentChildIndex(3);
                break;
        }

        // Each child of the shown type is one letter position; below, position i shows its child
        // named after letter i, so the type needs at least as many positions as the group has
        // letters.
        LacatLetterSequence = new ObjectSequence[TypeSequence.CurrentChild.transform.childCount];

        for (int i = 0; i < LacatLetterSequence.Length; i++)
        {
            LacatLetterSequence[i] = TypeSequence.CurrentChild.transform.GetChild(i).GetComponent<ObjectSequence>();
        }

        for (int i = 0; i < lacatString.Length; i++)
        {
            for (int k = 0; k < LacatLetterSequence[i].transform.childCount; k++)
            {
                if (lacatString[i].ToString() == LacatLetterSequence[i].transform.GetChild(k).name)
                {
                    LacatLetterSequence[i].setCurrentChildIndex(k);
                }
            }
        }

        // One entry is removed, so a group listed twice is asked twice.
        LacatLetters.Remove(LacatLetters[lacatIndex]);
        // Colliders turned off by a wrong click come back for the new group; words already found
        // stay off.
        for (int i = 0; i < Words.Length; i++)
        {
            if (!ClickedObjects.Contains(Words[i].gameObject))
            {
                Words[i].gameObject.GetComponent<BoxCollider2D>().enabled = true;
            }
        }
    }

    /// <summary>
    /// canClick stays off from a correct answer until SetLacatGroup runs, and comes back at once
    /// after a wrong one.
    /// </summary>
    private void WordHasClicked(ObjectSequence target, EduUtils.Events.MouseEventType type)
    {
        if (type == EduUtils.Events.MouseEventType.MOUSE_DOWN)
        {
            if (canClick)
            {
                string WordName = target.CurrentChild.name.ToLower();

                canClick = false;

                if (WordName.Contains(lacatString))
                {
                    Debug.Log("Good!");
                    sManager.Play(goodFXClip);
                    Instantiate(StarsFX, target.transform.position, Quaternion.identity);
                    target.CurrentChild.transform.GetChild(0).gameObject.SetActive(false);
                    target.GetComponent<BoxCollider2D>().enabled = false;
                    ClickedObjects.Add(target.gameObject);

                    if (LacatLetters.Count != 0)
                    {
                        idx++;
                        // Invoke calls by method name, so renaming SetLacatGroup, DoEndGame or
                        // PutQ breaks these delayed calls.
                        Invoke("SetLacatGroup", 1);
                    }

                    else
                    {
                        Invoke("DoEndGame", 1);
                        return;
                    }
                }
                else
                {
                    canClick = true;
                    sManager.Play(badFXClip);
                    if (lifeHud.decreaseLifes() <= 0)
                    {
                        die((int)FeedbackType.Neutral);
                        return;
                    }
                    // The wrong word stays unclickable until the next group is shown.
                    target.GetComponent<BoxCollider2D>().enabled = false;
                    Debug.Log("Bad!");
                }
            }
        }
    }

    /// <summary>
    /// Counts a finished round and either ends the game or builds the next round after one second,
    /// with clicks off in between.
    /// </summary>
    private void DoEndGame()
    {
        Asked++;
        canClick = false;
        if (Asked >= ToAsk)
        {
            Debug.Log("END GAME GOOD!");
            canClick = false;
            die((int)FeedbackType.Good);
        }
        else
        {
            Invoke("PutQ", 1f);
        }
    }
}

/*
 * Runs a spelling game in which a word is laid out one letter per leaf and every m or n is hidden
 * for the player to supply. Start hooks the answer buttons and calls PutQ, which picks an unused
 * word, spawns its letters and hooks the leaves that hide a letter. While lvlIndex is 4 or lower,
 * ButtonClick judges a single button press. Above 4, a leaf and a button must both be picked, in
 * either order, and Check then judges the pair. Correct answers lead back to PutQ after a second,
 * and two finished higher-mode words end the game with a good result.
 */
using System.Collections.Generic;
using EduUtils.Common;
using EduUtils.Events;
using EduUtils.GameUtil;
using EduUtils.Sound;
using EduUtils.Visual;
using UnityEngine;
using EduUtils.Interface;
using DG.Tweening;

public class LeavesAndWordsGame : MainGameScript
{
    #region public variables
    // Set Level
    public int lvlIndex = 4;
    public LifeHUD lifeHud;
    public AudioClip ClickFX;
    public AudioClip GoodFX;
    public AudioClip BadFX;
    public ObjectSequence Leaves;
    /// <summary>
    /// ObjectSequence of each leaf in the current leaf group, indexed by the letter's position in
    /// Word.
    /// </summary>
    private ObjectSequence[] LeavesSequence;
    public ParticleSystemCleaner StarsFX;
    /// <summary>
    /// Order matters: index 0 answers n and index 1 answers m, matching letterIndex.
    /// </summary>
    public GameObject[] Buttons;
    public ObjectSequence LetterSequence;
    /// <summary>
    /// Correct leaves found in the current higher-mode word; Check resets it to 0 when it reaches
    /// 2.
    /// </summary>
    public int idx;

    #endregion


    #region private variables

    private bool canClick = true;

    /// <summary>
    /// Each word holds exactly one m and no n, so a low-mode word hides one letter.
    /// </summary>
    private string[] M_Letters = new string[] { "împărat", "porumb", "timp", "îmbrăcat", "îmbujorat", "scump", "sâmbure", "limbă", "strâmb", "strâmt", "plimbare", "umbrelă", "cumpără", "îmbietor", "umplut" };
    /// <summary>
    /// Each word holds exactly one n and no m.
    /// </summary>
    private string[] N_Letters = new string[] { "undeva", "încă", "întors", "înapoi", "înot", "îndată", "cântec", "înverzit", "îndoit" };
    /// <summary>
    /// Each word holds exactly two letters that are m or n, which is what the idx &gt;= 2 test in
    /// Check relies on to finish a word.
    /// </summary>
    private string[] MN_Letters = new string[] { "întâmplare", "bomboană", "anotimp", "campion", "întins", "interesant", "înainte" };
    /// <summary>
    /// Compared with the names of letter children to find which letters to hide.
    /// </summary>
    private string N = "n";
    private string M = "m";
    private Randomizer GetRandomWord;
    /// <summary>
    /// Draws 0 or 1 to choose between M_Letters and N_Letters.
    /// </summary>
    private Randomizer ListRandom;

    // How much words I did
    private List<string> UsedWords = new List<string>();
    private int WordIndex;
    // Spawned letters
    private List<GameObject> SpawnedLetters = new List<GameObject>();
    // Position to spawn
    private Vector3 SpawnPosition;
    /// <summary>
    /// Taken off each letter's leaf-relative y after parenting, so letters sit lower on their leaf.
    /// </summary>
    public float yValue;
    //Leave index for object in Rendom
    private int LeaveIndex;
    /// <summary>
    /// Position within Buttons of the last pressed button.
    /// </summary>
    private int TargetIndex;
    //Current good or bad letter
    private int letterIndex;
    // Hidden Letter
    private GameObject HiddenLetter;
    // The leaf with the hidden letter
    private ObjectSequence BadLeaf;
    private ObjectSequence ThisTarget;

    private string Word;
    /// <summary>
    /// LeaveHasClicked and BtnHasClicked hold the two halves of a higher-mode answer; Check runs
    /// when the second one arrives.
    /// </summary>
    private bool LeaveHasClicked = false;
    private bool BtnHasClicked = false;
    private string btnString;
    private string leaveString;
    /// <summary>
    /// Button currently shown enlarged by BtnTransform.
    /// </summary>
    private int lastTargetIndex;
    /// <summary>
    /// Higher-mode words completed; reaching 2 ends the game.
    /// </summary>
    private int maxIndex;
    #endregion

    #region Sound Configuration
    //  daca vrem sa punem mai multe FX
    private SoundManager sManager;
    private SoundClip clickFXClip;
    private SoundClip goodFXClip;
    private SoundClip badFXClip;
    #endregion

    #region init
    // Use this for initialization
    void Start()
    {
        SoundManager.reset();
        sManager = SoundManager.getInstance();

        clickFXClip = sManager.addSound(ClickFX, SoundManager.SFX_CHANNEL);
        goodFXClip = sManager.addSound(GoodFX, SoundManager.SFX_CHANNEL);
        badFXClip = sManager.addSound(BadFX, SoundManager.SFX_CHANNEL);

        foreach (GameObject obj in Buttons)
        {
            obj.GetOrAddComponent<MouseEventSystem>().MouseEvent += ButtonClick;
        }
        ListRandom = new Randomizer(0, 1, true);

        PutQ();
    }
    #endregion


    private void PutQ()
    {
        Resset();
        // Only this word's m and n leaves answer: the last word's leaves are unhooked.
        foreach (Transform leaf in Leaves.CurrentChild.transform)
            leaf.gameObject.GetOrAddComponent<SequenceMouseEvent>().MouseEvent -= LeaveClicked;
        int indexRandom = ListRandom.getRandom();
        // Rebuilt for each word so its range matches the length of the chosen list.
        GetRandomWord = lvlIndex <= 4 ? (indexRandom == 0 ? new Randomizer(0,M_Letters.Length -1,true) : new Randomizer(0, N_Letters.Length - 1, true)) : new Randomizer(0, MN_Letters.Length - 1, true);

        // Redraws until the word is new for this game; UsedWords is never cleared.
        do
        {
            WordIndex = GetRandomWord.getRandom();
            if (lvlIndex <= 4)
            {
                Word = indexRandom == 0 ? M_Letters[WordIndex].ToLower() : N_Letters[WordIndex].ToLower();
            }
            else
            {
                Word = MN_Letters[WordIndex].ToLower();
            }
        } while (UsedWords.Contains(Word));

        UsedWords.Add(Word);

        // Generate the leaves and the word
        int WordNumber = Word.Length;

        // Picks the leaf group with one leaf per letter, LeaveIndex being length minus 4: timp (4
        // letters) uses group 0 and înverzit (8) uses group 4.
        switch (WordNumber)
        {
            case 4:
                LeaveIndex = 0;
                break;
            case 5:
                LeaveIndex = 1;
                break;
            case 6:
                LeaveIndex = 2;
                break;
            case 7:
                LeaveIndex = 3;
                break;
            case 8:
                LeaveIndex = 4;
                break;
            case 9:
                LeaveIndex = 5;
                break;
            case 10:
                LeaveIndex = 6;
                break;
        }
        Leaves.setCurrentChildIndex(LeaveIndex);
        LeavesSequence = new ObjectSequence[Word.Length];
        // The chosen group must have Word.Length leaves to fill this array.
        for (int i = 0; i < Leaves.CurrentChild.transform.childCount; i++)
        {
            LeavesSequence[i] = Leaves.CurrentChild.transform.GetChild(i).GetComponent<ObjectSequence>();
        }
        for (int i = 0; i < Word.Length; i++)
        {
            SpawnPosition = new Vector3(LeavesSequence[i].transform.position.x, LeavesSequence[i].transform.position.y, 0f);
            // One letter sequence per letter, placed on its leaf and kept in SpawnedLetters so
            // Resset can remove it.
            ObjectSequence Letters = Instantiate(LetterSequence, SpawnPosition, Quaternion.identity);
            SpawnedLetters.Add(Letters.gameObject);

            // Re-enables every leaf collider, since Check disables the leaves already answered.
            for (int j = 0; j < Leaves.CurrentChild.transform.childCount; j++)
            {
                Leaves.CurrentChild.transform.GetChild(j).GetComponent<PolygonCollider2D>().enabled = true;
            }

            // Shows the child named like the character, so the letter sequence needs a child for
            // every character a word uses.
            for (int j = 0; j < Letters.transform.childCount; j++)
            {
                if (Letters.transform.GetChild(j).name == Word[i].ToString())
                {
                    Letters.setCurrentChildIndex(j);
                    break;
                }
            }
            // An m or n becomes the question: its leaf is hooked and set to child 0, and the
            // letter is scaled to zero at once so it can grow back when answered.
            if (Letters.CurrentChild.name == N || Letters.CurrentChild.name == M)
            {
            
                LeavesSequence[i].gameObject.GetOrAddComponent<SequenceMouseEvent>().MouseEvent += LeaveClicked;

                LeavesSequence[i].setCurrentChildIndex(0);

                Letters.CurrentChild.transform.DOScale(0f,0f);

                HiddenLetter = Letters.CurrentChild.gameObject;
                BadLeaf = LeavesSequence[i];

                // Only low mode sets letterIndex here; in higher mode Check derives it from the
                // clicked leaf's letter.
                if (lvlIndex <= 4)
                {
                    switch (Letters.CurrentChild.name)
                    {
                        case "n":
                            letterIndex = 0;
                            break;
                        case "m":
                            letterIndex = 1;
                            break;
                        default:
                            return;
                    }
                }

            }
            // Assigning parent keeps the world position, so localPosition.y is the offset from the
            // leaf child before yValue is taken off, while x and z are reset to centre the letter
            // on it.
            Letters.transform.parent = LeavesSequence[i].CurrentChild.transform;
            Letters.transform.localPosition = new Vector3(0, Letters.transform.localPosition.y - yValue, 0);
        }

        // Re-enables buttons that a wrong low-mode guess disabled.
        foreach (GameObject obj in Buttons)
        {
            obj.GetComponent<CircleCollider2D>().enabled = true;
        }

        canClick = true;
        BtnHasClicked = false;
        LeaveHasClicked = false;

    }

    private void Resset()
    {
        foreach (GameObject obj in SpawnedLetters)
        {
            Destroy(obj);
        }
        // Destroyed apart from SpawnedLetters because a correct low-mode answer moves it out of
        // its spawned letter sequence.
        Destroy(HiddenLetter);

    }

    /// <summary>
    /// When we click on the leaves
    /// </summary>
    /// <param name="target"></param>
    /// <param name="type"></param>
    private void LeaveClicked(ObjectSequence target, MouseEventType type)
    {
        // Leaf clicks count only in higher mode; the leaf is remembered and Check runs if a button
        // was already pressed.
        if (type == MouseEventType.MOUSE_DOWN && canClick && lvlIndex > 4)
        {
            
            sManager.Play(clickFXClip);
            ThisTarget = target;
            LeaveHasClicked = true;
            if (BtnHasClicked)
            {
                Check();

            }
        }
    }

    /// <summary>
    /// When we click on the buttons
    /// </summary>
    /// <param name="target"></param>
    /// <param name="type"></param>
    private void ButtonClick(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.MOUSE_DOWN && canClick)
        {
            TargetIndex = System.Array.IndexOf(Buttons, target);

            // In higher mode the button is enlarged and remembered, and Check runs once a leaf has
            // also been picked.
            if (lvlIndex > 4)
            {
    
                BtnTransform();
                sManager.Play(clickFXClip);
                BtnHasClicked = true;
                if (LeaveHasClicked)
                {
                    Check();

                }

            }
            else
            {
                if (TargetIndex == letterIndex)
                {
                    // From the default 4, one correct answer moves the next PutQ to MN_Letters and
                    // leaf-plus-button answers.
                    lvlIndex++;

                    // Clicks stay blocked until PutQ reopens them a second later.
                    canClick = false;
                    Debug.Log("Good!");

                    Instantiate(StarsFX, HiddenLetter.transform.position, Quaternion.identity);
                    sManager.Play(goodFXClip);
                    HiddenLetter.transform.DOScale(1, 0.2f);
                    BadLeaf.setCurrentChildIndex(1);
                    // The leaf shows child 1 and the letter moves under the leaf itself, leaving
                    // the spawned letter sequence behind on child 0.
                    HiddenLetter.transform.parent = BadLeaf.transform;
                    Invoke("PutQ", 1f);
                }
                else
                {
                    sManager.Play(badFXClip);
                    Debug.Log("Bad!");
                    // The wrong button stays disabled until PutQ re-enables the buttons, leaving
                    // only the other choice for this word.
                    target.GetComponent<CircleCollider2D>().enabled = false;
                    canClick = true;
                    if (lifeHud.decreaseLifes() <= 0)
                    {
                        die((int)FeedbackType.Die);
                    }
                }
            }
        }
    }

    /// <summary>
    /// The clicked leaf's first grandchild is the letter sequence PutQ parented to it, and its
    /// shown letter decides whether button 0 (n) or button 1 (m) is right.
    /// </summary>
    void Check()
    {
        GameObject ObjToMove;
        GameObject CurrentChild = ThisTarget.CurrentChild.transform.GetChild(0).gameObject;
        ObjToMove = ThisTarget.CurrentChild.transform.GetChild(0).GetComponent<ObjectSequence>().CurrentChild.gameObject;

        if (ThisTarget.CurrentChild.transform.GetChild(0).GetComponent<ObjectSequence>().CurrentChild.name.ToLower() == N)
        {
            letterIndex = 0;
        }
        else
        {
            // Any letter other than n counts as m; only m and n leaves are hooked to LeaveClicked.
            letterIndex = 1;
        }

        if (letterIndex == TargetIndex)
        {
          //  level flow al jocului cand se termina fiecare nivel din joc
            Debug.Log("Good!");

            Instantiate(StarsFX, ThisTarget.transform.position, Quaternion.identity);
            // Disabling the leaf's collider stops the same letter from being scored twice.
            ThisTarget.transform.GetComponent<PolygonCollider2D>().enabled = false;
            idx++;

            sManager.Play(goodFXClip);
            ObjToMove.transform.DOScale(1, 0.2f);
            Buttons[lastTargetIndex].transform.DOScale(1f, 0.2f);
            ThisTarget.setCurrentChildIndex(1);

            // CurrentChild was read before the leaf switched, so this moves the letter sequence
            // under the leaf's new child 1.
            CurrentChild.transform.parent = ThisTarget.CurrentChild.transform;

            BtnHasClicked = false;
            LeaveHasClicked = false;

            // Two correct leaves finish a word: întins needs both of its n leaves. The second
            // finished word then ends the game instead of calling PutQ.
            if (idx >= 2)
            {
                canClick = false;
                idx = 0;
                maxIndex++;

                if (maxIndex >= 2)
                {
                    Invoke("DoEndGame", 1f);
                }
                else
                {
                    Invoke("PutQ", 1f);
                }
            }

        }
        else
        {
            // A wrong pair clears both picks, so a new leaf and button must be chosen.
            BtnHasClicked = false;
            LeaveHasClicked = false;
            Buttons[lastTargetIndex].transform.DOScale(1f, 0.2f);


            sManager.Play(badFXClip);
            Debug.Log("Bad!");
            canClick = true;
            if (lifeHud.decreaseLifes() <= 0)
            {
                die((int)FeedbackType.Die);
            }
        }
    }

    void DoEndGame ()
    {
        Debug.Log("END GAME GOOD!");
        die((int)FeedbackType.Good);
    }

    private void BtnTransform()
    {
        Buttons[TargetIndex].transform.DOScale(1.1f, 0.2f);
        // Only the previously enlarged button is shrunk back, and only when a different one was
        // pressed.
        if (TargetIndex != lastTargetIndex)
        {
            Buttons[lastTargetIndex].transform.DOScale(1f, 0.2f);
        }
        lastTargetIndex = TargetIndex;
    }
}

/*
 * Runs a fill-the-gap game on a random sentence. The player picks a gap and an answer button in
 * either order, and the second pick starts DoCheck. After a 0.3 s tween, DoCheck compares the
 * gap's BoxString text with the button's child name. A match hides the gap, and filling every gap
 * wins after 3 s, while a mismatch costs a life. The flags upSelected and downSelected track the
 * two picks, and canClick blocks input while a check runs.
 */
using UnityEngine;
using DG.Tweening;
using EduUtils.Interface;
using EduUtils.Visual;
using EduUtils.Events;
using EduUtils.Sound;

public class SentenceMissingStringIssueGame : MainGameScript
{
    public EduUtils.GameUtil.LifeHUD lifeHud;

    public bool canClick = true;

    [Header("SFX audio")]
    public AudioClip ClickFX;
    public AudioClip GoodFX;
    public AudioClip BadFX;

    [Space]
    private SentenceBoxes MissingStrings;
    public ParticleSystemCleaner StarsFX;

    public ObjectSequence TextSequence;
    public ObjectSequence[] BtnSequence;

    private EduUtils.GameUtil.Randomizer TextRandom;

    private bool upSelected;
    private bool downSelected;

    /// <summary>
    /// wString comes from the picked gap and bString from the picked button.
    /// </summary>
    private string wString;
    private string bString;

    private int targetIndex;
    private int btnIndex;

    public int CurrentIndex;

    /// <summary>
    /// The previously highlighted button and gap, which both start at 0.
    /// </summary>
    private int lastTargetIndex;
    private int lastCadruTargetIndex ;

    //SFX
    private SoundManager sManager;
    private SoundClip clickFXClip;
    private SoundClip goodFXClip;
    private SoundClip badFXClip;

    void Start()
    {
        SoundManager.reset();

        sManager = SoundManager.getInstance();

        clickFXClip = sManager.addSound(ClickFX, "SFX");
        goodFXClip = sManager.addSound(GoodFX, "SFX");
        badFXClip = sManager.addSound(BadFX, "SFX");

        foreach (ObjectSequence Btn in BtnSequence)
        {
            Btn.gameObject.GetOrAddComponent<SequenceMouseEvent>().MouseEvent += ButtonHasClicked;
        }

        TextRandom = new EduUtils.GameUtil.Randomizer(0, 4, true);
        DoStart();
    }

    private void DoStart()
    {
        // The chosen sentence child must carry a SentenceBoxes component.
        TextSequence.setCurrentChildIndex(TextRandom.getRandom(false));
        MissingStrings = TextSequence.CurrentChild.GetComponent<SentenceBoxes>();

        foreach (GameObject boxSpawm in MissingStrings.MissingStrings)
        {
            boxSpawm.GetOrAddComponent<MouseEventSystem>().MouseEvent += ClickCadru;
        }
    }

    private void ButtonHasClicked(ObjectSequence target, MouseEventType type)
    {
        if(type == MouseEventType.MOUSE_DOWN && canClick)
        {
            // The button's position in BtnSequence, used to scale it and read its child.
            btnIndex = System.Array.IndexOf(BtnSequence, target);
            ButtonsTransform(btnIndex);
            sManager.Play(clickFXClip);
            // The answer is the name of the button's currently shown child.
            bString = BtnSequence[btnIndex].CurrentChild.name;
            downSelected = true;

            // The check runs only when both a gap and a button have been picked.
            if (upSelected)
            {
                DoCheck(wString, bString);
            }
        }

        
    }

    private void ClickCadru(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.MOUSE_DOWN && canClick)
        {
            targetIndex = System.Array.IndexOf(MissingStrings.MissingStrings, target);
            CadruTransform();
            sManager.Play(clickFXClip);
            BoxString boxString = MissingStrings.MissingStrings[targetIndex].GetComponent<BoxString>();
            wString = boxString.str;
            upSelected = true;

            if (downSelected)
            {
                DoCheck(wString, bString);
            }
        }
    }

    /// <summary>
    /// Locks input and tweens the picked button back to scale 1 and the gap back to white after a
    /// 0.3 s delay. The verdict is decided in the tween's OnComplete callback.
    /// </summary>
    private void DoCheck(string wordString, string BtnString)
    {
        canClick = false;

        BtnSequence[btnIndex].transform.parent.transform.DOScale(1, 0.3f).SetDelay(0.3f);
        MissingStrings.MissingStrings[targetIndex].GetComponent<SpriteRenderer>().DOColor(Color.white, 0.3f).SetDelay(0.3f).OnComplete(() =>
        {
            if (CheckStrings(wordString, BtnString))
            {
                Debug.Log("Good!");
                sManager.Play(goodFXClip);
                Instantiate(StarsFX, MissingStrings.MissingStrings[targetIndex].transform.position, Quaternion.identity);
                // Removing the MouseEventSystem makes the filled gap unclickable, and the
                // zero-duration scale to 0 hides it.
                Destroy(MissingStrings.MissingStrings[targetIndex].GetComponent<MouseEventSystem>());
                MissingStrings.MissingStrings[targetIndex].transform.DOScale(0, 0);
                upSelected = false;
                downSelected = false;
                canClick = true;
                CurrentIndex++;

                // A sentence with three gaps wins on its third correct answer.
                if (CurrentIndex >= MissingStrings.MissingStrings.Length)
                {
                    Debug.Log("END GAME GOOD!");
                    canClick = false;

                    Invoke("DoEnd", 3);
                }
            }
            else
            {
                sManager.Play(badFXClip);
                // Both picks are cleared on a miss, so the player has to choose a gap and a button
                // again.
                upSelected = false;
                downSelected = false;
                canClick = true;

                Debug.Log("Bad!");

                int lifes = lifeHud.decreaseLifes();
                if (lifes <= 0)
                {
                    die((int)FeedbackType.Die);
                }
            }
        });
    }

    private void DoEnd()
    {
        die((int)FeedbackType.Good);
    }

    private bool CheckStrings(string wordString, string BtnString)
    {
        return wordString.Equals(BtnString);
    }

    /// <summary>
    /// Enlarges the pressed button's parent to 1.1 and returns the previously pressed one to 1.
    /// </summary>
    private void ButtonsTransform(int targetIndex)
    {
        BtnSequence[targetIndex].transform.parent.transform.DOScale(1.1f, 0.3f);
        if(targetIndex != lastTargetIndex)
            BtnSequence[lastTargetIndex].transform.parent.DOScale(1f, 0.3f);

        lastTargetIndex = targetIndex;
    }

    /// <summary>
    /// Colors the picked gap red and returns the previously picked gap to white.
    /// </summary>
    private void CadruTransform()
    {
        MissingStrings.MissingStrings[targetIndex].GetComponent<SpriteRenderer>().DOColor(Color.red, 0.3f);

        if (targetIndex != lastCadruTargetIndex)
        {
            MissingStrings.MissingStrings[lastCadruTargetIndex].GetComponent<SpriteRenderer>().DOColor(Color.white, 0.3f);
        }
            

        lastCadruTargetIndex = targetIndex;
    }
}

/*
 * Shows one randomly chosen, not yet used word and lets the player pick a button. The answer is
 * right when the button's position in Buttons equals the WordIndex value on the word's visible
 * child. A right answer fades the word's first child and spawns stars. When they finish, Done tips
 * Panou and raises Ants, then either ends the game or resets both and calls DoStart. A wrong
 * answer disables that button and costs a life. canClick holds off clicks while the press
 * animation runs.
 */
using System.Collections.Generic;
using DG.Tweening;
using EduUtils.Events;
using EduUtils.GameUtil;
using EduUtils.Sound;
using EduUtils.Visual;
using EduUtils.Interface;
using UnityEngine;

public class MissingLetterGame : MainGameScript
{
    public LifeHUD lifeHud;

    public AudioClip GoodFX, BadFX, whistleFX;

    public ObjectSequence Words;
    public GameObject[] Buttons;

    public GameObject Panou, Ants;
    public ParticleSystemCleaner StarsFX;
    private Randomizer GetRandomWord;
    private int WordIndex;
    /// <summary>
    /// Never cleared, so the Randomizer pool must have at least ToAsk distinct indices or the
    /// DoStart loop never ends.
    /// </summary>
    private List<int> UsedWords = new List<int>();

    [ReadOnly]
    public int Asked;
    public int ToAsk;
    public bool canClick = true;

    private SoundManager sManager;
    private SoundClip goodFXClip, badFXClip, whistleFXClip;

    // Use this for initialization
    private void Start()
    {
        // Create SoundManager
        SoundManager.reset();
        this.sManager = SoundManager.getInstance();

        // Add audioclips
        this.goodFXClip = this.sManager.addSound(GoodFX, "SFX");
        this.badFXClip = this.sManager.addSound(BadFX, "SFX");
        this.whistleFXClip = this.sManager.addSound(whistleFX, "SFX");

        foreach (GameObject obj in Buttons)
            obj.GetOrAddComponent<MouseEventSystem>().MouseEvent += ButtonHasClicked;

        GetRandomWord = new Randomizer(0, 38, true);
        DoStart();
    }

    private void DoStart()
    {
        do
        {
            WordIndex = GetRandomWord.getRandom();
        } while (UsedWords.Contains(WordIndex));
        UsedWords.Add(WordIndex);

        Words.setCurrentChildIndex(WordIndex);
        canClick = true;

        // Re-enables buttons switched off by wrong guesses on the previous word.
        for (int i = 0; i < Buttons.Length; i++)
            Buttons[i].GetComponent<BoxCollider2D>().enabled = true;
    }

    private void ButtonHasClicked(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.MOUSE_DOWN && canClick==true)
        {
            int targetIndex = System.Array.IndexOf(Buttons, target);
            // The visible child carries the index of the button that answers it.
            WordIndex wordIndex = Words.CurrentChild.GetComponent<WordIndex>();

            canClick = false;

                // Plays a press-and-release scale animation before judging, and clicks stay off
                // meanwhile.
                target.transform.DOScale(0.85f, 0.2f)
                    .OnComplete(() => {

                        target.transform.DOScale(1f, 0.2f)
                            .OnComplete(() => {
                                if (targetIndex == wordIndex.index)
                                {
                                    Asked++;
                                    Words.CurrentChild.transform.GetChild(0).GetComponent<SpriteRenderer>().DOFade(0, 0.3f);
                                    Debug.Log("Good!");
                                    sManager.Play(goodFXClip);
                                    // Done runs only when the stars finish, so the panel animation
                                    // follows the effect.
                                    Instantiate(StarsFX, Words.transform.position,Quaternion.identity).ParticleSystemDone += this.Done;
                                }
                                else
                                {
                                    Debug.Log("Bad!");
                                    // A wrong guess reopens clicks at once but switches that
                                    // button off so it cannot be tried again.
                                    canClick = true;
                                    Buttons[targetIndex].GetComponent<BoxCollider2D>().enabled = false;
                                    sManager.Play(badFXClip);
                                    if (lifeHud.decreaseLifes() <= 0)
                                        die((int)FeedbackType.Die);
                                }
                            });

                    });                                    
        }
    }

    private void Done(ParticleSystemEvent target)
    {
        
        // Random.Range with integer bounds returns 0 or 1, so the panel tips to −70 or 70 degrees.
        float rand = Random.Range(0, 2);
        float angle = 0;

        if (rand == 0)
            angle = -70;
        else
            angle = 70;

        Panou.transform.DORotate(new Vector3(0, 0, angle), 0.5f)
            .SetEase(Ease.OutBounce)
            .OnComplete(()=> {
                Ants.transform.DOMoveY(2.5f, 0.5f)
                .OnComplete(()=> {
                    sManager.Play(whistleFXClip);
                    // Asked counts correct answers, e.g. ToAsk = 5 ends after the fifth word.
                    if(Asked>=ToAsk)
                    {
                        this.canClick = false;
                        Invoke("DoEnd", 2.0f);
                    }
                    else
                    {
                        Ants.transform.DOMoveY(-3f, 0.5f)
                        .SetDelay(2)
                        .OnComplete(()=> {

                        Panou.transform.DORotate(Vector3.zero, 0.5f)
                        .SetEase(Ease.OutBounce)
                        .OnComplete(() => {
                            DoStart();
                        });

                        });
                    }
                });
            });
    }

    private void DoEnd()
    {
        Debug.Log("END GAME GOOD!");
        die((int)FeedbackType.Good);
    }
}

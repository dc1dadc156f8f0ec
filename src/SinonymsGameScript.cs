/*
 * Runs a synonym-matching game in which each product carries a word sequence whose children come
 * in pairs, even index k and k + 1 being synonyms. DoStart shuffles the products, gives four of
 * them two unused pairs and fills the rest with unmatched even words. ProductHasClicked takes two
 * picks and checks whether they form a pair. A match flies a salad to the hippo's head and
 * RessetHead counts it; after both pairs, DoNext restores the products and deals a new round or,
 * after ToAsk rounds, ends with a good result, while a wrong pair costs a life.
 */
using EduUtils.Common;
using EduUtils.Events;
using EduUtils.GameUtil;
using EduUtils.Interface;
using EduUtils.Sound;
using EduUtils.Visual;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;

public class SinonymsGameScript : MainGameScript
{




    #region public variables
    public LifeHUD lifeHud;
    public AudioClip ClickFX;
    public AudioClip GoodFX;
    public AudioClip BadFX;
    public GameObject[] Products;
    /// <summary>
    /// DoStart places each product at a randomly drawn entry of Positions.
    /// </summary>
    public GameObject[] Positions;
    public GameObject Saladd;
    public GameObject HipoHeadPosition;
    public ParticleSystemCleaner StarsFX;

    // Sequance Object
    public ObjectSequence HipoHead;

    #endregion

    #region private variables

    private ObjectSequence[] ProductsWords;


    private List<int> GoodIndexes = new List<int>();
    private List<int> UsedNumbers = new List<int>();
    private List<int> GoodNumbers = new List<int>();


    private Randomizer ProductIndexRandom;
    private Randomizer BadProductIndexRandom;
    private Randomizer PositionRandom;
    private int posIndex;
    /// <summary>
    /// min and max bound the word child indices drawn for pairs and for distractors.
    /// </summary>
    public int min;
    public int max;
    private int number;
    /// <summary>
    /// Picks made in the current selection: 1 after the first product, 2 on the second.
    /// </summary>
    public int index;
    private Vector3[] ProductsPositions;
    private float[] ProductScaleIndex;
    /// <summary>
    /// Tells RessetHead whether it follows a match or a mistake.
    /// </summary>
    private bool good;

    public bool canClick;

    /// <summary>
    /// Product picked first, or -1 when nothing is selected.
    /// </summary>
    public int lastTargetIndex = -1;

    /// <summary>
    /// Rounds finished so far; the game ends when it reaches ToAsk.
    /// </summary>
    [ReadOnly] public int Asked;

    public int ToAsk;

    // Index pentru a vedea pasul unde este elevul si pentru cate am pus la intrebare
    private int stepIndex;

    private int firstIndex;
    private int secondIndex;
    private int firsTargetIndex;
    private int secondTargetIndex;
    /// <summary>
    /// Pairs found this round; two end the round.
    /// </summary>
    private int stageIndex;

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

        foreach (GameObject obj in Products)
        {
            obj.GetOrAddComponent<MouseEventSystem>().MouseEvent += ProductHasClicked;
        }

        ProductIndexRandom = new Randomizer(0, Products.Length - 1, true);
        PositionRandom = new Randomizer(0, Products.Length - 1, true);
        BadProductIndexRandom = new Randomizer(min, max, true);

        ProductsPositions = new Vector3[Products.Length];
        ProductScaleIndex = new float[Products.Length];
        ProductsWords = new ObjectSequence[Products.Length];

        for (int s = 0; s < Products.Length; s++)
        {
            // Start positions and scales are saved so that products moved and shrunk during play
            // can be restored.
            ProductsPositions[s] = Products[s].transform.position;
            ProductScaleIndex[s] = Products[s].transform.localScale.x;
            ProductsWords[s] = Products[s].transform.GetComponentInChildren<ObjectSequence>();
        }

        DoStart();
    }
    #endregion

    /// <summary>
    /// Do entrance anim + description
    /// </summary>
    void DoStart()
    {
        GoodNumbers.Clear();
        for (int i = 0; i < Products.Length; i++)
        {
            // Each product goes to a drawn Positions slot, shuffling the layout.
            posIndex = PositionRandom.getRandom();
            Products[i].transform.localPosition = Positions[posIndex].transform.localPosition;
        }

        // Generam numere random pentru sinonime
        for (int i = 0; i < 2; i++)
        {

            do
            {
                // Random.Range with ints excludes the upper bound, so this yields even numbers
                // below max: min 0 and max 10 give 0, 2, 4, 6 or 8. UsedNumbers is never cleared,
                // so a pair appears at most once per game.
                number = UnityEngine.Random.Range(min / 2, max / 2) * 2;
            } while (UsedNumbers.Contains(number));

            UsedNumbers.Add(number);
            GoodNumbers.Add(number);
        }

        // Generam indexii pentru produse
        int productIndex = 0;
        // Four distinct products receive the pair words; DoNext empties GoodIndexes for the next
        // round.
        for (int i = 0; i < 4; i++)
        {
            do
            {
                productIndex = ProductIndexRandom.getRandom();
            } while (GoodIndexes.Contains(productIndex));

            GoodIndexes.Add(productIndex);
        }

        // Alegem imaginile pentru perechile de sinonime
        ProductsWords[GoodIndexes[0]].setCurrentChildIndex(GoodNumbers[0]);
        // Each pair is the even number n on one product and n + 1 on another.
        ProductsWords[GoodIndexes[1]].setCurrentChildIndex(GoodNumbers[0] + 1);
        ProductsWords[GoodIndexes[2]].setCurrentChildIndex(GoodNumbers[1]);
        ProductsWords[GoodIndexes[3]].setCurrentChildIndex(GoodNumbers[1] + 1);

        foreach (int usedNumber in UsedNumbers) Debug.Log(usedNumber);

        // Alegem imaginile random pentru cuvintele gresite
        for (int i = 0; i < ProductsWords.Length; i++)
        {
            if (!GoodIndexes.Contains(i))
            {
                int badIndex = 0;
                // Distractors are even and differ from both good pairs, so their partner k + 1
                // never shows and no distractor completes a pair. Two distractors with the same
                // index are rejected by the firstIndex != secondIndex test.
                do
                {
                    badIndex = BadProductIndexRandom.getRandom();
                } while (badIndex % 2 != 0 || badIndex == GoodNumbers[0] || badIndex == GoodNumbers[0] + 1 || badIndex == GoodNumbers[1] || badIndex == GoodNumbers[1] + 1);

                ProductsWords[i].setCurrentChildIndex(badIndex);
            }

            // Grows each product back to its saved scale, undoing the zero scale set after the
            // last round.
            Products[i].transform.DOScale(ProductScaleIndex[i], 0.5f);
        }

        // Activam Click
        canClick = true;
        stageIndex = 0;
    }


    /// <summary>
    /// Funtion for select
    /// </summary>
    /// <param name="target"></param>
    /// <param name="type"></param>
    private void ProductHasClicked(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.MOUSE_DOWN && canClick)
        {
            // ii gasim indexul si il stocam
            int targetIndex = System.Array.IndexOf(Products, target);
            Debug.Log(targetIndex);
            // Clicking the selected product again cancels the selection and restores its opacity.
            if(lastTargetIndex == targetIndex)
            {
                sManager.Play(clickFXClip);

                Debug.Log("Entered");
                target.transform.GetComponent<SpriteRenderer>().DOFade( 1, 0.2f);
                firstIndex = 0;
                secondIndex = 0;
                firsTargetIndex = 0;
                secondTargetIndex = 0;
                lastTargetIndex = -1;
                index = 0;
                good = false;
            }
            else
            {
                lastTargetIndex = targetIndex;
                // Pornim Sunet
                sManager.Play(clickFXClip);
                // Incrementam index
                index++;
                good = true;
                // Daca este primul care a fost selectat
                if (index < 2)
                {
                    // Slugim culoarea
                    target.transform.GetComponent<SpriteRenderer>().DOFade( 0.8f, 0.2f);

                    // Extragem numarul dupa current child index
                    firstIndex = (int)Products[targetIndex].GetComponentInChildren<ObjectSequence>().CurrentChildIndex;

                    // extragem target indexul 
                    firsTargetIndex = targetIndex;
                    // The first pick only dims the product and stores its word index; judging
                    // waits for the second pick.
                    return;
                }

                // Extragem indexul dupa current child
                secondIndex = (int)Products[targetIndex].GetComponentInChildren<ObjectSequence>().CurrentChildIndex;

                secondTargetIndex = targetIndex;

                // Verificam numerele daca sunt sinonime
                if (firstIndex != secondIndex && firstIndex / 2 == secondIndex / 2)
                {

                    // Pairs share the half of their index: 4 and 5 give 2 and 2, a match, while 5
                    // and 6 give 2 and 3, no match.
                    canClick = false;
                    Debug.Log("Good!");

                    // Hides both word labels, then slides the first product onto the second before
                    // the salad appears.
                    Products[targetIndex].transform.GetChild(0).transform.DOScale(0, 0.1f);
                    Products[firsTargetIndex].transform.GetChild(0).transform.DOScale(0, 0.1f);
                    // Move objects
                    Products[firsTargetIndex].transform.DOMove(Products[secondTargetIndex].transform.position, 0.5f).OnComplete(() =>
                    {
                        Instantiate(StarsFX, Products[firsTargetIndex].transform.position, Quaternion.identity);
                        sManager.Play(goodFXClip);
                        var saladd = Instantiate(Saladd, Products[firsTargetIndex].transform.position, Quaternion.identity);



                        // Scalare = 0 
                        Products[firsTargetIndex].transform.DOScale(0, 0f);
                        // Both products are shrunk to zero rather than destroyed, so later rounds
                        // reuse them.
                        Products[secondTargetIndex].transform.DOScale(0, 0f);

                        // Starturi
                        saladd.transform.DOMove(HipoHeadPosition.transform.position, 0.5f).OnComplete(() =>
                        {
                            Destroy(saladd);
                            StartCoroutine(RessetHead());
                        });
                    });
                    return;
                }

                // A miss clears the selection, undims every product and takes a life; at zero
                // lives the game ends before the head reacts.
                index = 0;
                lastTargetIndex = -1;
                // Daca nu este output greseala 
                for (int i = 0; i < Products.Length; i++)
                {
                    Products[i].GetComponent<SpriteRenderer>().DOFade( 1, 0.2f);
                    Products[i].GetComponent<PolygonCollider2D>().enabled = true;
                }

                good = false;
                sManager.Play(badFXClip);
                // ia damage 
                if (lifeHud.decreaseLifes() <= 0)
                {
                    die((int)FeedbackType.Die);
                    return;
                }

                // Head child 2 shows for a second until RessetHead sets it back to 0.
                HipoHead.setCurrentChildIndex(2);
                Debug.Log("Bad!");
                StartCoroutine(RessetHead());
            }
        }
    }

    // Coroutine for head
    IEnumerator RessetHead()
    {
        // After a match the pair is counted, and once both pairs of the round are found every
        // product is hidden before the celebration.
        if (good)
        {
            stageIndex++;
            if (stageIndex >= 2)
            {
                for (int i = 0; i < Products.Length; i++)
                {
                    Products[i].transform.DOScale(0, 0f);
                }
            }
            // Alternates head children 1 and 0 five times at 0.2 s each, so about 2 seconds pass
            // before clicks reopen.
            for (int i = 0; i < 5; i++)
            {
                HipoHead.setCurrentChildIndex(1);
                yield return new WaitForSeconds(0.2f);

                HipoHead.setCurrentChildIndex(0);
                yield return new WaitForSeconds(0.2f);
            }

            index = 0;
            lastTargetIndex = -1;
            canClick = true;
            if (stageIndex >= 2)
                DoNext();
        }
        else
        {
            yield return new WaitForSeconds(1f);
            HipoHead.setCurrentChildIndex(0);
        }
    }



    void DoNext()
    {
        // Restores each product's start position, opacity, collider and word label before DoStart
        // reshuffles them.
        for (int i = 0; i < Products.Length; i++)
        {
            Products[i].transform.position = ProductsPositions[i];
            Products[i].GetComponent<SpriteRenderer>().DOFade( 1, 0f);
            Products[i].GetComponent<PolygonCollider2D>().enabled = true;
            Products[i].transform.GetChild(0).transform.DOScale(1, 0.1f);
        }
        GoodIndexes.Clear();
        Asked++;
        stepIndex++;

        // With ToAsk 3, the third finished round ends the game instead of dealing a new one.
        if (Asked >= ToAsk)
        {
            Invoke("DoEnd", 1f);
            return;
        }

        Invoke("DoStart", 1f);
    }

    void DoEnd()
    {
        canClick = false;
        Debug.Log("END GAME GOOD!");
        die((int)FeedbackType.Good);
    }

}

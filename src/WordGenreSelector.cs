/*
 * Runs a singular-or-plural sorting quiz. Each round picks category 0 or 1 from WordsSequence,
 * then a word in that category not shown before, and the player clicks the singular or plural
 * basket. A right click counts toward ToAsk and animates the cover away, while a wrong click
 * disables that basket, costs a life and hides the cover after a second. Both paths reach
 * DoComplete, which restarts the moveOut tweens. The public SetActive and RessetComponents reopen
 * clicking and either prepare the next word or end the game.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using EduUtils.Interface;
using EduUtils.GameUtil;
using EduUtils.Events;
using EduUtils.Visual;
using EduUtils.Sound;
using DG.Tweening;

public class WordGenreSelector : MainGameScript
{
    public LifeHUD lifeHUD;
    public AudioClip GoodFX;
    public AudioClip BadFX;
    public  ObjectSequence WordsSequence;
    public  ObjectSequence CoverSequence;
    private Randomizer WordChildRandom;
    public ParticleSystemCleaner PoofFX;
    public ParticleSystemCleaner StarsFX;
    public int WordIndex;
    int WordChildIndex;
    /// <summary>
    /// List.Contains uses default struct equality, which compares this field, so ThisName rejects
    /// repeats by name.
    /// </summary>
    public struct Index{
        public string WordName;
    }

    /// <summary>
    /// Names shown so far; nothing removes them, so a word appears at most once per game.
    /// </summary>
    List<Index> ThisName = new List<Index>();

    private Randomizer WordRandom;

    public GameObject SingularBasket;
    public GameObject PluralBasket;
    
    public bool isSingular;

    /// <summary>
    /// Saved in Start so CreateInstance can put the cover back after it has moved.
    /// </summary>
    private Vector3 CoverInitPosition;

    public bool canClick;

    SoundManager sManager;
    SoundClip goodFXClip;
    SoundClip badFXClip;

    [ReadOnly]
    public int Asked = 0;

    public int ToAsk;

    // Start is called before the first frame update
    void Start()
    {
        SoundManager.reset();
        sManager = SoundManager.getInstance();

        goodFXClip = sManager.addSound(GoodFX, "SFX");
        badFXClip = sManager.addSound(BadFX, "SFX");

        // Built with 0, 1 and true; it chooses the word category for each round.
        WordRandom = new Randomizer(0,1, true);

        SingularBasket.GetOrAddComponent<MouseEventSystem>().MouseEvent += SingularBasketClicked;
        PluralBasket.GetOrAddComponent<MouseEventSystem>().MouseEvent += PluralBasketClicked;
        CoverSequence.gameObject.GetOrAddComponent<ColliderEventSystem>().TriggerEntered += MaskInteract;

        CoverInitPosition = CoverSequence.transform.localPosition;

        DoStart();
    }


    void DoStart(){
        WordIndex = WordRandom.getRandom();
        WordsSequence.setCurrentChildIndex(WordIndex);

        // The child range runs from 0 to the category's child count minus one.
        WordChildRandom = new Randomizer(0, WordsSequence.CurrentChild.transform.childCount-1, true);
        ObjectSequence ChildWordSequence = WordsSequence.CurrentChild.GetComponent<ObjectSequence>();
    
        Index tempIndex;

        // Redraws until the chosen name has not been shown before.
        do{
            WordChildIndex = WordChildRandom.getRandom();

            ChildWordSequence.setCurrentChildIndex(WordChildIndex);
            tempIndex.WordName = ChildWordSequence.CurrentChild.name;
        }
        while(ThisName.Contains(tempIndex));
        ThisName.Add(tempIndex);

        // Category 1 holds singular words; any other index counts as plural.
        if(WordIndex == 1){
            isSingular = true;
        }

        else{
            isSingular = false;
        }

        // Restarts all tweens with the id moveIn.
        DOTween.Restart("moveIn");
    }


    /// <summary>
    /// Any trigger entry sets the cover to frame 1 for singular or frame 2 for plural;
    /// CreateInstance restores frame 0.
    /// </summary>
    void  MaskInteract(ColliderEventSystem eventTarget, Collider2D other)
    {
        if(isSingular){
             CoverSequence.setCurrentChildIndex(1);
        }

        else{
            CoverSequence.setCurrentChildIndex(2);
        }
    }

    void PluralBasketClicked(GameObject target, MouseEventType type)
    {
        if(type == MouseEventType.MOUSE_DOWN && canClick){
            // Clearing canClick first lets only one answer through until SetActive runs.
            canClick = false;

            if(!isSingular){
                // Asked counts right answers only, so a wrong answer does not use up one of ToAsk.
                Asked++;
                sManager.Play(goodFXClip);
                Debug.Log("Good!");
                Instantiate(StarsFX, CoverSequence.transform.position, Quaternion.identity);
                DoCoverAnimation();
            }
            
            else{
                // The wrong basket's BoxCollider2D stays off until CreateInstance re-enables both
                // baskets.
                target.GetComponent<BoxCollider2D>().enabled = false;
                sManager.Play(badFXClip);

                if(lifeHUD.decreaseLifes() <= 0){
                  die((int)FeedbackType.Die);
                  return;
                }

                Debug.Log("Bad!");
                Instantiate(PoofFX, CoverSequence.transform.position, Quaternion.identity);
                // After a wrong answer, the cover is hidden after one second instead of being
                // animated away.
                Invoke("DoComplete", 1f);
            }
        }
    }

    void SingularBasketClicked(GameObject target, MouseEventType type)
    {
        if(type == MouseEventType.MOUSE_DOWN && canClick){
            canClick = false;

            if(isSingular){
                Asked++;
                Debug.Log("Good!");
                sManager.Play(goodFXClip);
                Instantiate(StarsFX, CoverSequence.transform.position, Quaternion.identity);
                DoCoverAnimation();
            }
            
            else{
                target.GetComponent<BoxCollider2D>().enabled = false;
                sManager.Play(badFXClip);

                if(lifeHUD.decreaseLifes() <= 0){
                  die((int)FeedbackType.Die);
                  return;
                }

                Debug.Log("Bad!");
                Instantiate(PoofFX, CoverSequence.transform.position, Quaternion.identity);
                Invoke("DoComplete", 1f);
            }
        }
    }

    /// <summary>
    /// Slides the cover to local x -5.736 for singular or 4.773 for plural over 0.5 s, then drops
    /// it to y -8 over 1 s, then calls DoComplete.
    /// </summary>
    void DoCoverAnimation(){
        
        if(isSingular){
            CoverSequence.transform.DOLocalMoveX(-5.736f, 0.5f).OnComplete(
            delegate{
                CoverSequence.transform.DOLocalMoveY(-8f, 1f).OnComplete(DoComplete);
            });
        }

        else{
            CoverSequence.transform.DOLocalMoveX(4.773f, 0.5f).OnComplete(
            delegate{
                CoverSequence.transform.DOLocalMoveY(-8f, 1f).OnComplete(DoComplete);
            });
        }

    }

    /// <summary>
    /// Both the right and wrong paths end here.
    /// </summary>
    void DoComplete(){
        CoverSequence.gameObject.SetActive(false);
        DOTween.Restart("moveOut");
    }


    /// <summary>
    /// The only place canClick becomes true again.
    /// </summary>
    public void SetActive(){
        canClick = true;
    }


    /// <summary>
    /// Waits 0.2 s, restores the cover and baskets, then either ends the game or starts the next
    /// word after another 0.2 s.
    /// </summary>
    public void RessetComponents(){
        StartCoroutine(CreateInstance());
    }

    IEnumerator CreateInstance(){
        yield return new WaitForSeconds(0.2f);

        CoverSequence.transform.localPosition = CoverInitPosition;
        CoverSequence.gameObject.SetActive(true);
        CoverSequence.setCurrentChildIndex(0);

        SingularBasket.GetComponent<BoxCollider2D>().enabled = true;
        PluralBasket.GetComponent<BoxCollider2D>().enabled = true;

        
        // For example, with ToAsk 5, the reset after the fifth right answer ends the game with
        // Good feedback instead of calling DoStart.
        if(Asked >= ToAsk){
            canClick = false;
            Debug.Log("END GAME GOOD!");
            die((int)FeedbackType.Good);
        }


        else{
          Invoke("DoStart", 0.2f);  
        }


    }


    
}

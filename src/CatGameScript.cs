/*
 * Runs a sequence of levels where holding the mouse button grows the level's ball until its x
 * scale passes 0.6, which fades the screen to black and opens the next level. If the ball touches
 * an object whose name contains "Pisici" while the button is held, it shrinks to 0.1, its growth
 * rate resets and a life is lost. Running out of lives ends the game as a loss, and finishing the
 * last level ends it as a win.
 */
using System.Collections;
using EduUtils.Events;
using EduUtils.GameUtil;
using EduUtils.Interface;
using UnityEngine;
using DG.Tweening;
using EduUtils.Sound;
using EduUtils.Visual;


public class CatGameScript : MainGameScript
{
    public AudioClip ClickFX;
    public AudioClip BadFX;
    public LifeHUD lifeHud;
    public ObjectSequence Level;
    private GameObject Ball;
    public float scaleIndex;
    public float speed;
    public bool actived = true;
    public GameObject BlackScreen;
    /// <summary>
    /// Starts at -1 because DoStart increments it first, so the first level shown is child 0.
    /// </summary>
    public int lvlIndex = -1;
    private bool canClick = false;
    private bool isEnd = false;
    private SoundManager sManager;
    private SoundClip ClickFXClip, BadFXClip;
    private bool doSound = true;

    private void Start()
    {
        SoundManager.reset();
        sManager = SoundManager.getInstance();
        ClickFXClip = sManager.addSound(ClickFX, "SFX");
        BadFXClip = sManager.addSound(BadFX, "SFX");
        DoStart();
    }

    public void DoStart()
    {
        scaleIndex = 0;
        lvlIndex++;
        Level.setCurrentChildIndex(lvlIndex);
        // The ball is the first child of the active level, and its collider event is hooked once
        // per level.
        Ball = Level.CurrentChild.transform.GetChild(0).gameObject;
        Ball.GetOrAddComponent<ColliderEventSystem>().ColliderEntered += BallColliderEntered;
        BlackScreen.GetComponent<SpriteRenderer>().DOFade(0, 0.2f).SetDelay(0.5f);
        canClick = true; 
    }
    void BallColliderEntered(ColliderEventSystem eventTarget, Collider2D other)
    {
        if (isEnd) return;
        if (other.name.Contains("Pisici") && actived)
        {

            Ball.transform.DOScale(0.1f, 0.1f);
            scaleIndex = 0;
            Debug.Log("BAD");
            sManager.Play(BadFXClip);
            if(lifeHud.decreaseLifes() <= 0)
            {
                StopAllCoroutines();
                isEnd = true;
                die((int)FeedbackType.Die);
            }
            
        }
        
    }



    void Update()
    {
        if (isEnd) return;
        if (Input.GetMouseButton(0) && canClick)
        {
            if (doSound)
            {
                sManager.Play(ClickFXClip);
                doSound = false;
            }
            if(Ball.transform.localScale.x <= 0.6f)
            {
                actived = true;
                Ball.transform.localScale += new Vector3(scaleIndex, scaleIndex) * speed * Time.deltaTime;
                // The step grows by 0.05 each held frame and is not reset on release, so growth
                // accelerates: after 10 frames scaleIndex is 0.5, and with speed 2 at 0.02 s per
                // frame the scale gains 0.02 that frame.
                scaleIndex += 0.05f;
            }
            else
            {
                canClick = false;
                BlackScreen.GetComponent<SpriteRenderer>().DOFade(1, 0.2f).SetDelay(0.2f).OnComplete(DoNext);
            }
        }
        else
        {
            // Releasing also rearms doSound, so the click plays once per press rather than every
            // frame.
            actived = false;
            doSound = true;
        }
    }

    private void DoNext()
    {

        canClick = false;
        StartCoroutine(CreateInstance());
    }
    IEnumerator CreateInstance()
    {
        yield return new WaitForSeconds(0.2f);
        // Compares against the last child index, so with 3 levels the win comes after level index
        // 2.
        if(lvlIndex >= Level.transform.childCount - 1)
        {
            canClick = false;
            isEnd = true;
            Level.gameObject.SetActive(false);
            Debug.Log("END GAME GOOD!");
            die((int)FeedbackType.Good);
        }
        else
        {
            DoStart();

        }
    }


}

/*
 * Spawns notes at random x along the minY line at random intervals. Every fourth note gets child
 * index 0 and the rest get index 1. Clicking an index 1 note adds a point, updates the two-digit
 * display and shows stars, and at 31 points a win follows half a second later. Clicking an index 0
 * note costs a life, and running out of lives ends the game as a loss.
 */
using System.Collections;
using UnityEngine;
using EduUtils.Visual;
using EduUtils.Interface;
using EduUtils.Events;
using EduUtils.Sound;

public class MusicAndNotesGameScript : MainGameScript
{
    public EduUtils.GameUtil.LifeHUD lifeHUD;

    [Header("SFX audio")]
    public AudioClip goodFX;
    public AudioClip badFX;

    [Space]
    public ObjectSequence Note;
    public ObjectSequence[] Numbers;
    private int NoteIndex;
    public ParticleSystemCleaner StarsFX;

    public float minX;
    public float maxX;
    public float minY;

    private Vector3 spawnPosition;
    /// <summary>
    /// Set to false once the win is queued, so clicks during the 0.5 s delay are ignored.
    /// </summary>
    private bool canClick = true;

    public int Number;

    //SFX
    private SoundManager sManager;
    private SoundClip goodFXClip;
    private SoundClip badFXClip;

    /// <summary>
    /// Counts 1, 2, 3, then 4 resets to 0. Starting from 0, spawns get indexes 1, 1, 1, 0 and then
    /// repeat.
    /// </summary>
    public int maxGoodIndex;

    private void Start()
    {
        SoundManager.reset();

        sManager = SoundManager.getInstance();

        goodFXClip = sManager.addSound(goodFX, "SFX");
        badFXClip = sManager.addSound(badFX, "SFX");

        StartCoroutine(SpawnNote());
    }

    IEnumerator SpawnNote()
    {
        yield return new WaitForSeconds(0.5f);

        while (true)
        {
            spawnPosition = new Vector3(Random.Range(minX, maxX), minY);
            ObjectSequence tempNote = Instantiate(Note, spawnPosition, Quaternion.identity);
            maxGoodIndex++;

            if (maxGoodIndex >= 4)
            {
                maxGoodIndex = 0;
                tempNote.setCurrentChildIndex(0);
            }
            else
            {
                tempNote.setCurrentChildIndex(1);
            }
            

            // Every spawned note reports mouse events to ClickedNote.
            tempNote.gameObject.GetOrAddComponent<SequenceMouseEvent>().MouseEvent += ClickedNote;
            

            // Integer Random.Range excludes the max, so each wait is 0 or 1 seconds.
            yield return new WaitForSeconds(Random.Range(0, 2));
        }
    }

    private void ClickedNote(ObjectSequence target, MouseEventType type)
    {
        if(type == MouseEventType.MOUSE_DOWN && canClick)
        {
            if (target.CurrentChildIndex == 1)
            {
                Debug.Log("Good!");
                sManager.Play(goodFXClip);
                Number++;
                Destroy(target.gameObject);
                SetNumber();

                if (IsOver())
                {
                    canClick = false;
                    Invoke("DoEndGame", 0.5f);

                }

                // Destroy is deferred to the end of the frame, so the note's position can still be
                // read here.
                Instantiate(StarsFX, target.transform.position, Quaternion.identity);
            }
            else
            {
                sManager.Play(badFXClip);

                int remainingLifes = lifeHUD.decreaseLifes();

                if (remainingLifes <= 0)
                {
                    die((int)FeedbackType.Die);
                }
                else
                {
                    Destroy(target.gameObject);
                    Debug.Log("Bad!");
                }
            }
        }
    }

    /// <summary>
    /// Below 10, only Numbers[1] is set as the ones digit. From 10 up, each digit goes left to
    /// right, so 27 sets Numbers[0] to 2 and Numbers[1] to 7. Clicks stop at 31, which keeps Number
    /// at two digits.
    /// </summary>
    void SetNumber()
    {
        string numberString = Number.ToString();
        char[] numberChars = numberString.ToCharArray();

        if (Number >= 10)
        {
            for (int i = 0; i < numberString.Length; i++)
            {
                int number = int.Parse(numberChars[i].ToString());
                Numbers[i].setCurrentChildIndex(number);
            }
        }
        else
        {
            Numbers[1].setCurrentChildIndex(Number);
        }
        
    }

    void DoEndGame()
    {
        
        //setup the end game with success
        Debug.Log("END GAME GOOD!");
        // Stops SpawnNote before the win is reported.
        StopAllCoroutines();
        die((int)FeedbackType.Good);

    }

    private bool IsOver()
    {
        return Number >= 31;
    }
}

/*
 * Runs a word-building round in which the child hears a two-part word and spells each half by
 * clicking letters into slots. Start registers the sounds and click handlers, then PutQ picks a
 * word and reveals its first slot. Letter clicks fill the active half slot by slot, and the eraser
 * steps back. An OK press checks the half with IsWordGood. A correct first half moves play to the
 * second half and its OK button, and a correct second half hides the word and calls PutQ again.
 * The arrays words, wordParts and sounds are all read with the same wordIndex, so they must stay
 * in matching order.
 */
using System.Collections;
using System.Collections.Generic;
using EduUtils.Events;
using EduUtils.GameUtil;
using EduUtils.Interface;
using EduUtils.Sound;
using EduUtils.Visual;
using UnityEngine;

public class BuildWordPairs : MainGameScript
{

    public LifeHUD lifeHUD;
    public AudioClip goodFX;
    public AudioClip clickFX;
    public AudioClip badFX;
    public AudioClip[] sounds;

    public ParticleSystemCleaner goodEffectPrefab;

    public GameObject relistenBtn;
    /// <summary>
    /// The position of a clicked button in this array becomes the child index of the slot's letter
    /// ObjectSequence, so this order must match the children of every letter display.
    /// </summary>
    public GameObject[] lettersToClick;
    public GameObject[] okButtons;
    public GameObject[] words;
    /// <summary>
    /// For each word, element 0 holds the slots of the first half and element 1 the slots of the
    /// second half, as their transform children in order.
    /// </summary>
    public MultiDimensionalGameObjectArray[] wordParts;
    public GameObject eraser;

    /// <summary>
    /// Gates every click handler. PutQ sets it true, and it is cleared while a correct answer is
    /// resolved and after the last question.
    /// </summary>
    public bool canClick;

    //random where we get what word to build
    private Randomizer rndWord;

    //index of the word asked
    private int wordIndex;

    //if the word match is made and we are sure regardless of the kid's input
    private bool canOkButtonsClick = true;

    /// <summary>
    /// Blocks the relisten button while SaySound is playing the word, so that button cannot start
    /// the clip again over itself.
    /// </summary>
    private bool canPlaySound = true;

    /// <summary>
    /// Slots of the current word halves, rebuilt by PutQ. Child 0 of each slot is its letter
    /// display.
    /// </summary>
    private List<GameObject> firstWordLetters;
    private List<GameObject> secondWordLetters;

    //index in list of letters of the word we on
    private int letterAskedIndex;

    //if first word is active and we can click ok for the first word
    private bool isFirstWordActive;

    //how many questions are aksed
    public int toAsk = 3;
    private int asked;

    private SoundManager sManager;
    private SoundClip goodFXClip;
    private SoundClip clickFXClip;
    private SoundClip badFXClip;
    private SoundClip[] soundFXClips;

    private AudibleSound playingSound;

	// Use this for initialization
	void Start () {

        // Clears the shared sound manager before registering this scene's clips. Each clip is
        // registered once here and later replayed through its SoundClip handle.
        SoundManager.reset();
        sManager = SoundManager.getInstance();

        goodFXClip = sManager.addSound(goodFX, "SFX");
        clickFXClip = sManager.addSound(clickFX, "SFX");
        badFXClip = sManager.addSound(badFX, "SFX");

        // soundFXClips[i] is the spoken word for words[i], so SaySound can play it by wordIndex.
        soundFXClips = new SoundClip[sounds.Length];
        for(int i = 0; i < sounds.Length; i++)
        {
            soundFXClips[i] = sManager.addSound(sounds[i], "SFX");
        }

        relistenBtn.GetOrAddComponent<MouseEventSystem>().MouseEvent += RelistenButtonClicked;

        foreach (GameObject g in okButtons){
            g.GetOrAddComponent<MouseEventSystem>().MouseEvent += OkButtonClicked;
        }

        foreach (GameObject g in lettersToClick){
            g.GetOrAddComponent<MouseEventSystem>().MouseEvent += LeterClicked;
        }

        this.eraser.GetOrAddComponent<MouseEventSystem>().MouseEvent += EraserClicked;

        this.rndWord = new Randomizer(words, true);

        PutQ();

	}

    private void RelistenButtonClicked(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.MOUSE_DOWN && this.canClick && this.canPlaySound)
        {
            StartCoroutine(SaySound());
        }
    }

    /// <summary>
    /// Keeps canPlaySound false for the clip's Length in seconds, so RelistenButtonClicked ignores
    /// presses until the word has finished.
    /// </summary>
    private IEnumerator SaySound()
    {
        this.canPlaySound = false;
        playingSound = sManager.Play(soundFXClips[wordIndex]);
        yield return new WaitForSeconds(playingSound.Length);
        this.canPlaySound = true;
    }

    private void EraserClicked(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.MOUSE_DOWN && this.canClick)
        {
            // When nothing has been typed in the active half there is nothing to erase, and no
            // click sound is played.
            if(this.letterAskedIndex == 0)
            {
                return;
            }

            sManager.Play(clickFXClip);

            List<GameObject> activeList;
            if (isFirstWordActive)
            {
                activeList = firstWordLetters;
            }
            else
            {
                activeList = secondWordLetters;
            }

            // letterAskedIndex equals Count only when every slot is filled. In that case the last
            // slot stays visible as the cursor and only its letter is hidden. Example: with 3
            // slots all filled, index 3 becomes 2 and the letter in slot 2 is cleared.
            if (this.letterAskedIndex >= activeList.Count)
            {
                //letter outside the list
                letterAskedIndex--;
                activeList[letterAskedIndex].transform.GetChild(0).gameObject.SetActive(false);
            }
            else
            {
                // Otherwise the empty cursor slot at the index is hidden, and the cursor moves
                // back to the previous slot, whose letter is cleared. Example: index 2 hides slot
                // 2 and clears the letter in slot 1, leaving index 1.
                activeList[letterAskedIndex].SetActive(false);
                letterAskedIndex--;
                if (letterAskedIndex < 0)
                {
                    letterAskedIndex = 0;
                }
                activeList[letterAskedIndex].transform.GetChild(0).gameObject.SetActive(false);
            }

            // Any edit re-enables OK, which a wrong answer had disabled.
            canOkButtonsClick = true;
        }
    }

    private void LeterClicked(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.MOUSE_DOWN && this.canClick)
        {
            // index is the letter's position in lettersToClick and becomes the child index of the
            // letter display.
            int index = System.Array.IndexOf(lettersToClick, target);
            if (isFirstWordActive)
            {
                // Once every slot of the half is filled, further letter clicks are ignored until
                // the eraser frees a slot.
                if (letterAskedIndex < firstWordLetters.Count)
                {
                    this.canOkButtonsClick = true;
                    sManager.Play(clickFXClip);
                    GameObject letter = firstWordLetters[letterAskedIndex].transform.GetChild(0).gameObject;
                    letter.GetComponent<ObjectSequence>().setCurrentChildIndex(index);
                    letter.SetActive(true);
                    letterAskedIndex++;
                    // Advancing reveals the next empty slot as the cursor. After the last slot
                    // nothing more is shown, which leaves the index at Count.
                    if (letterAskedIndex < firstWordLetters.Count)
                    {
                        firstWordLetters[letterAskedIndex].SetActive(true);
                    }
                }
            }
            else
            {
                if (letterAskedIndex < secondWordLetters.Count)
                {
                    this.canOkButtonsClick = true;
                    sManager.Play(clickFXClip);
                    GameObject letter = secondWordLetters[letterAskedIndex].transform.GetChild(0).gameObject;
                    letter.GetComponent<ObjectSequence>().setCurrentChildIndex(index);
                    letter.SetActive(true);
                    letterAskedIndex++;
                    if (letterAskedIndex < secondWordLetters.Count)
                    {
                        secondWordLetters[letterAskedIndex].SetActive(true);
                    }
                }
            }
        }
    }

    private void OkButtonClicked(GameObject target, MouseEventType type)
    {
        // canOkButtonsClick blocks repeated OK presses on the same wrong answer, so each wrong
        // attempt costs exactly one life.
        if (type == MouseEventType.MOUSE_DOWN && this.canClick && this.canOkButtonsClick)
        {
            if (IsWordGood())
            {
                canClick = false;
                this.canOkButtonsClick = true;
                Debug.Log("GOOD CLICK");
                sManager.Play(goodFXClip);
                Instantiate(goodEffectPrefab, target.transform.position, Quaternion.identity);

                // The first half is done: the cursor resets to slot 0 of the second half, the
                // pressed first OK button is hidden and the second one is shown.
                if (isFirstWordActive)
                {
                    isFirstWordActive = false;
                    this.letterAskedIndex = 0;
                    secondWordLetters[letterAskedIndex].SetActive(true);
                    target.SetActive(false);
                    okButtons[1].SetActive(true);
                    canClick = true;
                }
                else
                {
                    Debug.Log("WORD MATCH DONE, LOAD NEXT WORDS");
                    this.words[wordIndex].SetActive(false);
                    this.PutQ();
                }
                
            }
            else
            {
                // Stays false until a letter click or the eraser changes the answer.
                this.canOkButtonsClick = false;
                Debug.Log("BAD CLICK");
                sManager.Play(badFXClip);
                // A result from decreaseLifes at or below zero ends the round with
                // FeedbackType.Die.
                if(this.lifeHUD.decreaseLifes() <= 0)
                {
                    Debug.Log("END GAME BAD");
                    die((int)FeedbackType.Die);
                }
            }
        }
    }

    private bool IsWordGood()
    {
        bool isGood = true;
        string builtedWord = "";
        // The word object's name holds both halves separated by '-'. A word named "sun-flower"
        // gives "sun" for the first half and "flower" for the second.
        string[] correctWord = words[wordIndex].name.Split('-');
        string correctWordSingle = "";
        List<GameObject> activeList;
        if (isFirstWordActive)
        {
            activeList = this.firstWordLetters;
            correctWordSingle = correctWord[0];
        }
        else
        {
            activeList = this.secondWordLetters;
            correctWordSingle = correctWord[1];
        }
        // Concatenates the names of the chosen letter children slot by slot. Any slot without an
        // active letter makes the half wrong at once. Example: slots showing children named "s",
        // "u" and "n" build "sun".
        for (int i = 0; i < activeList.Count; i++)
        {
            GameObject letter = activeList[i].transform.GetChild(0).gameObject;
            if (!letter.activeSelf)
            {
                isGood = false;
                break;
            }
            builtedWord += letter.GetComponent<ObjectSequence>().CurrentChild.name;
        }

        if (isGood)
        {
            if (builtedWord != correctWordSingle)
            {
                isGood = false;
            }
        }

        return isGood;
    }

    private void PutQ()
    {
        // asked counts PutQ calls, so with toAsk = 3 the first three calls present words and the
        // fourth ends the round with FeedbackType.Good.
        this.asked++;
        if (this.asked > this.toAsk)
        {
            this.canClick = false;
            Debug.Log("END GAME GOOD");
            die((int)FeedbackType.Good);
            return;
        }

        // Only the first half's OK button is shown at the start of each word.
        this.okButtons[0].SetActive(true);
        this.okButtons[1].SetActive(false);
        this.wordIndex = this.rndWord.getRandom(false);
        this.words[wordIndex].SetActive(true);

        // Slots are gathered in transform child order, which is also the order in which letters
        // are typed and compared.
        firstWordLetters = new List<GameObject>();
        foreach (Transform g in this.wordParts[wordIndex][0].transform)
        {
            firstWordLetters.Add(g.gameObject);
        }
        secondWordLetters = new List<GameObject>();
        foreach (Transform g in this.wordParts[wordIndex][1].transform)
        {
            secondWordLetters.Add(g.gameObject);
        }

        letterAskedIndex = 0;
        // Only slot 0 is revealed here. Later slots appear as letters are typed.
        firstWordLetters[letterAskedIndex].SetActive(true);

        Debug.Log("Words asked: " + words[wordIndex].name);

        //say the sound of the selected object
        StartCoroutine(SaySound());

        // Resets play to the first half and opens all input for the new word.
        this.isFirstWordActive = true;
        this.canOkButtonsClick = true;
        this.canClick = true;
    }
}

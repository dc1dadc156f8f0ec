/*
 * Spawns the hedgehog levels one at a time, plays their sounds and tracks lives. It keeps the
 * target syllable between replays, so a restarted level asks the same question. Each new level
 * receives the shared randomizer and the stored indices before activation, and its events feed
 * back into UpdateSylabeIndex, levelDone and DoSound.
 */
using EduUtils.Events;
using EduUtils.GameUtil;
using EduUtils.Interface;
using EduUtils.Sound;
using UnityEngine;
using UnityEngine.Events;

public class HedgehogFindSylabesLevelManager : MainGameScript
{
    public LifeHUD lifeHUD;
    public AudioClip goodFX;
    public AudioClip clickFX;
    public AudioClip badFX;
    public GameObject replayButton;
    public HedgehogFindSylabes[] levels;
    public int currentLevelIndex;

    int lastSylabeIndex = -1;
    int goodSylabeIndex = -1;
    int goodSylabeSequenceIndex = -1;

    Randomizer rndSylabe;
    SoundManager sManager;
    SoundClip goodFXClip;
    SoundClip clickFXClip;
    SoundClip badFXClip;
    HedgehogFindSylabes currentLevel;
    void Start()
    {
        SoundManager.reset();
        sManager = SoundManager.getInstance();
        goodFXClip = sManager.addSound(goodFX, "SFX");
        clickFXClip = sManager.addSound(clickFX, "SFX");
        badFXClip = sManager.addSound(badFX, "SFX");

        rndSylabe = new Randomizer(0, 3, true);
        replayButton.GetOrAddComponent<MouseEventSystem>().MouseEvent += ReplayLevel;
        showLevel();

    }

    /// <summary>
    /// Replay respawns the same level index with the stored syllable, since the indices are cleared
    /// only when a level is won.
    /// </summary>
    void ReplayLevel(GameObject target, EduUtils.Events.MouseEventType type)
    {
        if (type == EduUtils.Events.MouseEventType.MOUSE_DOWN)
        {
            sManager.Play(clickFXClip);
            showLevel();
        }
    }

    /// <summary>
    /// Replacing the current instance discards its arrows and walk; a goodSylabeIndex of -1 makes
    /// the new level draw a fresh syllable, and any other value restores the saved one.
    /// </summary>
    void showLevel()
    {
        if (currentLevel != null)
        {
            Destroy(currentLevel.gameObject);
            currentLevel = null;
        }
        currentLevel = Instantiate(levels[currentLevelIndex]);

        currentLevel.LevelDone += levelDone;
        currentLevel.DoSound += DoSound;
        currentLevel.UpdateSylabeIndex += UpdateSylabeIndex;


        currentLevel.lastSylabeIndex = lastSylabeIndex;
        currentLevel.rndSylabe = rndSylabe;
        currentLevel.goodSylabeIndex = goodSylabeIndex;
        currentLevel.goodSylabeSequenceIndex = goodSylabeSequenceIndex;
        currentLevel.gameObject.SetActive(true);

    }

    void UpdateSylabeIndex(int sylabeIndex, int sylabeSequenceIndex)
    {
        goodSylabeIndex = sylabeIndex;
        goodSylabeSequenceIndex = sylabeSequenceIndex;
    }

    void levelDone(int index, int lastSylIndex)
    {
        lastSylabeIndex = lastSylIndex;
        // Only result 1 advances; any other value respawns the same level index.
        if (index == 1)
        {
            currentLevelIndex++;
        }
        if (currentLevelIndex < levels.Length)
        {
            showLevel();
        }
        else
        {
            Debug.Log("End game good!");
            die((int)FeedbackType.Good);
        }
    }

    void DoSound(int soundType)
    {
        if (soundType == 0)
        {
            sManager.Play(badFXClip);
            // Code 0 costs a life and ends the game once none remain.
            if (lifeHUD.decreaseLifes() <= 0)
            {
                Debug.Log("END GAME BAD");
                die((int)FeedbackType.Neutral);
            }
        }
        else if (soundType == 1)
        {
            sManager.Play(goodFXClip);
        }
        else if (soundType == 2)
        {
            sManager.Play(clickFXClip);
        }
    }
}

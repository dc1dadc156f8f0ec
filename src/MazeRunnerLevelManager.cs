/*
 * Hosts a sequence of maze levels, instantiating one MazeRunner prefab at a time and reacting to
 * its events. showLevel destroys any current instance and subscribes to the new instance's
 * LevelDone, DoSound and UpdateMissingPieces events. It also hands the new instance the stored
 * missing-piece indices. LevelDone(1) moves to the next prefab, while LevelDone(0) rebuilds the
 * same one. Lives are lost through DoSound(0), and finishing the last level ends the game with
 * FeedbackType.Good.
 */
using System.Collections.Generic;
using EduUtils.Events;
using EduUtils.GameUtil;
using EduUtils.Interface;
using EduUtils.Sound;
using UnityEngine;

public class MazeRunnerLevelManager : MainGameScript
{
    public LifeHUD lifeHUD;

    public AudioClip goodFX;
    public AudioClip clickFX;
    public AudioClip badFX;

    public GameObject replayButton;

    public MazeRunner[] levels;
    public int currentLevelIndex;

    private List<int> missingPieces;

    private SoundManager sManager;
    private SoundClip goodFXClip;
    private SoundClip clickFXClip;
    private SoundClip badFXClip;

    private MazeRunner currentLevel;

    void Start()
    {
        SoundManager.reset();
        sManager = SoundManager.getInstance();

        goodFXClip = sManager.addSound(goodFX, "SFX");
        clickFXClip = sManager.addSound(clickFX, "SFX");
        badFXClip = sManager.addSound(badFX, "SFX");

        replayButton.GetOrAddComponent<MouseEventSystem>().MouseEvent += ReplayLevel;

        showLevel();
    }

    private void ReplayLevel(GameObject target, MouseEventType type)
    {
        if(type == MouseEventType.MOUSE_DOWN)
        {
            sManager.Play(clickFXClip);
            showLevel();
        }
    }

    private void showLevel()
    {
        if(currentLevel != null)
        {
            Destroy(currentLevel.gameObject);
            currentLevel = null;
        }

        // The events and missingPieces are set right after Instantiate and before the instance's
        // Start runs, so Start sees them. A null list makes the level pick new random gaps, and a
        // stored list repeats the previous gaps.
        currentLevel = Instantiate(levels[currentLevelIndex]);
        currentLevel.LevelDone += levelDone;
        currentLevel.DoSound += DoSound;
        currentLevel.UpdateMissingPieces += UpdateMissingPieces;
        currentLevel.missingPieces = missingPieces;
        currentLevel.gameObject.SetActive(true);
    }

    private void UpdateMissingPieces(List<int> missPieces)
    {
        if(missPieces == null)
        {
            this.missingPieces = null;
        }
        else
        {
            // The indices are copied into a new list held by the manager. A null argument clears
            // the list, so the next level picks fresh gaps.
            this.missingPieces = new List<int>();
            foreach(int e in missPieces)
            {
                this.missingPieces.Add(e);
            }
        }
    }

    private void levelDone(int index)
    {
        // Any other index, such as 0 after a wrong path, keeps currentLevelIndex unchanged and
        // replays the same level.
        if(index == 1)
        {
            currentLevelIndex++;
        }

        if(currentLevelIndex < levels.Length)
        {
            showLevel();
        }
        else
        {
            Debug.Log("End game good!");
            die((int)FeedbackType.Good);
        }

    }

    /// <summary>
    /// soundType 0 is a wrong path and costs a life, 1 is a success, and 2 is a placed piece.
    /// </summary>
    private void DoSound(int soundType)
    {
        if(soundType == 0)
        {
            sManager.Play(badFXClip);
            if(lifeHUD.decreaseLifes() <= 0)
            {
                Debug.Log("END GAME BAD");
                // The game is over, so the failed level is not reloaded.
                currentLevel.LevelDone -= levelDone;
                die((int)FeedbackType.Die);
            }
        }
        else if(soundType == 1)
        {
            sManager.Play(goodFXClip);
        }
        else if(soundType == 2)
        {
            sManager.Play(clickFXClip);
        }
    }
}

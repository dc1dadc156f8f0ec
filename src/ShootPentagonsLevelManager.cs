/*
 * Drives the shooting game across its levels. showLevel destroys any running level, instantiates a
 * fresh copy of levels[currentLevelIndex] and wires its LevelDone and DoSound events here.
 * LevelDone(1) advances to the next level and ends the game with a good result after the last one.
 * The replay button rebuilds the current level from its prefab, and DoSound turns the level's
 * codes into the three clips.
 */
using UnityEngine;
using EduUtils.Sound;
using EduUtils.Events;
using EduUtils.Visual;
using EduUtils.Interface;

public class ShootPentagonsLevelManager : MainGameScript
{

    public AudioClip goodFX;
    public AudioClip clickFX;
    public AudioClip popFX;

    public GameObject replayButton;
    public ShootPentagons[] levels;
    public int currentLevelIndex;
    ShootPentagons currentLevel;

    private SoundManager sManager;
    private SoundClip goodFXClip;
    private SoundClip clickFXClip;
    private SoundClip popFXClip;

    // Use this for initialization
    void Start()
    {
        SoundManager.reset();
        sManager = SoundManager.getInstance();

        goodFXClip = sManager.addSound(goodFX, SoundManager.SFX_CHANNEL);
        clickFXClip = sManager.addSound(clickFX, SoundManager.SFX_CHANNEL);
        popFXClip = sManager.addSound(popFX, SoundManager.SFX_CHANNEL);

        replayButton.GetOrAddComponent<MouseEventSystem>().MouseEvent += ReplayLevel;
        showLevel();
    }

    private void ReplayLevel(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.MOUSE_DOWN)
        {
            sManager.Play(clickFXClip);
            showLevel();
        }
    }

    void showLevel()
    {
        if (currentLevel != null)
        {
            Destroy(currentLevel.gameObject);
            currentLevel = null;
        }
        // A fresh instance each time, so a replay starts with every pentagon and count restored.
        currentLevel = Instantiate(levels[currentLevelIndex]);
        currentLevel.LevelDone += levelDone;
        currentLevel.DoSound += DoSound;

        currentLevel.gameObject.SetActive(true);
    }

    void levelDone(int index)
    {
        // Any other index shows the same level again.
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

    private void DoSound(int soundType)
    {
        // Codes match ShootPentagons: 0 for a hit pentagon, 1 for a cleared level, 2 for a shot.
        if (soundType == 0)
        {
            sManager.Play(popFXClip);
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

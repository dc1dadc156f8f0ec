using EduUtils.GameUtil;
using UnityEngine;
using EduUtils.Events;
using EduUtils.Sound;
using EduUtils.Interface;

/// <summary>
/// Loads the levels in order. Success moves to the next one, and failure reloads the same one at
/// the cost of a life.
/// </summary>
public class WakeCoalaLevelManager : MainGameScript
{

	public LifeHUD lifeHUD;

	//Sound
	public AudioClip goodFX, clickFX, badFX;

	//replay level button
	public GameObject replayButton;

	//levels array in order
	public WakeCoala[] levels;

	//current level index
	public int currentLevelIndex=0;

    //Audio when click or complete the level
	private SoundManager sManager;
	private SoundClip goodFXClip, clickFXClip, badFXClip;
	//current level loaded
	private WakeCoala currentLevel;

	// Use this for initialization
	void Start()
	{
		// Create SoundManager
		SoundManager.reset();
		this.sManager = SoundManager.getInstance();

		// Add audioclips
		this.goodFXClip = this.sManager.addSound(this.goodFX, "SFX");
		this.clickFXClip = this.sManager.addSound(this.clickFX, "SFX");
		this.badFXClip = this.sManager.addSound(this.badFX, "SFX");


		//click to replay the level
		this.replayButton.GetOrAddComponent<MouseEventSystem>().MouseEvent += this.ReplayLevel;

        // Shows the level at currentLevelIndex.
        this.showLevel();
	}

	/// <summary>
	/// Rebuilds the current level without changing its index or using a life.
	/// </summary>
	private void ReplayLevel(GameObject target, MouseEventType type)
	{
		if (type == MouseEventType.MOUSE_DOWN)
		{
			this.sManager.Play(this.clickFXClip);
			this.showLevel();
		}
	}

	private void showLevel()
	{
		//destroy last level first
		if (this.currentLevel != null)
		{
			// Destroying the old instance removes it along with its event subscriptions.
			Destroy(this.currentLevel.gameObject);
			this.currentLevel = null;
		}

		//add next level
		this.currentLevel = Instantiate(this.levels[this.currentLevelIndex]);
		//add listener to Done
		this.currentLevel.LevelDone += this.levelDone;
		//add listener DoSound
		this.currentLevel.DoSound += this.DoSound;
		//show next level
		currentLevel.gameObject.SetActive(true);
		//if is last level, sen info
		if (this.currentLevelIndex == this.levels.Length - 1) this.currentLevel.isLastLevel = true;
	}



	//handle level finished
	private void levelDone(int index)
	{
		//if level code is == 1 the user has done good
		if (index == 1) this.currentLevelIndex++; //go to the next level

		//if have levels, let's go
		if (this.currentLevelIndex < this.levels.Length)
		{
			//start next level
			this.showLevel();
		}
		else //otherwise all levels are done, user is done with the game
		{
			//if game is finished , send evento to the game manager to finish the game
			//tell game manager , user is done with the game

            Debug.Log("End game good!");
			// Reached only after the last level succeeds.
			die((int)FeedbackType.Good);
		}
	}
	/*
	   0 - BAD
	   1 - GOOD
	   2 - CLICK
	*/
	private void DoSound(int soundType)
	{
		//BAD
		if (soundType == 0)
		{
			this.sManager.Play(this.badFXClip);
            // Each failure costs one life, and losing the last one ends the game with die(0).
            if (lifeHUD.decreaseLifes() <= 0)
            {
                Debug.Log("END GAME BAD");
                //game no OKAY, user has failed all times
                //the game is over, so the failed level is not reloaded
                this.currentLevel.LevelDone -= this.levelDone;
                die((int)FeedbackType.Die);
			}
		}

		//GOOD
		if (soundType == 1) this.sManager.Play(this.goodFXClip);
		//CLICK
		if (soundType == 2) this.sManager.Play(this.clickFXClip);

	}
}

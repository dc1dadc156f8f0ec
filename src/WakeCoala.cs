using UnityEngine;
using EduUtils.Events;
using UnityEngine.Events;
using EduUtils.Visual;

/// <summary>
/// One level instance. It reports the outcome through LevelDone (0 fail, 1 success) and sounds
/// through DoSound (0 bad, 1 good, 2 click).
/// </summary>
public class WakeCoala : MonoBehaviour {

	public ParticleSystemCleaner goodEffectPrefab;
	public ParticleSystemCleaner boomEffectPrefab;

	public GameObject coala;
    public ObjectSequence coalaHead;
	public GameObject castana;
	[HideInInspector]
	public bool isLastLevel = false;

	public float coalaSleepSpeed = 0.5f;

    //can't double click
    public bool canClick = false;

    private int nextCoalaAnimPhaseIndex = 1;

	/* Events and Unity Actions to notice the LevelManager */
	// level done! (success/fail)
    public event UnityAction<int> LevelDone;
	//play a sound (0 => fail / 1 => success / 2 => click on ball)
    public event UnityAction<int> DoSound;

	#region MonoBehaviour implementation

	// Use this for initialization
	void Start () {

		//listen when coala is collide
		this.coala.AddComponent<ColliderEventSystem> ().ColliderEntered += CoalaColliderEntered;
		// A bomb hitting the chestnut ends the attempt as a failure.
		this.castana.AddComponent<ColliderEventSystem> ().ColliderEntered += CastanaColliderEntered;

		//sleep coala anim
		InvokeRepeating ("CoalaSleepAnim", this.coalaSleepSpeed, this.coalaSleepSpeed);

        canClick = true;
	}

	// listen when bomb colide with castana
	private void CastanaColliderEntered(ColliderEventSystem eventTarget, Collider2D other)
	{
		// Matches on name, so any collider whose name contains "bomba" counts as a bomb.
		if (other.name.Contains ("bomba")) {

            //stop castana movement
            Destroy(eventTarget.gameObject);

			//play BOMB exploside animation
			ParticleSystemCleaner exploid = Instantiate (this.boomEffectPrefab, other.transform.position, Quaternion.identity);
			// The level resets only after the explosion effect finishes.
			exploid.ParticleSystemDone += BoomEffectDone;

			Destroy (other.gameObject); //destroy the bomb
		}
	}

	//animation to coala eyes
	private void CoalaSleepAnim()
	{
        // Swaps head children 1 and 0 every coalaSleepSpeed seconds.
        coalaHead.setCurrentChildIndex(this.nextCoalaAnimPhaseIndex);

		this.nextCoalaAnimPhaseIndex = (this.nextCoalaAnimPhaseIndex == 1 ? 0 : 1);
	}


	//when coala is awake with CASTANA
	private void CoalaColliderEntered(ColliderEventSystem eventTarget, Collider2D other)
	{

		// Needs the exact name "castana".
		if (other.name == "castana") {
            canClick = false;

            //stop eyes animation
			CancelInvoke();
			//change texture

			if (isLastLevel)
            {
                // Child 3 is the awake head on the last level and child 2 on the others.
                coalaHead.setCurrentChildIndex(3);
            }
            else
            {
                coalaHead.setCurrentChildIndex(2);
            }

			//play sound
			if (DoSound != null) DoSound (1);

			//play CASTANA and STARS animation
			ParticleSystemCleaner effect = Instantiate (this.goodEffectPrefab, other.transform.position, Quaternion.identity);
			// Success is reported only after the effect finishes.
			effect.ParticleSystemDone += GoodEffectDone;

			//destroy castana
			Destroy (other.gameObject);
		}


	}
	/* Particle System Event */
    #region ParticleSystemEvent Impkementation
	//when gobome effect end = missed
	private void BoomEffectDone(ParticleSystemEvent target)
	{
		// Runs only once the explosion effect has finished.
		ResetLevel ();
	}

	//when good effect end = DONE
	private void GoodEffectDone(ParticleSystemEvent target)
	{
		Debug.Log ("Good level end, load next level");

		if (LevelDone != null)
			LevelDone (1);
	}
    #endregion


	//reset current level
	public void ResetLevel()
	{
        //stop double click
        canClick = false;

        //stop eyes animation
        CancelInvoke();

		// Sends DoSound(0) before LevelDone(0), so the manager takes a life before it reloads the
		// level.
		Debug.Log ("RESET LEVEL");
		//play sale badfx sound
		if (DoSound != null)
			DoSound (0);

		//tell LevelManager to reset level
		if (LevelDone != null)
			LevelDone (0);
	}


	//click on item
	public void DoClickSound()
	{
		//sound
		if (DoSound != null)
			DoSound (2);
	}

	#endregion


}

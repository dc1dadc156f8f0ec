/*
 * Runs one maze level in which some path cells of goodPieces are hidden. The child fills them from
 * a row of sample pieces, then presses OK to have a character walk the path. MazeCellController
 * records each cell's starting sequence child and rotation, which AllGoodPiecesFound later
 * compares against. MazeRunner reports to its host through three events: DoSound for sounds,
 * UpdateMissingPieces for the chosen gaps, and LevelDone. LevelDone carries 1 after the path has
 * been walked, or 0 to retry after a wrong path.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using EduUtils.Events;
using EduUtils.GameUtil;
using EduUtils.Interface;
using EduUtils.Sound;
using EduUtils.Visual;
using UnityEngine;
using UnityEngine.Events;


/// <summary>
/// Stores a path cell's starting state in Start, before any player change, as the reference for a
/// correct fill.
/// </summary>
public class MazeCellController : MonoBehaviour {

	public uint originalSequenceIndex;
	public Quaternion originalRotation;

	// Use this for initialization
	void Start () {
		originalSequenceIndex = this.gameObject.GetComponent<ObjectSequence>().CurrentChildIndex;
		originalRotation = this.transform.rotation;
	}
}



public class MazeRunner : MonoBehaviour {

	public ParticleSystemCleaner goodEffectPrefab;
	public ObjectSequence[] goodPieces;
	public ObjectSequence[] samplePieces;

	public event UnityAction<int> LevelDone;
	public event UnityAction<int> DoSound;
	public event UnityAction<List<int>> UpdateMissingPieces;

	public Transform rockarel;
	public Animator rockarelAnimator;
	/// <summary>
	/// Seconds spent moving between two consecutive path cells.
	/// </summary>
	public float rockerelUnitSpeed = 0.3f;

	public GameObject okButton;

	public bool canClick;	

	[HideInInspector]
	public List<int> missingPieces;

	/// <summary>
	/// The sample piece currently highlighted in red, or null when none is chosen.
	/// </summary>
	private ObjectSequence samplePieceSelected;

	// Use this for initialization
	void Start () {

		// A null list means the host gave no gaps, so new ones are drawn and reported. Otherwise
		// the given list is rebuilt, so a retry shows the same gaps.
		if(this.missingPieces == null){
			this.missingPieces = new List<int>();
	
			// samplePieces.Length must be at most goodPieces.Length - 2, because the integer
			// Random.Range excludes its upper bound and only indices 1 to Length - 2 are drawn.
			// The Contains check keeps the drawn indices distinct.
			for(int i = 0; i < samplePieces.Length; i++){
				int rnd;

				do{
					//limit 1-7 because 0,8(start and end) are never missing
					rnd = UnityEngine.Random.Range(1,goodPieces.Length-1);
				}while(this.missingPieces.Contains(rnd));
				
				this.missingPieces.Add(rnd);
				
				// A gap keeps its real sequence child but hides its sprite. It gets a 2.1 by 2.1
				// collider and a click handler so it can be clicked.
				goodPieces[rnd].CurrentChild.GetComponent<SpriteRenderer>().enabled = false;
				goodPieces[rnd].gameObject.AddComponent<BoxCollider2D>().size = new Vector2(2.1f, 2.1f);
				goodPieces[rnd].gameObject.AddComponent<SequenceMouseEvent>().MouseEvent += MissingPieceClicked;

				// Sample i copies the hidden cell's child and rotation, so it shows the piece
				// removed from cell missingPieces[i].
				samplePieces[i].setCurrentChildIndex((int)goodPieces[rnd].CurrentChildIndex);
				samplePieces[i].CurrentChild.transform.rotation = goodPieces[rnd].CurrentChild.transform.rotation;

			}

			if(UpdateMissingPieces != null){
				UpdateMissingPieces(this.missingPieces);
			}
			
		}else{
			// Uses the first samplePieces.Length entries of the given list.
			for(int i = 0; i < samplePieces.Length; i++){

				goodPieces[missingPieces[i]].CurrentChild.GetComponent<SpriteRenderer>().enabled = false;
				goodPieces[missingPieces[i]].gameObject.AddComponent<BoxCollider2D>().size = new Vector2(2.1f, 2.1f);
				goodPieces[missingPieces[i]].gameObject.AddComponent<SequenceMouseEvent>().MouseEvent += MissingPieceClicked;

				samplePieces[i].setCurrentChildIndex((int)goodPieces[missingPieces[i]].CurrentChildIndex);
				samplePieces[i].CurrentChild.transform.rotation = goodPieces[missingPieces[i]].CurrentChild.transform.rotation;

			}
		}
		

		foreach(ObjectSequence os in samplePieces){
			os.gameObject.AddComponent<SequenceMouseEvent>().MouseEvent += SamplePieceClicked;
		}

		okButton.AddComponent<MouseEventSystem>().MouseEvent += OkButtonClicked;

		PutQ();
	}

	private void OkButtonClicked(GameObject target, MouseEventType type){
		if(type == MouseEventType.MOUSE_DOWN && this.canClick){
			if(AllGoodPiecesFound()){

				this.canClick = false;
				Debug.Log("GOOD PATH");
				if(DoSound != null){
					DoSound(1);
				}
				Instantiate(goodEffectPrefab, Vector3.zero, Quaternion.identity);
				// canClick stays false from here on, and the level ends through GoodEffectDone.
				StartCoroutine(MoveRockarel());

			}else{
				this.canClick = false;
				Debug.Log("BAD PATH");
				if(DoSound != null){
					DoSound(0);
				}
				// Invoke calls ResetLevel by name after one second, giving the bad sound time to
				// play before the host replaces this level.
				Invoke("ResetLevel", 1.0f);
			}
		}
	}

	private void ResetLevel(){
		if(LevelDone != null){
			LevelDone(0);
		}
	}

	private void SamplePieceClicked(ObjectSequence target, MouseEventType type){
		if(type == MouseEventType.MOUSE_DOWN && this.canClick){
			// Clicking a sample selects it in red, clicking the same sample again deselects it,
			// and clicking another sample moves the selection.
			if(this.samplePieceSelected == null){
				this.samplePieceSelected = target;
				this.samplePieceSelected.CurrentChild.GetComponent<SpriteRenderer>().color = Color.red;
			}else{
				if(this.samplePieceSelected == target){
					this.samplePieceSelected.CurrentChild.GetComponent<SpriteRenderer>().color = Color.white;
					this.samplePieceSelected = null;
				}else{
					this.samplePieceSelected.CurrentChild.GetComponent<SpriteRenderer>().color = Color.white;
					this.samplePieceSelected = target;
					this.samplePieceSelected.CurrentChild.GetComponent<SpriteRenderer>().color = Color.red;
				}
			}
		}
	}

	private void MissingPieceClicked(ObjectSequence target, MouseEventType type){
		if(type == MouseEventType.MOUSE_DOWN && this.canClick){
			if(this.samplePieceSelected == null){
				return;
			}
			// A filled cell has its sprite enabled again, so later clicks on it return here and it
			// cannot be refilled.
			SpriteRenderer sr = target.CurrentChild.GetComponent<SpriteRenderer>();
			if(sr.enabled){ //should never go in here because the other side of the "if" will never execute
				return;
			}

			this.canClick = false;
			
			// The used sample stops responding to clicks and its sprite is hidden, so each sample
			// is placed at most once.
			this.samplePieceSelected.gameObject.GetComponent<SequenceMouseEvent>().MouseEvent -= SamplePieceClicked;

			//we will never get here if not clicking the correct piece because the collider is there only if it's missing one element
			if(DoSound != null){
				DoSound(2);
			}
			sr.enabled = true;
			// The cell takes the sample's child index and rotation. It counts as correct only if
			// both equal what MazeCellController recorded.
			target.setCurrentChildIndex((int)this.samplePieceSelected.CurrentChildIndex);
			target.transform.rotation = samplePieceSelected.CurrentChild.transform.rotation;

			//turn off the sample piece
			samplePieceSelected.CurrentChild.GetComponent<SpriteRenderer>().enabled = false;
			samplePieceSelected = null;
			this.canClick = true;
		}
	}

	private IEnumerator MoveRockarel(){
		this.rockarelAnimator.enabled = true;

		// Each cell is visited in array order: the character turns to face it and tweens there
		// linearly, and each wait is 0.01 s longer than the tween. Example: 9 cells at 0.3 s take
		// about 9 × 0.31 = 2.79 s.
		for(int i = 0; i < goodPieces.Length; i++){
			RotateRockarel(goodPieces[i].transform.position);
			this.rockarel.DOMove(goodPieces[i].transform.position, this.rockerelUnitSpeed).SetEase(Ease.Linear);
			yield return new WaitForSeconds(this.rockerelUnitSpeed+0.01f);
			
		}

		this.rockarelAnimator.enabled = false;

		if(DoSound != null){
			DoSound(1);
		}
		Instantiate(goodEffectPrefab, Vector3.zero, Quaternion.identity).ParticleSystemDone += GoodEffectDone;
	}

	private void RotateRockarel(Vector3 target){
		Vector3 direction = target - this.rockarel.position;
		// Atan2 gives the direction's angle from +X, and subtracting 90 turns a sprite drawn
		// facing +Y toward that direction. Example: moving right, (1, 0) gives 0° − 90° = −90°,
		// turning the character clockwise to face right.
		Quaternion rotation = Quaternion.AngleAxis(Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg - 90, Vector3.forward);
		this.rockarel.rotation = rotation;
	}

	private void GoodEffectDone(ParticleSystemEvent target){

		// Clearing the host's stored gaps lets the next level draw its own.
		if(UpdateMissingPieces != null){
			UpdateMissingPieces(null);
		}

		Debug.Log("END LEVEL GOOD");
		if(LevelDone != null){
			LevelDone(1);
		}
	}

	private bool AllGoodPiecesFound(){
		bool found = true;
		// A gap passes when its child index and rotation match the recorded ones and its sprite is
		// shown. An empty list passes.
		for(int i = 0; i < this.missingPieces.Count; i++){
			MazeCellController mcc = goodPieces[this.missingPieces[i]].gameObject.GetComponent<MazeCellController>();
			if((goodPieces[this.missingPieces[i]].CurrentChildIndex != mcc.originalSequenceIndex)
				|| !(goodPieces[this.missingPieces[i]].transform.rotation == mcc.originalRotation) 
				|| !goodPieces[this.missingPieces[i]].CurrentChild.GetComponent<SpriteRenderer>().enabled)
			{
				found = false;
				break;
			}
		}
		return found;
	}

	private void PutQ(){
		// Opens input after Start has built the gaps.
		this.canClick = true;
	}
}

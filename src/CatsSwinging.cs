/*
 * Plays rounds in which the player's swing (index 0) and the enemy's (index 1) bob up and down
 * while a row of bricks shows letters or words and a sound names the correct one. Space or a click
 * lunges the player's seat, and goodBrick-tagged bricks it hits are pushed right until they fall.
 * If the fallen brick shows the named item the player scores; otherwise EnemyTurn knocks the
 * correct brick out to the left and the enemy scores. After each point MoveBricks brings in a new
 * question from SetupWords and PutQ restarts the swings, until a score reaches scoreToWin.
 */
using EduUtils.Events;
using EduUtils.GameUtil;
using EduUtils.Interface;
using EduUtils.Common;
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using EduUtils.Sound;
using EduUtils.Visual;
using Random = UnityEngine.Random;

public class CatsSwinging : MainGameScript
{
    public AudioClip clickFX, goodFX, badFX;
    public MultiDimensionalSoundArray[] sounds;
    public ParticleSystemCleaner goodEffectPrefab;
    public ParticleSystemCleaner poofEffectPrefab;
    public GameObject objectForClicking;
    public ObjectSequence[] words;
    public MultiDimensionalSpriteArray[] lettersAndWords;
    public int scoreToWin = 7;
    public int changeFromLettersToWordsAtScore = 3;
    public GameObject[] bricks;
    public ObjectSequence[] catSequences;
    public GameObject[] swings;
    public float upSwingY = 13f;
    public float downSwingY = 4.5f;
    public float timeCalcSpeed = 0.3f;
    public ObjectSequence[] scoreNumbers;
    public GameObject[] seats;
    public float brickFallY = -4.82f;
    public float bricksMoveSpeed = 1f;
    public Transform bricksParent;
    public GameObject relistenButton;
    public bool canClick = false;

    private TimeCalculator timeCalc;
    private Vector3[] brickOriginalPositions;
    private int goodLetterOrWordIndex;
    private int currentLetterOrWord;
    private Randomizer rndLetter, rndWord;
    /// <summary>
    /// Per-swing target height for the next vertical leg, which MoveSwing toggles between
    /// downSwingY and upSwingY.
    /// </summary>
    private float[] nextSwingY = new float[2];
    private float[] swingsOriginalXPositions = new float[2];
    /// <summary>
    /// Keys of the form group_item, e.g. "6_2", so a question is never repeated within one game.
    /// </summary>
    private List<string> usedLetterAndWordCombinations;
    private int goodBrickIndex;
    /// <summary>
    /// Delays the enemy swing's first start by one second; PutQ zeroes it so later rounds start
    /// both swings together.
    /// </summary>
    private float initialEnemyDelay = 1f;
    private SoundManager sManager;
    private SoundClip clickFXClip, goodFXClip, badFXClip;
    private SoundClip[][] soundFXClips;
    private AudibleSound playingSound;
    private bool canPlaySound = true;

    private void Start( )
    {
        SoundManager.reset( );
        sManager = SoundManager.getInstance( );
        clickFXClip = sManager.addSound( clickFX, "SFX" );
        goodFXClip = sManager.addSound( goodFX, "SFX" );
        badFXClip = sManager.addSound( badFX, "SFX" );
        // Builds a clip table indexed [group][item], matching currentLetterOrWord and
        // goodLetterOrWordIndex, which SaySound uses to play the target's sound.
        soundFXClips = new SoundClip[sounds.Length][];
        for ( int i = 0; i < sounds.Length; i++ )
        {
            soundFXClips[i] = new SoundClip[sounds[i].elements.Length];
            for ( int j = 0; j < sounds[i].elements.Length; j++ )
            {
                soundFXClips[i][j] = sManager.addSound( sounds[i][j], "SFX" );
            }
        }

        objectForClicking.AddComponent<MouseEventSystem>( ).MouseEvent += ObjectForClickingClicked;
        usedLetterAndWordCombinations = new List<string>( );
        initialEnemyDelay = 1f;
        brickOriginalPositions = new Vector3[bricks.Length];
        for ( int i = 0; i < brickOriginalPositions.Length; i++ )
        {
            brickOriginalPositions[i] = bricks[i].transform.localPosition;
        }

        // rndLetter is built with bounds 0 and 4 and rndWord from 5 up to the last group of
        // lettersAndWords[0]; SetupWords draws from rndLetter while the player's score is below
        // changeFromLettersToWordsAtScore.
        rndLetter = new Randomizer( 0, 4, true );
        rndWord = new Randomizer( 5, lettersAndWords[0].elements.Length - 1, true );
        timeCalc = new TimeCalculator( 1f, timeCalcSpeed );
        nextSwingY[0] = downSwingY;
        swingsOriginalXPositions[0] = swings[0].transform.position.x;
        nextSwingY[1] = downSwingY;
        swingsOriginalXPositions[1] = swings[1].transform.position.x;
        // Only the player's seat listens for bricks; the enemy's hits are driven entirely by
        // tweens in EnemyTurn.
        seats[0].GetOrAddComponent<ColliderEventSystem>( ).ColliderEntered += SeatColliderEntered;
        relistenButton.GetOrAddComponent<MouseEventSystem>( ).MouseEvent += RelistenButtonClicked;
        SetupWords( );
        PutQ( );
    }

    private void RelistenButtonClicked( GameObject target, MouseEventType type )
    {
        if ( type == MouseEventType.MOUSE_CLICK && canClick && canPlaySound )
        {
            StartCoroutine( SaySound( ) );
        }
    }

    private IEnumerator SaySound( )
    {
        // Blocks replays until the clip's length has passed, so the relisten button cannot stack
        // overlapping copies.
        canPlaySound = false;
        playingSound = sManager.Play( soundFXClips[currentLetterOrWord][goodLetterOrWordIndex] );
        yield return new WaitForSeconds( playingSound.Length );
        canPlaySound = true;
    }

    private void SeatColliderEntered( ColliderEventSystem eventTarget, Collider2D other )
    {
        // A badBrick just stops the lunge and returns the swing to its rest x before it resumes
        // bobbing; the brick itself is not moved.
        if ( other.tag == "badBrick" )
        {
            swings[0].transform.DOKill( );
            swings[0].transform.DOMoveX( swingsOriginalXPositions[0], 0.2f ).SetEase( Ease.Linear ).OnComplete( ( ) =>
            {
                MoveSwing( 0 );
                canClick = true;
            } );
        }
        else if ( other.tag == "goodBrick" )
        {
            // DOKill cancels the MoveCat tweens, so their return callback does not run and this
            // return path takes its place.
            swings[0].transform.DOKill( );
            sManager.Play( clickFXClip );
            swings[0].transform.DOMoveX( swingsOriginalXPositions[0], 0.2f ).SetEase( Ease.Linear ).OnComplete( ( ) =>
            {
                MoveSwing( 0 );
                canClick = true;
            } );
            // Each hit nudges the brick 1.5 right, and it only falls once past 2.99, so a brick
            // starting at x 0 needs two hits (1.5, then 3.0).
            other.transform.DOMoveX( other.transform.position.x + 1.5f, 0.2f ).SetEase( Ease.Linear ).OnComplete( ( ) =>
            {
                if ( other.transform.position.x >= 2.99f )
                {
                    canClick = false;
                    float time = timeCalc.calcTime( other.transform.position, new Vector3( other.transform.position.x, brickFallY, 0 ) );
                    // Halving the computed time makes the drop twice as fast as timeCalc's pace
                    // for that distance.
                    other.transform.DOMoveY( brickFallY, time * 0.5f ).SetEase( Ease.Linear ).OnComplete( ( ) => { GiveScoreToPlayer( other.gameObject ); } );
                }
            } );
        }
    }

    private void GiveScoreToPlayer( GameObject brickToHide )
    {
        brickToHide.SetActive( false );
        Instantiate( poofEffectPrefab, brickToHide.transform.position, Quaternion.identity );
        canClick = false;
        // Reads the item index shown on the active sequence of the brick's fourth child; matching
        // goodLetterOrWordIndex means the brick that fell is the named one.
        if ( brickToHide.transform.GetChild( 3 ).gameObject.GetComponent<ObjectSequence>( ).CurrentChild.GetComponent<ObjectSequence>( ).CurrentChildIndex ==
             goodLetterOrWordIndex )
        {
            sManager.Play( goodFXClip );
            catSequences[0].setCurrentChildIndex( 1 );
            catSequences[1].setCurrentChildIndex( 2 );
            // The score is the displayed digit's index plus one, clamped to the last digit: with 8
            // digits at index 7 it stays 7.
            int score = ( int )scoreNumbers[0].CurrentChildIndex + 1;
            if ( score >= scoreNumbers[0].children.Length ) score = scoreNumbers[0].children.Length - 1;
            scoreNumbers[0].setCurrentChildIndex( score );

            if ( score >= scoreToWin )
            {
                swings[0].transform.DOKill( );
                swings[1].transform.DOKill( );
                Debug.Log( "END GAME GOOD" );
                die( ( int )FeedbackType.Good );
            }
            else
            {
                MoveBricks( );
            }
        }
        else
        {
            sManager.Play( badFXClip );
            // A wrong brick still disappears, and the enemy then takes the correct one.
            EnemyTurn( );
        }
    }

    private void EnemyTurn( )
    {
        swings[1].transform.DOKill( );
        catSequences[0].setCurrentChildIndex( 2 );
        catSequences[1].setCurrentChildIndex( 1 );
        // The enemy swing travels to the correct brick's height before lunging, so its hit lands
        // on that brick.
        float yPos = bricks[goodBrickIndex].transform.position.y;
        Debug.Log( "goodYPos: " + yPos );
        float time = timeCalc.calcTime( swings[1].transform.position, new Vector3( swings[1].transform.position.x, yPos, 0 ) );
        swings[1].transform.DOMoveY( yPos, time ).SetEase( Ease.Linear ).OnComplete( ( ) =>
        {
            swings[1].transform.DOMoveX( swings[1].transform.position.x - 2f, 0.25f ).SetEase( Ease.Linear ).OnComplete( ( ) =>
            {
                swings[1].transform.DOMoveX( swings[1].transform.position.x + 2f, 0.25f ).SetEase( Ease.Linear ).OnComplete( ( ) => { MoveSwing( 1 ); } );
                float time2 = timeCalc.calcTime( bricks[goodBrickIndex].transform.position, new Vector3( -3f, bricks[goodBrickIndex].transform.position.y, 0 ) );
                // Disabling the collider keeps the brick from triggering the player's seat as it
                // slides past; GiveScoreToEnemy turns it back on.
                bricks[goodBrickIndex].GetComponent<BoxCollider2D>( ).enabled = false;
                // Slides to x -3 and then drops to brickFallY, mirroring the player's push to the
                // right.
                bricks[goodBrickIndex].transform.DOMoveX( -3f, time2 * 0.5f ).SetEase( Ease.Linear ).OnComplete( ( ) =>
                {
                    float time3 = timeCalc.calcTime( bricks[goodBrickIndex].transform.position, new Vector3( bricks[goodBrickIndex].transform.position.x, brickFallY, 0 ) );
                    bricks[goodBrickIndex].transform.DOMoveY( brickFallY, time3 * 0.5f ).SetEase( Ease.Linear ).OnComplete( ( ) => { GiveScoreToEnemy( bricks[goodBrickIndex] ); } );
                } );
            } );
        } );
    }

    private void GiveScoreToEnemy( GameObject brickToHide )
    {
        brickToHide.SetActive( false );
        Instantiate( poofEffectPrefab, brickToHide.transform.position, Quaternion.identity );
        int score = ( int )scoreNumbers[1].CurrentChildIndex + 1;
        if ( score >= scoreNumbers[1].children.Length ) score = scoreNumbers[1].children.Length - 1;
        scoreNumbers[1].setCurrentChildIndex( score );
        if ( score >= scoreToWin )
        {
            swings[0].transform.DOKill( );
            swings[1].transform.DOKill( );
            Debug.Log( "END GAME BAD" );
            die( ( int )FeedbackType.Die );
        }
        else
        {
            // Re-enables the collider that EnemyTurn switched off, before the brick is reused in
            // the next round.
            brickToHide.GetComponent<BoxCollider2D>( ).enabled = true;
            MoveBricks( );
        }
    }

    private void MoveBricks( )
    {
        // Slides the brick row down to y -10, snaps it above the screen to y 11, loads the new
        // question and slides it back to 0; the swings keep bobbing until the final callback kills
        // and restarts them.
        bricksParent.DOMoveY( -10f, bricksMoveSpeed ).SetEase( Ease.Linear ).OnComplete( ( ) =>
        {
            bricksParent.position = new Vector3( 0, 11f, 0 );
            SetupWords( );
            catSequences[0].setCurrentChildIndex( 0 );
            catSequences[1].setCurrentChildIndex( 0 );
            bricksParent.DOMoveY( 0f, bricksMoveSpeed ).SetEase( Ease.Linear ).OnComplete( ( ) =>
            {
                swings[0].transform.DOKill( );
                swings[1].transform.DOKill( );
                PutQ( );
            } );
        } );
    }


    private void PutQ( )
    {
        MoveSwing( 0 );
        // Only the enemy swing gets the delay, and MoveSwing applies it to the first leg alone.
        MoveSwing( 1, initialEnemyDelay );
        initialEnemyDelay = 0f;
        canClick = true;
    }

    private void SetupWords( )
    {
        for ( int i = 0; i < brickOriginalPositions.Length; i++ )
        {
            // Restores every brick's position and visibility, undoing pushes, falls and
            // SetActive(false) from the last round.
            bricks[i].transform.localPosition = brickOriginalPositions[i];
            if ( !bricks[i].activeSelf ) bricks[i].SetActive( true );
        }

        // find available option
        string combination;
        do
        {
            // Switches from letter groups to word groups once the player's score index reaches
            // changeFromLettersToWordsAtScore.
            if ( scoreNumbers[0].CurrentChildIndex < changeFromLettersToWordsAtScore ) currentLetterOrWord = rndLetter.getRandom( false );
            else currentLetterOrWord = rndWord.getRandom( false );
            // The item is drawn from the count in lettersAndWords[0], then used for every
            // position's group.
            goodLetterOrWordIndex = Random.Range( 0, lettersAndWords[0][currentLetterOrWord].children.Length );
            combination = currentLetterOrWord + "_" + goodLetterOrWordIndex;
        } while ( usedLetterAndWordCombinations.Contains( combination ) );

        usedLetterAndWordCombinations.Add( combination );

        // Picks which position shows the correct item; goodBrickIndex is then found as the brick
        // that parents that position.
        int goodPositionIndex = Random.Range( 0, words.Length );
        Debug.Log( "good position: " + goodPositionIndex );
        StartCoroutine( SaySound( ) );
        List<int> usedLettersOrWords = new List<int>( );
        usedLettersOrWords.Add( goodLetterOrWordIndex );
        for ( int i = 0; i < words.Length; i++ )
        {
            words[i].setCurrentChildIndex( currentLetterOrWord );
            if ( i == goodPositionIndex )
            {
               lettersAndWords[i][currentLetterOrWord].setCurrentChildIndex( goodLetterOrWordIndex );
               goodBrickIndex = Array.IndexOf( bricks, words[i].transform.parent.gameObject );
            }
            else
            {
               int letterOrWordIndex;
               // Distractors are redrawn until unused, so no two positions show the same item;
               // this loop only ends if each group holds at least words.Length items.
               do
               {
                    letterOrWordIndex = Random.Range( 0, lettersAndWords[i][currentLetterOrWord].children.Length );
               } while ( usedLettersOrWords.Contains( letterOrWordIndex ) );
                usedLettersOrWords.Add( letterOrWordIndex );
                lettersAndWords[i][currentLetterOrWord].setCurrentChildIndex( letterOrWordIndex );
            }
        }
    }

    private void MoveSwing( int index, float waitTime = 0f )
    {
        float time = timeCalc.calcTime( swings[index].transform.position, new Vector3( swings[index].transform.position.x, nextSwingY[index], 0 ) );
        swings[index].transform.DOMoveY( nextSwingY[index], time ).SetEase( Ease.Linear ).SetDelay( waitTime ).OnComplete( ( ) =>
        {
            // Flips the target after each leg: with the defaults the swing goes to 4.5, then to
            // 13, then to 4.5 again, until a DOKill stops it.
            nextSwingY[index] = nextSwingY[index] == downSwingY ? upSwingY : downSwingY;
            MoveSwing( index );
        } );
    }

    private void Update( )
    {
        // canClick gates both space and the click object, so a lunge can't start while one is
        // running or a brick is in play.
        if ( !canClick ) return;

        if ( Input.GetKeyDown( KeyCode.Space ) )
        {
            MoveCat( );
        }
    }

    private void MoveCat( )
    {
        canClick = false;
        swings[0].transform.DOKill( );
        // Lunges the seat 4 units right and back in 0.25 s each; a brick hitting the seat
        // interrupts this through SeatColliderEntered.
        swings[0].transform.DOMoveX( swings[0].transform.position.x + 4f, 0.25f ).SetEase( Ease.Linear ).OnComplete( ( ) =>
        {
            swings[0].transform.DOMoveX( swings[0].transform.position.x - 4f, 0.25f ).SetEase( Ease.Linear ).OnComplete( ( ) =>
            {
                MoveSwing( 0 );
                canClick = true;
            } );
        } );
    }

    private void ObjectForClickingClicked( GameObject target, MouseEventType type )
    {
        if ( type == MouseEventType.MOUSE_DOWN && canClick )
        {
            MoveCat( );
        }
    }
}

/// <summary>
/// Serializable so Unity can store the per-group clip lists in the inspector; Start reads item j of
/// group i as sounds[i][j].
/// </summary>
[Serializable]
public class MultiDimensionalSoundArray : MultiDimensionalArray<AudioClip>
{
    public MultiDimensionalSoundArray( int size ) : base( size )
    {
    }
}

/*
 * Runs one level of a grid puzzle in which a hedgehog keeps walking from cell to cell while the
 * player places and turns arrows on empty cells to steer it to the apple showing the target
 * syllable. PutQ draws or restores that syllable and starts the walk. MoveHedgehog tweens to the
 * next cell and, on arrival, collects a matching apple, destroys a wrong one, or calls
 * SelectNextCell and moves again. The level manager sets the shared randomizer and the remembered
 * indices before Start runs, and it listens to the three events.
 */
using DG.Tweening;
using EduUtils.Events;
using EduUtils.GameUtil;
using EduUtils.Visual;
using UnityEngine;
using UnityEngine.Events;

public class HedgehogFindSylabes : MonoBehaviour
{
    public ParticleSystemCleaner goodEffectPrefab;
    /// <summary>
    /// Passed to DOMove as the tween duration, so it is seconds per cell: a larger value makes the
    /// hedgehog slower.
    /// </summary>
    public float hedgehogMoveSpeed = .5f;
    public Transform hedgehogTransform;
    public GameObject arrowPrefab;
    /// <summary>
    /// Each cell gets a click handler in Start, and cells[0] is the first cell the hedgehog walks
    /// to.
    /// </summary>
    public HedgehogCellController[] cells;
    /// <summary>
    /// Its children are the syllables, and each is itself an ObjectSequence of variants; child 0 of
    /// the chosen variant is destroyed when the syllable is collected.
    /// </summary>
    public ObjectSequence word;
    [HideInInspector] public Randomizer rndSylabe;
    /// <summary>
    /// -1 makes PutQ draw a new syllable; any other value, together with goodSylabeSequenceIndex,
    /// restores the one shown before a replay.
    /// </summary>
    [HideInInspector] public int goodSylabeIndex;
    [HideInInspector] public int goodSylabeSequenceIndex;
    /// <summary>
    /// Syllable used by the previous level, or -1 for none; PutQ keeps drawing until it gets a
    /// different one.
    /// </summary>
    [HideInInspector] public int lastSylabeIndex = -1;
    /// <summary>
    /// The cell the hedgehog is walking to; after arrival, its arrow or its neighbour links choose
    /// the next step.
    /// </summary>
    HedgehogCellController hedgehogNextCell;
    /// <summary>
    /// Current heading (0 right, 1 up, 2 left, 3 down), starting at 0; it is the preferred
    /// direction on cells without an arrow.
    /// </summary>
    int hedgehogOrientation;
    /// <summary>
    /// Turned off when the matching apple is reached, so arrows cannot change during the collect
    /// animation.
    /// </summary>
    public bool canClick;
    /// <summary>
    /// The manager sets rndSylabe and the index fields right after Instantiate, and that works
    /// because Unity runs Start later.
    /// </summary>
    void Start()
    {
        foreach (HedgehogCellController cell in cells)
        {
            cell.gameObject.AddComponent<MouseEventSystem>().MouseEvent += CellClicked;
        }
        hedgehogNextCell = cells[0];
        PutQ();
    }

    /// <summary>
    /// Each press on a cell without an apple cycles its arrow through none, 0, 90, 180 and 270
    /// degrees, then none again.
    /// </summary>
    void CellClicked(GameObject target, EduUtils.Events.MouseEventType type)
    {
        if (type == EduUtils.Events.MouseEventType.MOUSE_DOWN)
        {
            if (canClick)
            {
                HedgehogCellController hedgehogCellController = target.GetComponent<HedgehogCellController>();
                // After an apple is destroyed, Unity's equality reads this field as null, so an
                // emptied apple cell accepts arrows.
                if (hedgehogCellController.appleSequence != null)
                {
                    return;
                }
                int index = System.Array.IndexOf(cells, hedgehogCellController);

                if (DoSound != null)
                {
                    DoSound(2);
                }


                if (cells[index].arrow == null)
                {

                    // A new arrow is spawned unrotated, so it reads 0 degrees and points right in
                    // SelectNextCell.
                    GameObject arrow = Instantiate(arrowPrefab, target.transform.position, Quaternion.identity);
                    arrow.transform.parent = target.transform;
                    cells[index].arrow = arrow.transform;
                }
                else
                {
                    // Example: an arrow at 180 turns to 270 (down); one more press reaches 360,
                    // which the check below removes.
                    cells[index].arrow.Rotate(new Vector3(0, 0, 90));
                    // Euler angles can read a little off 0, or 360, after rotation, so the angle is
                    // rounded and both 0 and 360 mean a full turn.
                    if (System.Math.Round(cells[index].arrow.eulerAngles.z) % 360 == 0)
                    {
                        Destroy(cells[index].arrow.gameObject);
                        cells[index].arrow = null;
                    }
                }
            }
        }

    }

    /// <summary>
    /// Draws a fresh target or restores the remembered one, then starts the walk and enables
    /// clicks; fresh picks go out through UpdateSylabeIndex so the manager can hand them back on
    /// replay.
    /// </summary>
    void PutQ()
    {
        if (goodSylabeIndex == -1)
        {
            // Redraws until the syllable differs from the previous level's, so consecutive levels
            // don't share it.
            do
            {
                goodSylabeIndex = rndSylabe.getRandom(false);
            } while (goodSylabeIndex == lastSylabeIndex);

            lastSylabeIndex = goodSylabeIndex;
            word.setCurrentChildIndex(goodSylabeIndex);
            ObjectSequence goodSylabe = word.CurrentChild.GetComponent<ObjectSequence>();

            goodSylabeSequenceIndex = Random.Range(0, goodSylabe.children.Length);
            goodSylabe.setCurrentChildIndex(goodSylabeSequenceIndex);

            if (UpdateSylabeIndex != null)
            {
                UpdateSylabeIndex(goodSylabeIndex, goodSylabeSequenceIndex);
            }
        }
        else
        {
            word.setCurrentChildIndex(goodSylabeIndex);
            word.CurrentChild.GetComponent<ObjectSequence>().setCurrentChildIndex(goodSylabeSequenceIndex);
        }


        MoveHedgehog();

        canClick = true;
    }

    /// <summary>
    /// Each call tweens to hedgehogNextCell and, on completion, either stops on the matching apple
    /// or picks the next cell and calls itself again, so the walk is a chain of tween callbacks.
    /// </summary>
    void MoveHedgehog()
    {
        hedgehogTransform.LookAt2D(hedgehogNextCell.transform.position);
        hedgehogTransform.DOMove(hedgehogNextCell.transform.position, hedgehogMoveSpeed)
                         .SetEase(Ease.Linear)
                         .OnComplete(() =>
                         {
                             if (hedgehogNextCell.appleSequence != null)
                             {
                                 // An apple matches when the name of the word's current child, the
                                 // target syllable, equals the name of the apple's current child.
                                 if (word.CurrentChild.name == hedgehogNextCell.appleSequence.CurrentChild.name)
                                 {
                                     // This path makes no further MoveHedgehog call, so the
                                     // hedgehog stays on this cell while the level finishes.
                                     canClick = false;

                                     Debug.Log("GOOD APPLE");
                                     Transform sylabeTransform = word.CurrentChild.GetComponent<ObjectSequence>().CurrentChild.transform;
                                     GameObject sylabeHider = sylabeTransform.GetChild(0).gameObject;
                                     // Parenting the apple under child 0 of the shown variant lets
                                     // DOLocalMove to zero carry it onto that child while it
                                     // shrinks to half size over one second.
                                     hedgehogNextCell.appleSequence.transform.parent = sylabeHider.transform;
                                     hedgehogNextCell.appleSequence.transform
                                                                   .DOScale(Vector3.one * .5f, 1f)
                                                                   .SetEase(Ease.Linear);
                                     hedgehogNextCell.appleSequence.transform
                                                                   .DOLocalMove(Vector3.zero, 1f)
                                                                   .SetEase(Ease.Linear)
                                                                   .OnComplete(() =>
                                                                   {
                                                                       // Both objects go once the flight ends; code 1 is
                                                                       // the manager's good sound, and the effect's end
                                                                       // hands off to GoodEffectDone.
                                                                       Destroy(sylabeHider);
                                                                       Destroy(hedgehogNextCell.appleSequence.gameObject);


                                                                       if (DoSound != null)
                                                                       {
                                                                           DoSound(1);
                                                                       }

                                                                       ParticleSystemCleaner effect = Instantiate(goodEffectPrefab, sylabeTransform.position, Quaternion.identity);
                                                                       effect.ParticleSystemDone += GoodEffectDone;

                                                                   });

                                 }
                                 else
                                 {
                                     // A wrong apple is removed and the walk goes on; code 0 makes
                                     // the manager take a life, which can end the game.
                                     Destroy(hedgehogNextCell.appleSequence.gameObject);

                                     Debug.Log("BAD APPLE");
                                     if (DoSound != null)
                                     {
                                         DoSound(0);
                                     }
                                     SelectNextCell();
                                     MoveHedgehog();
                                 }
                             }
                             else
                             {
                                 SelectNextCell();
                                 MoveHedgehog();
                             }

                         });
    }

    /// <summary>
    /// Raised with result 1 and the syllable just used; the manager advances on 1 and hands that
    /// syllable to the next level.
    /// </summary>
    public event UnityAction<int, int> LevelDone;
    /// <summary>
    /// Codes handled by the manager: 0 wrong apple, 1 collected syllable, 2 cell click.
    /// </summary>
    public event UnityAction<int> DoSound;
    /// <summary>
    /// Reports the syllable and variant drawn by PutQ, or -1, -1 to clear them.
    /// </summary>
    public event UnityAction<int, int> UpdateSylabeIndex;

    /// <summary>
    /// The clear must come first: the LevelDone handler spawns the next level at once and copies
    /// the stored indices into it, and stale indices would make it restore this syllable.
    /// </summary>
    void GoodEffectDone(ParticleSystemEvent target)
    {
        if (UpdateSylabeIndex != null)
        {
            UpdateSylabeIndex(-1, -1);
        }
        Debug.Log("CHANGE LEVEL");
        if (LevelDone != null)
        {
            LevelDone(1, lastSylabeIndex);
        }
    }

    /// <summary>
    /// An arrow on the cell just reached sets the preferred direction; otherwise the current
    /// heading is kept. A missing neighbour is skipped by trying the others counter-clockwise
    /// (right, up, left, down), and hedgehogOrientation takes the direction used.
    /// </summary>
    void SelectNextCell()
    {
        if (hedgehogNextCell.arrow != null)
        {
            // A new arrow is spawned at exactly 0, so right is tested by equality; the turned
            // angles use a one-degree window to absorb float error.
            if (hedgehogNextCell.arrow.eulerAngles.z == 0)
            {
                if (hedgehogNextCell.rightCell != null)
                {
                    hedgehogNextCell = hedgehogNextCell.rightCell;
                    hedgehogOrientation = 0;
                }
                else if (hedgehogNextCell.upCell != null)
                {
                    hedgehogNextCell = hedgehogNextCell.upCell;
                    hedgehogOrientation = 1;
                }
                else if (hedgehogNextCell.leftCell != null)
                {
                    hedgehogNextCell = hedgehogNextCell.leftCell;
                    hedgehogOrientation = 2;
                }
                else if (hedgehogNextCell.downCell != null)
                {
                    hedgehogNextCell = hedgehogNextCell.downCell;
                    hedgehogOrientation = 3;
                }
            }
            else if (hedgehogNextCell.arrow.eulerAngles.z >= 89 && hedgehogNextCell.arrow.eulerAngles.z <= 91)
            {
                if (hedgehogNextCell.upCell != null)
                {
                    hedgehogNextCell = hedgehogNextCell.upCell;
                    hedgehogOrientation = 1;
                }
                else if (hedgehogNextCell.leftCell != null)
                {
                    hedgehogNextCell = hedgehogNextCell.leftCell;
                    hedgehogOrientation = 2;
                }
                else if (hedgehogNextCell.downCell != null)
                {
                    hedgehogNextCell = hedgehogNextCell.downCell;
                    hedgehogOrientation = 3;
                }
                else if (hedgehogNextCell.rightCell != null)
                {
                    hedgehogNextCell = hedgehogNextCell.rightCell;
                    hedgehogOrientation = 0;
                }
            }
            else if (hedgehogNextCell.arrow.eulerAngles.z >= 179 && hedgehogNextCell.arrow.eulerAngles.z <= 181)
            {
                if (hedgehogNextCell.leftCell != null)
                {
                    hedgehogNextCell = hedgehogNextCell.leftCell;
                    hedgehogOrientation = 2;
                }
                else if (hedgehogNextCell.downCell != null)
                {
                    hedgehogNextCell = hedgehogNextCell.downCell;
                    hedgehogOrientation = 3;
                }
                else if (hedgehogNextCell.rightCell != null)
                {
                    hedgehogNextCell = hedgehogNextCell.rightCell;
                    hedgehogOrientation = 0;
                }
                else if (hedgehogNextCell.upCell != null)
                {
                    hedgehogNextCell = hedgehogNextCell.upCell;
                    hedgehogOrientation = 1;
                }

            }
            else
            {
                if (hedgehogNextCell.downCell != null)
                {
                    hedgehogNextCell = hedgehogNextCell.downCell;
                    hedgehogOrientation = 3;
                }
                else if (hedgehogNextCell.rightCell != null)
                {
                    hedgehogNextCell = hedgehogNextCell.rightCell;
                    hedgehogOrientation = 0;
                }
                else if (hedgehogNextCell.upCell != null)
                {
                    hedgehogNextCell = hedgehogNextCell.upCell;
                    hedgehogOrientation = 1;
                }
                else if (hedgehogNextCell.leftCell != null)
                {
                    hedgehogNextCell = hedgehogNextCell.leftCell;
                    hedgehogOrientation = 2;
                }
            }

        }
        else
        {
            if (hedgehogOrientation == 0)
            {
                if (hedgehogNextCell.rightCell != null)
                {
                    hedgehogNextCell = hedgehogNextCell.rightCell;
                    hedgehogOrientation = 0;
                }
                else if (hedgehogNextCell.upCell != null)
                {
                    hedgehogNextCell = hedgehogNextCell.upCell;
                    hedgehogOrientation = 1;
                }
                else if (hedgehogNextCell.leftCell != null)
                {
                    hedgehogNextCell = hedgehogNextCell.leftCell;
                    hedgehogOrientation = 2;
                }
                else if (hedgehogNextCell.downCell != null)
                {
                    hedgehogNextCell = hedgehogNextCell.downCell;
                    hedgehogOrientation = 3;
                }
            }
            else if (hedgehogOrientation == 1)
            {
                if (hedgehogNextCell.upCell != null)
                {
                    hedgehogNextCell = hedgehogNextCell.upCell;
                    hedgehogOrientation = 1;
                }
                else if (hedgehogNextCell.leftCell != null)
                {
                    hedgehogNextCell = hedgehogNextCell.leftCell;
                    hedgehogOrientation = 2;
                }
                else if (hedgehogNextCell.downCell != null)
                {
                    hedgehogNextCell = hedgehogNextCell.downCell;
                    hedgehogOrientation = 3;
                }
                else if (hedgehogNextCell.rightCell != null)
                {
                    hedgehogNextCell = hedgehogNextCell.rightCell;
                    hedgehogOrientation = 0;
                }
            }
            else if (hedgehogOrientation == 2)
            {
                if (hedgehogNextCell.leftCell != null)
                {
                    hedgehogNextCell = hedgehogNextCell.leftCell;
                    hedgehogOrientation = 2;
                }
                else if (hedgehogNextCell.downCell != null)
                {
                    hedgehogNextCell = hedgehogNextCell.downCell;
                    hedgehogOrientation = 3;
                }
                else if (hedgehogNextCell.rightCell != null)
                {
                    hedgehogNextCell = hedgehogNextCell.rightCell;
                    hedgehogOrientation = 0;
                }
                else if (hedgehogNextCell.upCell != null)
                {
                    hedgehogNextCell = hedgehogNextCell.upCell;
                    hedgehogOrientation = 1;
                }
            }
            else
            {
                if (hedgehogNextCell.downCell != null)
                {
                    hedgehogNextCell = hedgehogNextCell.downCell;
                    hedgehogOrientation = 3;
                }
                else if (hedgehogNextCell.rightCell != null)
                {
                    hedgehogNextCell = hedgehogNextCell.rightCell;
                    hedgehogOrientation = 0;
                }
                else if (hedgehogNextCell.upCell != null)
                {
                    hedgehogNextCell = hedgehogNextCell.upCell;
                    hedgehogOrientation = 1;
                }
                else if (hedgehogNextCell.leftCell != null)
                {
                    hedgehogNextCell = hedgehogNextCell.leftCell;
                    hedgehogOrientation = 2;
                }
            }
        }
    }
}

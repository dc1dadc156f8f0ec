/*
 * Holds a grid cell's four neighbour links, optional apple and placed arrow.
 */
using EduUtils.Visual;
using UnityEngine;

public class HedgehogCellController : MonoBehaviour
{
    public HedgehogCellController rightCell, upCell, leftCell, downCell;
    public ObjectSequence appleSequence;
    public Transform arrow;
}

/*
 * Holds an inspector-set array of Y positions and has no behaviour.
 */
using UnityEngine;

public class WordPositions : MonoBehaviour {
public float[] yPosition;
}

/*
 * Marker component carrying one public integer that Unity shows in the Inspector.
 */
using UnityEngine;

public class MaxHiddenLettersIndex : MonoBehaviour
{
    public int maxIndex;
}

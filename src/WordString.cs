/*
 * Marker component carrying one public string that Unity shows in the Inspector.
 */
using UnityEngine;

public class WordString : MonoBehaviour
{
    public string wString;
}

/*
 * Lists one sentence's gap objects, which are read for BoxString and SpriteRenderer.
 */
using UnityEngine;

public class SentenceBoxes : MonoBehaviour
{
    public GameObject[] MissingStrings;
}

/*
 * Index of the button that answers this word, read by MissingLetterGame.
 */
using UnityEngine;

public class WordIndex : MonoBehaviour {

    public int index;
}

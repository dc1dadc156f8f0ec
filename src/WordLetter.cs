/*
 * Stores the letter SimpleWordSequence reads from each spawned bush child.
 */
using UnityEngine;

public class WordLetter : MonoBehaviour
{
	public string Letter;
}

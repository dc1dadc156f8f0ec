/*
 * Holds a gap's answer string, compared against a button's child name.
 */
using UnityEngine;

public class BoxString : MonoBehaviour
{
   public string str;
}

using DG.Tweening;
using UnityEngine;

/// <summary>
/// Floats a note up to y = 7 while it shakes, and removes it once it passes 6.5.
/// </summary>
public class NotesDestroyer : MonoBehaviour
{
    private float duration;

    // Start is called before the first frame update
    void Start()
    {
        // A random duration of 5 to 8 seconds, shared by the rise and the shake, so notes move at
        // different speeds.
        duration = Random.Range(5f, 8f);
        MoveThisNote();
    }

    private void MoveThisNote()
    {
        transform.DOMoveY(7, duration);
        transform.DOShakeRotation(duration, 25, 2, 90, true, ShakeRandomnessMode.Full);
    }

    // Update is called once per frame
    void Update()
    {
        // The check is 6.5 and the tween ends at 7, so the object is destroyed before its tween
        // finishes.
        if(transform.position.y >= 6.5)
        {
            Destroy(gameObject);
        }
    }
}

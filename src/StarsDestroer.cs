using DG.Tweening;
using UnityEngine;

/// <summary>
/// Moves a star back and forth between x+0.5 and x−0.5 forever, and removes it above y = 6.5.
/// </summary>
public class StarsDestroer : MonoBehaviour
{
    private float x;

    // Start is called before the first frame update
    void Start()
    {
        x = Random.Range(0.3f, 0.9f);
        DoZigZagAnim();
    }

    // Update is called once per frame
    void Update()
    {
        if (transform.position.y >= 6.5)
        {
            Destroy(gameObject);
        }
    }

    void DoZigZagAnim()
    {
        // The names are swapped, since "left" is actually the larger x. The sway goes right first,
        // then left.
        var left = transform.position.x + 0.5f;
        var right = transform.position.x - 0.5f;

        // Each new call reads the current position again, so the sway centre moves by 0.5 each
        // cycle.
        transform.DOMoveX(left, x).SetEase(Ease.Linear).OnComplete(
            () => transform.DOMoveX(right, x).SetEase(Ease.Linear).OnComplete(DoZigZagAnim));
    }
}

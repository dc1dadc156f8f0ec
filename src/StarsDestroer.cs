using DG.Tweening;
using UnityEngine;

/// <summary>
/// Moves a star back and forth between x+0.5 and x−0.5 forever, and removes it above y = 6.5.
/// </summary>
public class StarsDestroer : MonoBehaviour
{
    private float duration;
    private float startX;

    // Start is called before the first frame update
    void Start()
    {
        duration = Random.Range(0.3f, 0.9f);
        startX = transform.position.x;
        DoZigZagAnim();
    }

    // Update is called once per frame
    void Update()
    {
        if (transform.position.y >= 6.5)
        {
            transform.DOKill();
            Destroy(gameObject);
        }
    }

    void DoZigZagAnim()
    {
        // The sway goes right first, then left.
        var right = startX + 0.5f;
        var left = startX - 0.5f;

        transform.DOMoveX(right, duration).SetEase(Ease.Linear).OnComplete(
            () => transform.DOMoveX(left, duration).SetEase(Ease.Linear).OnComplete(DoZigZagAnim));
    }
}

/*
 * Moves the object at a constant speed, starting along (1,1) normalised, turning back along the
 * matching axis at the camera's screen edges and reversing fully whenever its collider reports a
 * trigger entry.
 */
using EduUtils.Events;
using UnityEngine;

public class BounceTowardPlayer : MonoBehaviour
{
    public float speed;

    private Vector2 direction;
    /// <summary>
    /// Static, so every instance shares one pair of screen bounds, and each instance's Start
    /// rewrites them.
    /// </summary>
    public static Vector2 bottomLeft;
    public static Vector2 topRight;

    void Start()
    {
        bottomLeft = Camera.main.ScreenToWorldPoint(Vector2.zero);
        topRight = Camera.main.ScreenToWorldPoint(new Vector2(Screen.width, Screen.height));

        direction = Vector2.one.normalized;
        gameObject.GetOrAddComponent<ColliderEventSystem>().TriggerEntered += BallTriggerEntered;
    }

    void BallTriggerEntered(ColliderEventSystem eventTarget, Collider2D other)
    {
        direction = -direction;
    }

    void Update()
    {
        transform.Translate(direction * speed * Time.deltaTime);

        // An axis flips only while the object still heads outward, so once past an edge it turns
        // once instead of flipping back every frame.
        if (transform.position.y < bottomLeft.y && direction.y < 0 || (transform.position.y > topRight.y && direction.y > 0))
        {
            direction.y = -direction.y;
        }

        if (transform.position.x < bottomLeft.x && direction.x < 0 || (transform.position.x > topRight.x && direction.x > 0))
        {
            direction.x = -direction.x;
        }
    }
}

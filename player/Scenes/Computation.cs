/*
 * Builds a Computation scene. A gravity-free ball at (0, 1) carries the Computation component with
 * speed 10. A kinematic paddle 8 wide at y -2 starts with an upward velocity.
 */
using UnityEngine;

namespace Scenes
{
    /// <summary>A ball with no gravity above a wide paddle that rises at a steady speed.</summary>
    public static class Computation
    {
        public static void Build()
        {
            Kit.Camera();
            GameObject ball = Kit.Make("Ball", null, 0, 1);
            ball.AddComponent<SpriteRenderer>();
            ball.AddComponent<CircleCollider2D>();
            ball.AddComponent<Rigidbody2D>().gravityScale = 0;
            ball.AddComponent<global::Computation>().speed = 10;

            GameObject paddle = Kit.Make("Paddle", null, 0, -2);
            paddle.AddComponent<SpriteRenderer>();
            paddle.AddComponent<BoxCollider2D>().size = new Vector2(8, 0.5f);
            var body = paddle.AddComponent<Rigidbody2D>();
            // A kinematic body keeps the velocity it is given and is not pushed by gravity or
            // collisions, so the paddle climbs 2 units a second.
            body.isKinematic = true;
            body.velocity = new Vector2(0, 2);
        }
    }
}

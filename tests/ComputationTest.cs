/*
 * Follows the Computation ball: still for 0.4 s, then pushed down with some sideways speed, then
 * leaving the paddle at its speed once its velocity first changes, and finally leaving a bodiless
 * wall at that same speed.
 */
using UnityEngine;
using Xunit;

public class ComputationTest
{
    [Fact]
    public void BallIsPushedAtThePaddleAndLeavesItAtItsSpeed()
    {
        Host host = Play.Start("Computation");
        var ball = host.Find("Ball").GetComponent<Rigidbody2D>();
        var paddle = host.Find("Paddle").GetComponent<Rigidbody2D>();
        float speed = ball.GetComponent<Computation>().speed;
        host.Wait(0.4f);
        Assert.Equal(Vector2.zero, ball.velocity);
        host.Wait(0.2f);
        Vector2 push = ball.velocity;
        Assert.True(push.y < 0 && push.x != 0);

        while (ball.velocity == push && Play.InTime) host.Wait(0.02f);
        // The bounce keeps the incoming x and a third of the paddle's y velocity, scaled to speed;
        // with the paddle still, a push of (-2, -3) leaves as (-speed, 0).
        var expected = new Vector2(push.x, paddle.velocity.y / 3).normalized * speed;
        Assert.Equal(expected, ball.velocity);
        host.Wait(1);
        Assert.Equal(expected, ball.velocity);
        Assert.True(ball.position.y > paddle.position.y);

        // A wall with no body of its own: the ball leaves it at its speed too.
        Scenes.Kit.Make("Wall", null, ball.position.x + System.Math.Sign(push.x), ball.position.y).AddComponent<BoxCollider2D>().size = new Vector2(1, 20);
        host.Wait(0.5f);
        Assert.Equal(speed, ball.velocity.magnitude, 3);
    }
}

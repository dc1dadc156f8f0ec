/*
 * Drop can move the plank before releasing the ball. A plain drop clears level 0; on level 1, a
 * plain drop and a drop over the bomb leave one life, and a drop over the chestnut wins. A second
 * run moves the plank, checks that replay puts it back at (5, 4, 0), and loses after three plain
 * drops.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class WakeCoalaLevelManagerTest
{
    [Fact]
    public void ThePlankOverTheChestnutWinsAndFallsAndTheBombLose()
    {
        Host host = Play.Start("WakeCoalaLevelManager");
        var game = host.Find("WakeCoala").GetComponent<WakeCoalaLevelManager>();
        int Lives() => host.Find("Lives").transform.Cast<Transform>().Count(t => t.gameObject.activeSelf);
        // Drags the plank (click, move, click) from under the ball to just over a body, then drops the ball.
        void Drop(string over = null)
        {
            if (over != null)
            {
                Vector3 ball = host.Find("ball").transform.position, body = host.Find(over).transform.position;
                host.Click("plank");
                // The plank lands halfway between ball and body in x, one unit above the body; a
                // ball at x 2 and a body at x 6 give x 4.
                host.Move((ball.x + body.x) / 2, body.y + 1);
                host.Click("plank");
            }
            host.Click("ball");
            // Waits three seconds for the ball to settle before the next check.
            host.Wait(3);
        }

        host.Wait(0.1f);
        Drop();
        Assert.Equal(1, game.currentLevelIndex);
        Drop();
        Drop("bomba");
        Assert.Equal(1, Lives());
        Assert.Null(host.Status);
        Drop("castana");
        Assert.Equal(1, host.Status);

        host = Play.Start("WakeCoalaLevelManager");
        host.Wait(0.1f);
        Drop();
        host.Click("plank");
        host.Move(0, 0);
        host.Click("plank");
        host.Click("replay");
        Assert.Equal(new Vector3(5, 4, 0), host.Find("plank").transform.position);
        for (int i = 0; i < 3; i++)
            Drop();
        Assert.Equal(0, host.Status);
    }
}

using System.Linq;
using UnityEngine;
using Xunit;

public class JumpingMonkeysTest
{
    [Fact]
    public void StackingReachesTheLastBananaAndThreeFallsLose()
    {
        Host host = Play.Start("JumpingMonkeys");
        // Each monkey jumps as soon as it comes, over the stack: the second landing lifts the camera.
        host.Key(KeyCode.Space);
        host.Wait(1);
        host.Key(KeyCode.Space);
        host.Wait(2);
        Assert.Equal(4, host.Find("Main Camera").transform.position.y, 2);
        host.Key(KeyCode.Space);
        host.Wait(3);
        Assert.Equal(1, host.Status);

        // Jumping once the monkey has paced away from the stack is a fall each time; a last fall
        // that takes the last banana (moved to the top of that jump) on its way still wins.
        foreach (bool lastBanana in new[] { false, true })
        {
            host = Play.Start("JumpingMonkeys");
            for (int i = 0; i < 3; i++)
            {
                if (lastBanana && i == 2) host.Find("LastBanana").transform.position = new Vector3(-1.5f, 2.2f, 0);
                host.Wait(1.5f);
                host.Key(KeyCode.Space);
                host.Wait(1.5f);
            }
            Assert.Equal(lastBanana ? 1 : 0, host.Status);
            Assert.Equal(lastBanana ? 1 : 0, host.Find("Lives").transform.Cast<Transform>().Count(life => life.gameObject.activeSelf));
        }
    }
}

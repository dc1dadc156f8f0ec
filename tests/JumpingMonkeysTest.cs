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

        host = Play.Start("JumpingMonkeys");
        // Jumping once the monkey has paced away from the stack is a fall each time.
        for (int i = 0; i < 3; i++)
        {
            host.Wait(1.5f);
            host.Key(KeyCode.Space);
            host.Wait(1.5f);
        }
        Assert.Equal(0, host.Status);
        foreach (Transform life in host.Find("Lives").transform)
            Assert.False(life.gameObject.activeSelf);
    }
}

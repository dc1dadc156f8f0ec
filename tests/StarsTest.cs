/*
 * The first star appears between 0.45 and 0.55 seconds, at minY and between minX and maxX. It
 * sways more than 0.4 either side of its start without drifting and rises. After 10 more seconds
 * it is destroyed, while 6 to 8 stars remain below 6.5.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class StarsTest
{
    [Fact]
    public void StarsAppearEveryHalfSecondSwayAndGoAboveTheTop()
    {
        Host host = Play.Start("Stars");
        var spawner = host.Find("StarsSpawner").GetComponent<StarsSpawner>();
        List<GameObject> Stars() => Engine.Roots.Where(go => go.name == "Star(Clone)").ToList();
        host.Wait(0.45f);
        Assert.Empty(Stars());
        host.Wait(0.1f);
        Transform star = Assert.Single(Stars()).transform;
        Vector3 start = star.position;
        Assert.Equal(spawner.minY, start.y, 1);
        Assert.InRange(start.x, spawner.minX, spawner.maxX);

        var xs = new List<float>();
        // 100 samples 0.02 seconds apart cover 2 seconds of movement.
        for (int i = 0; i < 100; i++, host.Wait(0.02f))
            xs.Add(star.position.x);
        Assert.True(xs.Max() > start.x + 0.4f && xs.Min() < start.x - 0.4f);
        Assert.True(xs.Max() - xs.Min() < 1.01f); // about the x where it started, with no drift
        Assert.True(star.position.y > start.y + 1);
        // About 2.55 seconds have passed, so stars from 0.5, 1.0, 1.5, 2.0 and 2.5 give 5.
        Assert.Equal(5, Stars().Count);

        host.Wait(10);
        // A destroyed Unity object compares as false.
        Assert.False(star);
        Assert.InRange(Stars().Count, 6, 8);
        Assert.All(Stars(), s => Assert.InRange(s.transform.position.y, spawner.minY, 6.5f));
    }
}

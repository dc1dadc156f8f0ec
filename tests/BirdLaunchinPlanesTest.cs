/*
 * Runs BirdLaunchinPlanes twice: twice it clicks a static plane that matches the spawned plane's
 * type and has a same-type plane within 1.1 units, then expects Status 1 and a progress bar scaled
 * to 1 in x; the second run only waits 25 seconds and expects Status 0.
 */
using System.Linq;
using EduUtils.Visual;
using UnityEngine;
using Xunit;

public class BirdLaunchinPlanesTest
{
    [Fact]
    public void TwoTriplesFillTheBarAndWaitingLetsTheRowsThrough()
    {
        Host host = Play.Start("BirdLaunchinPlanes");
        var game = host.Find("BirdLaunchinPlanes").GetComponent<BirdLaunchinPlanes>();
        for (int shot = 0; shot < 2; shot++)
        {
            uint type = host.Find("SpawnPoint/Plane(Clone)").GetComponent<ObjectSequence>().CurrentChildIndex;
            ObjectSequence[] same = game.staticPlanes.Where(p => p != null && p.CurrentChildIndex == type).ToArray();
            ObjectSequence pair = same.First(p => same.Any(q => q != p && Vector3.Distance(p.transform.position, q.transform.position) < 1.1f));
            host.Click(pair.name);
            host.Wait(2);
        }
        host.Wait(2);
        Assert.Equal(1, host.Status);
        Assert.Equal(1, game.progressBarFill.localScale.x);

        host = Play.Start("BirdLaunchinPlanes");
        host.Wait(25);
        Assert.Equal(0, host.Status);
    }
}

using System.Linq;
using EduUtils.Visual;
using UnityEngine;
using Xunit;

public class ShootPentagonsLevelManagerTest
{
    [Fact]
    public void ShootingTheGoodPentagonsWins()
    {
        Host host = Play.Start("ShootPentagonsLevelManager");
        var game = host.Find("ShootPentagons").GetComponent<ShootPentagonsLevelManager>();
        for (int l = 0; host.Status == null; l++)
        {
            host.Wait(0.1f);
            var level = host.Find("Level" + (l + 1) + "(Clone)").GetComponent<ShootPentagons>();
            ObjectSequence[] good = level.pentagons.Where(p => p.CurrentChildIndex == 0).ToArray();
            Assert.Equal(good.Length, level.goodPentagons);
            // In the second level the stone is shot from under the good pentagon on it: both fall
            // off, and the level ends once.
            foreach (ObjectSequence pentagon in l == 0 ? good : level.pentagons.Take(2))
            {
                // A click shoots where it points; Space shoots where the pointer is.
                if (l == 0)
                    host.Click(pentagon.name);
                else
                {
                    host.Move(pentagon.transform.position.x, pentagon.transform.position.y);
                    host.Key(KeyCode.Space);
                }
                host.Wait(2.5f);
            }
            Assert.Equal(0, level.goodPentagons);
            Assert.Equal(1u, level.hipoHead.CurrentChildIndex);
            while (host.Status == null && game.currentLevelIndex == l && Play.InTime)
                host.Wait(0.1f);
        }
        Assert.Equal(1, host.Status);
        Assert.Equal(2, game.currentLevelIndex);
    }
}

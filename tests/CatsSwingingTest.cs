/*
 * Plays CatsSwinging once answering right and once wrong: each turn it finds the last spoken clip,
 * waits until the first seat is level with a chosen brick among the first three, and presses
 * Space; each run must end with score 3 for side 0 or 1.
 */
using System.Collections.Generic;
using System.Linq;
using EduUtils.Visual;
using UnityEngine;
using Xunit;

public class CatsSwingingTest
{
    [Fact]
    public void PushingTheHeardBricksWinsAndPushingOthersLetsTheRivalWin()
    {
        foreach (bool right in new[] { true, false })
        {
            var heard = new List<string>();
            Host host = Play.Start("CatsSwinging");
            host.Output = line => { if (line.StartsWith("sound: ")) heard.Add(line.Substring(7)); };
            var game = host.Find("CatsSwinging").GetComponent<CatsSwinging>();
            host.Wait(0.6f);
            host.Click("Relisten");
            for (int turn = 0; turn < 10 && host.Status == null; turn++)
            {
                string asked = heard.Last(clip => clip != "click" && clip != "good" && clip != "bad");
                // The chain reads (name == asked) == right, so a right run picks the brick whose
                // shown word is the asked clip and a wrong run one whose word is not.
                Transform brick = game.bricks.Take(3).First(b =>
                    b.transform.GetChild(3).GetComponent<ObjectSequence>().CurrentChild.GetComponent<ObjectSequence>().CurrentChild.name == asked == right).transform;
                Transform seat = game.seats[0].transform;
                for (int frame = 0; frame < 500 && System.Math.Abs(seat.position.y - brick.position.y) > 0.1f; frame++)
                    host.Wait(0.02f);
                host.Key(KeyCode.Space);
                host.Wait(5);
            }
            Assert.Equal(right ? 1 : 0, host.Status);
            Assert.Equal(3u, game.scoreNumbers[right ? 0 : 1].CurrentChildIndex);
        }
    }
}

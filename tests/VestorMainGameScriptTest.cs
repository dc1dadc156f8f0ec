/*
 * Holds right and jumps with the up arrow once the character is within 6 units of each of the
 * three "bad" platforms. It expects a win with three lives kept and only the bad and first grounds
 * keeping three children. A second run holds D for 15 seconds without jumping and expects a loss
 * with no lives left.
 */
using System.Linq;
using EduUtils.Visual;
using UnityEngine;
using Xunit;

public class VestorMainGameScriptTest
{
    [Fact]
    public void JumpingTheBadPlatformsWinsAndRunningIntoThemLoses()
    {
        Host host = Play.Start("VestorMainGameScript");
        var game = host.Find("VestorGame").GetComponent<VestorMainGameScript>();
        Transform vestor = game.character.transform;
        // The bad mark is the current child of the ObjectSequence on child 0 of the ground's child
        // 2.
        float[] bad = game.Grounds.Where(g => g.transform.GetChild(2).GetChild(0).GetComponent<ObjectSequence>().CurrentChild.name == "bad")
            .Select(g => g.transform.position.x).ToArray();
        Assert.Equal(3, bad.Length);
        // KeyDown keeps the key held for the whole run.
        host.KeyDown(KeyCode.RightArrow);
        foreach (float x in bad)
        {
            while (vestor.position.x < x - 6 && Play.InTime) host.Wait(0.02f);
            host.Key(KeyCode.UpArrow);
        }
        host.Wait(5);
        Assert.Equal(1, host.Status);
        Assert.Equal(3, game.lifeHUD.transform.Cast<Transform>().Count(life => life.gameObject.activeSelf));
        Assert.True(game.Grounds.All(g => g.transform.childCount == (bad.Contains(g.transform.position.x) || g.name.Contains("first") ? 3 : 1)));

        host = Play.Start("VestorMainGameScript");
        host.KeyDown(KeyCode.D);
        host.Wait(15);
        Assert.Equal(0, host.Status);
        Assert.Equal(0, host.Find("Lives").transform.Cast<Transform>().Count(life => life.gameObject.activeSelf));
    }
}

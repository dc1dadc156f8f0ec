/*
 * Solves each maze by clicking a sample piece and then the hidden good piece with the same child
 * index, presses ok, and expects a win after two levels with the index left at 2. A second run on
 * seed 2 presses ok three times with nothing placed, checks that the hidden set never changes, and
 * expects a loss at level 0.
 */
using System.Linq;
using EduUtils.Visual;
using UnityEngine;
using Xunit;

public class MazeRunnerLevelManagerTest
{
    [Fact]
    public void RightPiecesWalkThePathAndWrongPathsLose()
    {
        Host host = Play.Start("MazeRunnerLevelManager");
        var game = host.Find("MazeRunner").GetComponent<MazeRunnerLevelManager>();
        MazeRunner Level() => host.Find("Maze" + (game.currentLevelIndex + 1) + "(Clone)").GetComponent<MazeRunner>();
        // A good piece counts as hidden while its current child's sprite renderer is disabled; the
        // list is read again after every click, so a filled piece drops out.
        ObjectSequence[] Hidden() => Level().goodPieces.Where(c => !c.CurrentChild.GetComponent<SpriteRenderer>().enabled).ToArray();
        int played = 0;
        while (host.Status == null && Play.InTime)
        {
            played++;
            MazeRunner level = Level();
            foreach (ObjectSequence sample in level.samplePieces)
            {
                host.Click(sample.name);
                host.Click(Hidden().First(c => c.CurrentChildIndex == sample.CurrentChildIndex).name);
            }
            host.Click("ok");
            host.Wait(0.5f);
            host.Click("ok"); // while the walker runs: no second walk
            host.Wait(4);
        }
        Assert.Equal(1, host.Status);
        Assert.Equal(2, game.currentLevelIndex);
        // played counts passes through the loop, so 2 means each level was finished in a single
        // pass.
        Assert.Equal(2, played);

        host = Play.Start("MazeRunnerLevelManager", 2);
        game = host.Find("MazeRunner").GetComponent<MazeRunnerLevelManager>();
        string[] hidden = Hidden().Select(c => c.name).ToArray();
        for (int i = 0; i < 3; i++)
        {
            // A failed ok must leave the same pieces hidden, in the same order.
            Assert.Equal(hidden, Hidden().Select(c => c.name));
            host.Click("ok");
            host.Wait(1.5f);
        }
        Assert.Equal(0, host.Status);
        Assert.Equal(0, game.currentLevelIndex);
    }
}
